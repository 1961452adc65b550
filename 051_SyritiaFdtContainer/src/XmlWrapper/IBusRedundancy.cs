using System;

namespace Syritia.Fdt.Container.XmlWrapper
{
	/// <summary>
	/// Represents the bus redundany
	/// FDT 1.2 - BusRedundancy / <see href="http://documentation.jig-fdt.com/1.4/BusInformationElements.htm">Online Documentation</see>
	/// </summary>
    /// <resource>No resources</resource>
	public interface IBusRedundancy: IAbstractBaseElement, ICloneable
    {
        /// <summary>
        /// The redundancy value as an unsigned number.
        /// </summary>
        uint BusRedundancyValue { get; }
    }
}
