using System;
using System.Collections.Generic;

namespace Syritia.Fdt.Container.XmlWrapper
{
	/// <summary>
	/// List of AlarmEnumerationEntries.
	/// FDT 1.2 - Alarm / <see href="http://documentation.jig-fdt.com/1.4/AlarmElements.htm">Online Documentation</see>
	/// </summary>
	/// <resource>No resources</resource>
	public interface IAlarmEnumerationEntries : IAbstractBaseElement, ICloneable
	{
		/// <summary>
		/// The alarm's enumeration entries, kept in document order.
		/// </summary>
		IList<IAlarmEnumerationEntry> AlarmEnumerationEntryList { get; }
	}
}
