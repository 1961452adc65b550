using System;
using System.Collections.Generic;

namespace Syritia.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// DataSetFormats describes all supported dataset formats of a DTM.
    /// Current contains the current dataset format the DTM can create. 
    /// Supported contains all dataset formats which the DTM can read. Every child of the
    /// specific XML dataset element has to contain a list of ApplicationIdentifiers.
    /// They indicate the host applications that can deal with these formats.
    /// FDT 1.2 - DataSetFormats / <see href="http://documentation.jig-fdt.com/1.4/DataSetFormatsElements.htm">Online Documentation</see>
    /// </summary>
	/// <resource>No resources</resource>
    public interface IDataSetFormats: IAbstractBaseElement, ICloneable
    {
        /// <summary>
        /// Current is the format the DTM writes, and Supporteds lists every format it can read.
        /// </summary>
        ICurrent Current { get; }
        IList<ISupported> Supporteds { get; }
    }
}
