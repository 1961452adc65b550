namespace Syritia.Internal.ObjectStore.Common
{
	using System;

	/// <summary>
	/// The text of a string in one culture, by the culture's LCID.
	/// </summary>
	[Serializable]
	public sealed class CultureStringEntry : ICloneable
	{
		private readonly int lcid;
		private readonly string value;

		public CultureStringEntry(int lcid, string value)
		{
			this.lcid = lcid;
			this.value = value;
		}

		public int LCID
		{
			get { return this.lcid; }
		}

		public string Value
		{
			get { return this.value; }
		}

		public object Clone()
		{
			return new CultureStringEntry(this.lcid, this.value);
		}
	}
}
