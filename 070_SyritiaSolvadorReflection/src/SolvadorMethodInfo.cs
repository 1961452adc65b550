/*
 * Presents one native method record as a MethodInfo so that SolvadorType.GetMethods and
 * GetMethodImpl can list and match it. Most getters call CheckDisposed on the owning MetaData and
 * then pass the raw solvaDorMethod pointer to SOLVADORMethodWrapper, recomputing the result on
 * every read. Parameters, the return value and the declaring type come back as new
 * SolvadorParameterInfo and SolvadorType objects that share the same MetaData. Invocation, method
 * bodies, base definitions and custom attributes throw.
 */
using System.Reflection;
using System;
using Syritia.Solvador.ExternalInterface;
using System.Globalization;
using System.Runtime.InteropServices;
using Syritia.Solvador.Metadata;

namespace Syritia.Solvador.Reflection
{
	/// <summary>
	/// Represents information of an Solvador method
	/// </summary>
	public class SolvadorMethodInfo : MethodInfo
	{
		/// <summary>
		/// Raw native method record. It is only ever handed to SOLVADORMethodWrapper, and this
		/// class does not free it.
		/// </summary>
		private unsafe solvaDorMethod* m_pUnmanaged;		//! Unmanaged method
		MetaData m_pMetaData;							//! MetaData object that owns the method

        /// <summary>
        /// Creates a instance of SolvadorMethodInfo, given a pointer to solvaDorMethod structure
        /// </summary>
		public unsafe SolvadorMethodInfo(MetaData pMetaData,solvaDorMethod *pUnmanaged)
		{
			m_pMetaData = pMetaData;
			m_pUnmanaged = pUnmanaged;
		}

		public unsafe uint SolvadorMethodHandle
		{
			get
			{
				m_pMetaData.CheckDisposed();

				return SOLVADORMethodWrapper.GetHandle(m_pUnmanaged);
			}
		}

		public override unsafe string Name
		{
			get
			{
				m_pMetaData.CheckDisposed();

				// Decodes the same way as the field name: count bytes up to the zero terminator,
				// then decode them as UTF-8. The length is therefore in bytes, not characters.
				sbyte *pNameBuff = SOLVADORMethodWrapper.GetName(m_pUnmanaged);

				int length = 0;

				while (pNameBuff[length] != 0)
				{
					length++;
				}

				return new String(pNameBuff,0,length,System.Text.Encoding.UTF8);
			}
		}

		public override unsafe ParameterInfo[] GetParameters()
		{
			m_pMetaData.CheckDisposed();

			// The native parameter table size fixes the array length, so a method with no
			// parameters returns an empty array. Each entry wraps the solvaDorType pointer for its
			// slot, so parameter names are empty and only ParameterType carries data, which is
			// what SolvadorType.GetMethodImpl compares.
			uint nParameters = SOLVADORMethodWrapper.GetSizeOfParameterTable(m_pUnmanaged);

			ParameterInfo[] parameters = new ParameterInfo[nParameters];

			for (uint i = 0;i<nParameters;i++)
			{
				parameters[i] = new SolvadorParameterInfo(m_pMetaData,SOLVADORMethodWrapper.GetParameter(m_pUnmanaged,i));
			}

			return parameters;
		}

		public unsafe bool IsDebug
		{
			[return :MarshalAs (UnmanagedType.U1)]
			get
			{
				m_pMetaData.CheckDisposed();

				return SOLVADORMethodWrapper.IsDebug(m_pUnmanaged);
			}        
		}

		public override unsafe Type DeclaringType
		{
			get 
			{
				Type obj = null;

				m_pMetaData.CheckDisposed();

				solvaDorType *objHandle = null;

				// Null from the wrapper means there is no declaring type and yields null.
				// Otherwise a fresh SolvadorType is returned on every read.
				objHandle = SOLVADORMethodWrapper.GetDeclaringType(m_pUnmanaged);

				if (objHandle != null)
				{
					obj = new SolvadorType(m_pMetaData,objHandle);
				}

				return obj;
			}
		}

		public override Type ReflectedType
		{
			get 
			{
				return DeclaringType;
			}
		}

		public override unsafe ParameterInfo ReturnParameter
		{
			get 
			{
				m_pMetaData.CheckDisposed();

				// The native return entry is a type pointer, which becomes the ParameterInfo's
				// ParameterType; a null pointer yields null. ReturnType reads the same wrapper
				// value.
				solvaDorType *objHandle = SOLVADORMethodWrapper.GetReturnParameter(m_pUnmanaged);

				if (objHandle != null)
				{
					return new SolvadorParameterInfo(m_pMetaData,objHandle);
				}

				return null;
			}
		}

		public override unsafe RuntimeMethodHandle MethodHandle
		{
			get 
			{
				m_pMetaData.CheckDisposed();

				uint handle = SOLVADORMethodWrapper.GetHandle(m_pUnmanaged);

				throw new NotImplementedException(""); 
			}
		}

		public override unsafe MethodAttributes Attributes
		{
			get 
			{
				// Every method starts as Public and gains Virtual, the special-name pair and
				// Static from the native flags. A static special-name method, for example, yields
				// Public | SpecialName | RTSpecialName | Static. MethodBase.IsStatic reads this
				// value, and SolvadorType.GetMethods uses it to filter by BindingFlags.
				MethodAttributes flags = MethodAttributes.Public;

				if (SOLVADORMethodWrapper.IsVirtual(m_pUnmanaged))
				{
					flags |= MethodAttributes.Virtual;
				}

				if (SOLVADORMethodWrapper.IsSpecialName(m_pUnmanaged))
				{
					// Special names map to both SpecialName and RTSpecialName.
					flags |= MethodAttributes.SpecialName | MethodAttributes.RTSpecialName;
				}

				if (SOLVADORMethodWrapper.IsStatic(m_pUnmanaged))
				{
					flags |= MethodAttributes.Static;
				}

				return flags;
			}
		}

        /// <summary>
        /// Is the method unused
        /// </summary>
		public virtual unsafe bool IsUnused
		{
			[return :MarshalAs (UnmanagedType.U1)]
			get
			{
				m_pMetaData.CheckDisposed();

				return SOLVADORMethodWrapper.IsUnused(m_pUnmanaged);
			}        
		}

        /// <summary>
        /// Is the method a type initializer
        /// </summary>
		public virtual unsafe bool IsTypeInitializer
		{
			[return :MarshalAs (UnmanagedType.U1)]
			get
			{
				m_pMetaData.CheckDisposed();

				return SOLVADORMethodWrapper.IsStaticConstructor(m_pUnmanaged);
			}        
		}

        /// <summary>
        /// Is the entry method to the module
        /// </summary>
		public virtual unsafe bool IsEntryMethod
		{
			[return :MarshalAs (UnmanagedType.U1)]
			get
			{
				m_pMetaData.CheckDisposed();

				return SOLVADORMethodWrapper.IsEntryMethod(m_pUnmanaged);
			}        
		}

        /// <summary>
        /// Is the interface implementation
        /// </summary>
		public virtual unsafe bool IsInterfaceImpl
		{
			[return :MarshalAs (UnmanagedType.U1)]
			get
			{
				m_pMetaData.CheckDisposed();

				return SOLVADORMethodWrapper.IsInterfaceImpl(m_pUnmanaged);
			}        
		}

        /// <summary>
        /// Is not supported
        /// </summary>
		public override ICustomAttributeProvider ReturnTypeCustomAttributes
		{
			get 
			{
				throw new NotSupportedException("SolvadorMethodInfo.ReturnTypeCustomAttributes not supported");
			}
		}

        /// <summary>
        /// Not Implemented
        /// </summary>
		public override MethodBody GetMethodBody()
		{
			throw new NotImplementedException("SolvadorMethodInfo.GetMethodBody not implemented");
		}

        /// <summary>
        /// Not Implemented
        /// </summary>
		public override object[] GetCustomAttributes(Type attributeType, [MarshalAs (UnmanagedType.U1)] bool inherit)
		{
			throw new NotImplementedException("SolvadorMethodInfo.GetCustomAttributes not implemented");
		}

        /// <summary>
        /// Not Implemented
        /// </summary>
		public override object[] GetCustomAttributes([MarshalAs (UnmanagedType.U1)] bool inherit)
		{
			throw new NotImplementedException("SolvadorMethodInfo.GetCustomAttributes not implemented");
		}

        /// <summary>
        /// Not Implemented
        /// </summary>
		[return :MarshalAs (UnmanagedType.U1)]
		public override bool IsDefined(Type attributeType, [MarshalAs (UnmanagedType.U1)] bool inherit)
		{
			throw new NotImplementedException("SolvadorMethodInfo.IsDefined not implemented");
		}

        /// <summary>
        /// Not Supported
        /// </summary>
		public override object Invoke(object obj, BindingFlags invokeAttr, System.Reflection.Binder binder, object[] parameters, CultureInfo culture)
		{
			throw new NotSupportedException("SolvadorMethodInfo.Invoke not implemented");
		}

        /// <summary>
        /// Not Implemented
        /// </summary>
		public override MethodInfo GetBaseDefinition()
		{
			throw new NotImplementedException("SolvadorMethodInfo.GetBaseDefinition not implemented");
		}

		public override unsafe MethodImplAttributes GetMethodImplementationFlags()
		{
			// Only the native flag is checked: the result is Native when it is set, otherwise IL,
			// which is the zero value of MethodImplAttributes.
			if (SOLVADORMethodWrapper.IsNative(m_pUnmanaged))
			{
				return MethodImplAttributes.Native;
			}

			return MethodImplAttributes.IL;
		}

		public override unsafe Type ReturnType
		{
			get 
			{
				Type obj = null;

				m_pMetaData.CheckDisposed();

				solvaDorType *objHandle = null;

				obj = null;

				// Builds the return type from the same pointer that ReturnParameter uses. Null
				// from the wrapper yields null, so callers must handle a null ReturnType.
				objHandle = SOLVADORMethodWrapper.GetReturnParameter(m_pUnmanaged);

				if (objHandle != null)
				{
					obj = new SolvadorType(m_pMetaData,objHandle);
				}

				return obj;
			}
		}

        /// <summary>
        /// Returns the size of the method body
        /// </summary>
		public unsafe uint CodeSize
		{
			get
			{
				m_pMetaData.CheckDisposed();

				// The size is not cached; each read asks the wrapper again after the disposal
				// check.
				return SOLVADORMethodWrapper.GetCodeSize(m_pUnmanaged);
			}
		}

	}
}
