/*
 * Immutable record linking a type id and its base type id to a type's qualified name.
 */
using System;

namespace Syritia.Internal.ObjectStore.Data
{
	internal class TypeEntry
	{
		private int typeId;
		public int TypeId
		{
			get
			{
				return typeId;
			}
		}

		private Type type;
		public Type Type
		{
			get
			{
				return type;
			}
		}

		private string qualifiedName;
		public string QualifiedName
		{
			get
			{
				return qualifiedName;
			}
		}

		private int baseTypeId;
		public int BaseTypeId
		{
			get
			{
				return baseTypeId;
			}
		}

		public TypeEntry(int typeId, Type type, int baseTypeId)
		{
			this.typeId = typeId;
			this.type = type;
			this.baseTypeId = baseTypeId;
			// The name is the full type name plus the simple assembly name, with no version or
			// key; a type N.T in assembly A gives "N.T, A".
			qualifiedName = type.FullName + ", " + type.Assembly.GetName().Name;
		}

		/// <summary>
		/// Built from a name alone, the Type property stays null.
		/// </summary>
		public TypeEntry(int typeId, string qualifiedName, int baseTypeId)
		{
			this.typeId = typeId;
			this.qualifiedName = qualifiedName;
			this.baseTypeId = baseTypeId;
		}

		public override string ToString()
		{
			return qualifiedName;
		}
	}
}
