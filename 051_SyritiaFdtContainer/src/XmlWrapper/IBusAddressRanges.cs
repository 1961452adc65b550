using System;
using System.Collections.ObjectModel;

namespace Syritia.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// Contains a collection of <see cref="IBusAddressRange"/>.
    /// FDT 1.2 - BusAddressRanges / <see href="http://documentation.jig-fdt.com/1.4/BusAddressRangesElements.htm">Online Documentation</see>
    /// </summary>
    /// <resource>Container specific resource</resource>
    public interface IBusAddressRanges: IAbstractBaseElement, ICloneable
    {
        /// <summary>
        /// A read-only view, so entries cannot be added through it. BusCategory says which bus the
        /// ranges apply to.
        /// </summary>
        ReadOnlyCollection<IBusAddressRange> BusAddressRangeList { get; }
        Guid BusCategory { get; }
    }
}
