using System;

namespace Syritia.Fdt.Container.XmlWrapper
{
	/// <summary>
	/// Represents an alarm.
	/// FDT 1.2 - Alarm / <see href="http://documentation.jig-fdt.com/1.4/AlarmElements.htm">Online Documentation</see>
	/// </summary>
	/// <resource>No resources</resource>
	public interface IAlarm : IAbstractBaseElement
	{
		/// <summary>
		/// Type of the alarm. Valid values:
		/// Boolean
		/// Bit Enumerator
		/// Enumerator
		/// Number
		/// 
		/// FDT 1.2 - AlarmType / <see href="http://documentation.jig-fdt.com/1.4/AlarmElements.htm">Online Documentation</see>
		/// </summary>
		/// <resource>No resource</resource>
		AlarmType AlarmType { get; }

		/// <summary>
		/// Which of these is filled depends on AlarmType and AlarmEntry. The others may be null.
		/// </summary>
		IUnit Unit { get; }
		IStaticValue StaticValue { get; }
		INumberData NumberData { get; }
		IAlarmEnumerationEntries AlarmEnumerationEntries { get; }
		IChannelReferences ChannelReferences { get; }
		AlarmEntry AlarmEntry { get; }
	}
}
