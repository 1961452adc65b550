using System;

namespace Syritia.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// A BusAddressRange indicates an usable address range for the topology scan.
    /// FDT 1.2 - BusAddressRange / <see href="http://documentation.jig-fdt.com/1.4/BusAddressRangeElements.htm">Online Documentation</see>
    /// </summary>
    /// <resource>Container specific resource</resource>
	public interface IBusAddressRange: IAbstractBaseElement, ICloneable
    {
        /// <summary>
        /// The lower bound of the address range
        /// FDT 1.2 - BusAddressBegin / <see href="http://documentation.jig-fdt.com/1.4/BusAddressRangeElements.htm">Online Documentation</see>
        /// </summary>
        string BusAddressBegin { get; }
        /// <summary>
        /// The upper bound of the address range.
        /// FDT 1.2 - BusAddressEnd / <see href="http://documentation.jig-fdt.com/1.4/BusAddressRangeElements.htm">Online Documentation</see>
        /// </summary>
        string BusAddressEnd { get; }
    }
}
