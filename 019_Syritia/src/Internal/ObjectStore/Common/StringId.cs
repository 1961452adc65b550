/*
 * Wraps a non-null path text as a store value. It reports type code 61 to the writers of the store
 * and compares by ordinal text equality. Because it is sealed and its text is readonly, Clone
 * hands back the same instance.
 */
namespace Syritia.Internal.ObjectStore.Common
{
	using System;

	/// <summary>
	/// A reference by object path text, for objects that have no id in the referring root.
	/// </summary>
	[Serializable]
	public sealed class StringId : IStringId, ITypeCodeValue
	{
		internal const short TypeCodeValue = 61;

		private readonly string id;

		public StringId(string id)
		{
			if (id == null)
				throw new ArgumentNullException("id");
			this.id = id;
		}

		public string Id
		{
			get { return this.id; }
		}

		public short TypeCode
		{
			get { return TypeCodeValue; }
		}

		public object Clone(object context)
		{
			return this;
		}

		public static StringId Parse(string text)
		{
			return new StringId(text);
		}

		public override string ToString()
		{
			return this.id;
		}

		public override bool Equals(object obj)
		{
			StringId other = obj as StringId;
			// Both null and other types give false, so an IStringId of another class never equals
			// a StringId.
			return other != null && other.id == this.id;
		}

		public override int GetHashCode()
		{
			return this.id.GetHashCode();
		}
	}
}
