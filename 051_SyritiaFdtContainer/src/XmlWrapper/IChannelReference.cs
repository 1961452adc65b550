using System;

namespace Syritia.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// Represents a channel reference.
    /// FDT 1.2 - ChannelReference / <see href="http://documentation.jig-fdt.com/1.4/DataTypeConverterElements.htm">Online Documentation</see>
    /// </summary>
    /// <resource>No resources</resource>
    public interface IChannelReference : IAbstractBaseElement, ICloneable
    {
        /// <summary>
        /// IdRef names the channel node that is referenced.
        /// </summary>
        IChannelInformation ChannelInformation { get; set; }
        string IdRef { get; set; }
    }
}
