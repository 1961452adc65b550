namespace Syritia.Fdt.Container.XmlWrapper
{
	/// <summary>
	/// An AlarmEnumeration is one entry of an alarm type.
	/// FDT 1.2 - AlarmEnumerationEntry / <see href="http://documentation.jig-fdt.com/1.4/AlarmElements.htm">Online Documentation</see>
	/// </summary>
	/// <resource>No resources</resource>
	public interface IAlarmEnumerationEntry : IAbstractBaseElement
	{
		/// <summary>
		/// Name of the alarm enumeration entry.
		/// </summary>
		string Name { get; }
        /// <summary>
        /// BitPosition of the occuring alarm tyoe.
        /// FDT 1.2 - BitPosition / <see href="http://documentation.jig-fdt.com/1.4/AlarmElements.htm">Online Documentation</see>
		/// </summary>
        /// <resource>No resources</resource>
		uint BitPosition { get; }
        /// <summary>
        ///  Detailed description of the occuring alarm type.
        ///  FDT 1.2 - Description / <see href="http://documentation.jig-fdt.com/1.4/AlarmElements.htm">Online Documentation</see>
        /// </summary>
		/// <resource>No resources</resource>
		string Description { get; }
		/// <summary>
		/// Null when the entry carries no bool value.
		/// </summary>
		bool? BoolValue { get; }
	}
}
