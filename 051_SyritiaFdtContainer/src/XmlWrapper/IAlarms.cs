using System;
using System.Collections.Generic;

namespace Syritia.Fdt.Container.XmlWrapper
{
	/// <summary>
	/// List of Alarms.
	/// FDT 1.2 - Alarms / <see href="http://documentation.jig-fdt.com/1.4/AlarmElements.htm">Online Documentation</see>
	/// </summary>
    /// <resource>No resources</resource>
	public interface IAlarms : IAbstractBaseElement, ICloneable
    {
        /// <summary>
        /// All alarms of the document, kept in order.
        /// </summary>
        IList<IAlarm> AlarmList { get; }
    }
}
