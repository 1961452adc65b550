using System;
using System.Collections.Generic;

namespace Syritia.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// All device parameters, for instance <see cref="IBooleanVariable"/>, <see cref="INumberVariable"/>, are referenced as channel
    /// node in the datatype converter. This schema allows defining references to a channel node to these device specific parameters.
    /// The channel node is identified with the attribute IdRef.
    /// FDT 1.2 - ChannelReference / <see href="http://documentation.jig-fdt.com/1.4/DataTypeConverterElements.htm">Online Documentation</see>
    /// </summary>
    /// <resource>No resources</resource>
    public interface IChannelReferences : IAbstractBaseElement, ICloneable
    {
        /// <summary>
        /// References that tie device parameters to channel nodes through IdRef.
        /// </summary>
        IList<IChannelReference> ChannelReferenceList { get; }
    }
}
