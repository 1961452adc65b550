/*
 * Provides enum equality, hashing and reflection over an enum's literal fields through the
 * runtime's type-info pointers. Values are compared as the 64-bit long that UnboxValue returns,
 * whatever the underlying size. GetName, IsDefined and GetEnumFieldInfo share one pattern:
 * validate the value's type, then scan the enum's fields in order and stop at the first literal
 * that equals the value. GetUnderlyingType maps the type-enum code to a primitive type, and
 * ToObject copies a boxed value into a new object of the requested type.
 */
namespace System
{
	public abstract class Enum : ValueType
	{
		public override int GetHashCode()
		{
			int result;
			long val = this.UnboxValue();

			// Folds the 64-bit value into 32 bits by XORing its low and high halves. For example,
			// 0x100000002 gives 2 ^ 1 = 3, and -1 gives -1 ^ -1 = 0.
			result = (Int32)val ^ (Int32)(val >> 32);

			return result;
		}

		public unsafe override bool Equals(Object other)
		{
			// The runtime type handles must match first, so two different enum types holding the
			// same number are never equal.
			if(other != null && this.m_rttHandle == other.m_rttHandle)
			{
				long val0;

				val0 = this.UnboxValue();

				if(val0 == other.UnboxValue())
				{
					return true;
				}
			}

			return false;
		}

		public static unsafe Type GetUnderlyingType(Type enumType)
		{
			Type result = typeof(ValueType);

			if(enumType == null)
			{
				AppDomain.ThrowArgumentNullException();
			}

			void* typeInfo = TypeInternal.GetTypeInfoFromType(enumType);

			//
			// Only works for enum types.
			//
			switch(TypeInternal.GetTypeEnum(typeInfo))
			{
				case EnumValuesConstants.TYPE_ENUM_I1:
					result = typeof(SByte);
					break;
				case EnumValuesConstants.TYPE_ENUM_U1:
					result = typeof(Byte);
					break;
				case EnumValuesConstants.TYPE_ENUM_I2:
					result = typeof(Int16);
					break;
				case EnumValuesConstants.TYPE_ENUM_U2:
					result = typeof(UInt16);
					break;
				case EnumValuesConstants.TYPE_ENUM_I4:
					result = typeof(Int32);
					break;
				case EnumValuesConstants.TYPE_ENUM_U4:
					result = typeof(UInt32);
					break;
				case EnumValuesConstants.TYPE_ENUM_I8:
					result = typeof(Int64);
					break;
				case EnumValuesConstants.TYPE_ENUM_U8:
					result = typeof(UInt64);
					break;
				// Any type-enum code outside the eight integer kinds throws NotSupportedException.
				default:
					AppDomain.ThrowNotSupportedException();
					break;
			}

			return result;
		}

		public static unsafe string GetName(Type enumType, Object value)
		{
			if(enumType == null || value == null)
			{
				AppDomain.ThrowArgumentNullException();
			}

			void* typeInfoEnum = TypeInternal.GetTypeInfoFromType(enumType);
			int type = TypeInternal.GetTypeEnum(typeInfoEnum);

			void* typeInfoEnumValue = value.GetRttHandle();
			int typeValue = TypeInternal.GetTypeEnum(typeInfoEnumValue);

			if(type != typeValue)
			{
				AppDomain.ThrowArgumentException();
			}

			// When the value is itself an enum, it must be exactly the requested enum type; a
			// plain integer with the same type-enum code is accepted.
			if((TypeInternal.GetTypeInfoFlags(typeInfoEnumValue) & TypeInfoFlags.Enum) == TypeInfoFlags.Enum)
			{
				if(typeInfoEnum != typeInfoEnumValue)
				{
					AppDomain.ThrowArgumentException();
				}
			}

			long expVal = value.UnboxValue();

			//
			// Iterate through all of the types having a DataValue..
			//
			byte* pName = null;
			int nameLen = 0;
			bool isAscii = false;

			int fldAmt = TypeInternal.GetFieldAmount(typeInfoEnum);
			for(int i = 0; i < fldAmt; i++)
			{
				void* fld = TypeInternal.GetFieldInfo(typeInfoEnum, i);

				//
				// Find the value that matches expVal and use that name to describe our enum.
				//
				long val = 0;
				// The first matching literal wins, so when several fields share a value, the
				// earliest field in field order supplies the name.
				if(FieldInfoInternal.GetLiteral(fld, ref val) && expVal == val)
				{
					pName = FieldInfoInternal.GetName(fld, ref nameLen, ref isAscii);
					break;
				}
			}

			string str = "";
			// With no match, nameLen stays 0 and the result is an empty string rather than an
			// exception. ASCII names are copied directly; all other names are decoded as UTF-8.
			if(nameLen > 0)
			{
				if(isAscii)
				{
					str = GCInternal.NewAnsi((sbyte *)pName, (UInt32)nameLen);
				}
				else
				{
					str = new String((sbyte *)pName, 0, nameLen, System.Text.Encoding.UTF8);
				}
			}
			return str;
		}

		/// <summary>
		/// Found when any literal field of the given enum type equals the value.
		/// </summary>
		public static unsafe bool IsDefined(Type enumType, object value)
		{
			if(enumType == null)
			{
				throw new ArgumentNullException();
			}

			if(!enumType.IsEnum)
			{
				throw new ArgumentException();
			}

			void* typeInfoEnum = TypeInternal.GetTypeInfoFromType(enumType);
			void* typeInfoValue = value.GetRttHandle();

			if(TypeInternal.GetTypeEnum(typeInfoEnum) != TypeInternal.GetTypeEnum(typeInfoValue))
			{
				throw new ArgumentException();
			}

			if((TypeInternal.GetTypeInfoFlags(typeInfoValue) & TypeInfoFlags.Enum) == TypeInfoFlags.Enum && typeInfoEnum != typeInfoValue)
			{
				throw new ArgumentException();
			}

			long literalValue = value.UnboxValue();

			int fieldAmount = TypeInternal.GetFieldAmount(typeInfoEnum);

			for(int i = 0; i < fieldAmount; i++)
			{
				void* field = TypeInternal.GetFieldInfo(typeInfoEnum, i);

				long fieldValue = 0;
				if(FieldInfoInternal.GetLiteral(field, ref fieldValue) && literalValue == fieldValue)
				{
					return true;
				}
			}

			return false;
		}

		public static unsafe Object ToObject(Type enumType, Object value)
		{
			if(value == null)
			{
				AppDomain.ThrowArgumentNullException();
			}

			void* typeValue = TypeInternal.GetTypeInfoFromType(enumType);
			void* typeInfoEnum = value.GetRttHandle();
			int type = TypeInternal.GetTypeEnum(typeInfoEnum);

			if(type != TypeInternal.GetTypeEnum(typeValue))
			{
				AppDomain.ThrowArgumentException();
			}

			// The result is allocated from the target type's info and the boxed value is copied
			// in, so an integer with a matching type-enum code becomes an instance of that enum.
			Object result = GCInternal.Newobj(typeValue);

			result.Copy(value);

			return result;
		}

		/// <summary>
		/// Returns the first literal field equal to the value, or null if none matches. Once the
		/// enum check passes, the unboxed value is always handed back through literalValue.
		/// </summary>
		private static unsafe void* GetEnumFieldInfo(object val, out long literalValue)
		{
			void* typeInfo = TypeInternal.GetTypeInfo(val);
			if((TypeInternal.GetTypeInfoFlags(typeInfo) & TypeInfoFlags.Enum) != TypeInfoFlags.Enum)
			{
				throw new ArgumentException();
			}

			literalValue = val.UnboxValue();


			int fieldAmount = TypeInternal.GetFieldAmount(typeInfo);
			int i;

			for(i = 0; i < fieldAmount; i++)
			{
				void* field = TypeInternal.GetFieldInfo(typeInfo, i);

				long fieldValue = 0;
				if(FieldInfoInternal.GetLiteral(field, ref fieldValue) && literalValue == fieldValue)
				{
					return field;
				}
			}

			return null;
		}
	}
}
