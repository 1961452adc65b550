namespace Syritia.Internal.ObjectStore.Model
{
	using System;
	using System.Xml.Serialization;

	/// <summary>
	/// One entry of a solution's extended metadata.
	/// </summary>
	[Serializable]
	public sealed class NameValue
	{
		public NameValue()
		{
		}

		public NameValue(string name, string value)
		{
			this.Name = name;
			this.Value = value;
		}

		[XmlAttribute("name")]
		public string Name { get; set; }

		[XmlText]
		public string Value { get; set; }
	}
}
