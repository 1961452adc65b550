using System;
using System.Collections.Generic;

namespace Syritia.Fdt.Container.XmlWrapper
{
	/// <summary>
	/// List of defined bus addresses
	/// FDT 1.2 - BusAddressList / <see href="http://documentation.jig-fdt.com/1.4/BusAddressListElements.htm">Online Documentation</see>
	/// </summary>
    /// <resource>Container specific resource</resource>
	public interface IBusAddressList: IAbstractBaseElement, ICloneable
    {
        /// <summary>
        /// The bus addresses that have been defined.
        /// </summary>
        IList<IBusAddress> BusAddresses { get; }
    }
}
