using System;
using System.Collections.Generic;

namespace Syritia.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// Contains a list of Ixxxx to build the structur
    /// FDT 1.2 - ChannelSubNodes / <see href="http://documentation.jig-fdt.com/1.4/FdtChannelType_ChannelSubNodeElements.htm">Online Documentation</see>
    /// </summary>
	/// <resource>No resources</resource>
    public interface IChannelSubNodes: IAbstractBaseElement, ICloneable
    {
        /// <summary>
        /// DTM and structuring subnodes are kept in separate lists.
        /// </summary>
        IList<IDtmNode> DtmNodeList { get; }
        IList<IStructuringNode> StructuringNodeList { get; }
    }
}
