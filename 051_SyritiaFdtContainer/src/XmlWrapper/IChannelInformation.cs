using System;

namespace Syritia.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// Contains bus categories and channel mode supported by the DTM
    /// FDT 1.2 - ChannelInformation / <see href="http://documentation.jig-fdt.com/1.4/FdtChannelInformationType_ResourceType.htm">Online Documentation</see>
    /// </summary>
	/// <resource>No resource</resource>
    public interface IChannelInformation: IAbstractBaseElement, ICloneable
    {
        /// <summary>
        /// The bus categories and transmission modes the channel supports.
        /// </summary>
        IBusCategories BusCategories { get; }
        IChannelModes ChannelModes { get; }
    }
}
