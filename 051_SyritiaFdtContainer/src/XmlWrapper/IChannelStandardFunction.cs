using System;

namespace Syritia.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// IChannelStandardFunction defines functions the host provides itself if the DTM does not support it. If it is
    /// not listed, at least the Setup function must be available. The host should provide only functions the DTM
    /// supports.
    /// FDT 1.2 - ChannelStandardFunction / <see href="http://documentation.jig-fdt.com/1.4/FdtChannelType_StandardFunctionElements.htm">Online Documentation</see>
    /// </summary>
	/// <resource>No resources</resource>
    public interface IChannelStandardFunction : IAbstractBaseElement, ICloneable
    {
        /// <summary>
        /// The icon, id, status and application id of a standard function the host provides.
        /// </summary>
        IFunctionIcon Icon { get; }
        int FunctionId { get; }
        IChannelFunctionStatus ChannelFunctionStatus { get; }
        IApplicationId ApplicationId { get; }
        string Help { get; }
        string Name { get; }
    }
}
