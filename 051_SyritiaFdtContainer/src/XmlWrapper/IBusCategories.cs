using System;
using System.Collections.Generic;

namespace Syritia.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// Contains a list with IBusCategories.
    /// FDT 1.2 - ScanIdentification / <see href="http://documentation.jig-fdt.com/1.4/ScanIdentificationElements.htm">Online Documentation</see>
    /// </summary>
	/// <resource>No resources</resource>
    public interface IBusCategories: IAbstractBaseElement, ICloneable
    {
        /// <summary>
        /// The bus categories that were scanned, in document order.
        /// </summary>
        IList<IBusCategory> BusCategoryList { get; }
    }
}
