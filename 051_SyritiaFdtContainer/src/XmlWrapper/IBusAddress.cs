using System;

namespace Syritia.Fdt.Container.XmlWrapper
{
	/// <summary>
	/// Represents a bus address
	/// FDT 1.2 - BusAddress / <see href="http://documentation.jig-fdt.com/1.4/BusInformationElements.htm">Online Documentation</see>
	/// </summary>
    /// <resource>Container specific resource</resource>
	public interface IBusAddress: IAbstractBaseElement, ICloneable
    {
        /// <summary>
        /// Kept as a string because address formats differ from bus to bus.
        /// </summary>
        string BusAddressValue { get; }
    }
}
