using System.Collections.Generic;

namespace Syritia.Fdt.Container.XmlWrapper
{
    /// Interface IDtmSubNodes
    /// description: Provides necessary IDtmSubNodes Element.
    public interface IDtmSubNodes : IAbstractBaseElement, System.ICloneable
    {
        /// <summary>
        /// The channel nodes under a DTM node.
        /// </summary>
        IList<IChannelNode> ChannelNodeList { get; }
    }
}
