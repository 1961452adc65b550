using System;

namespace Syritia.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// A set of channel functions that can be executed via the software client.
    /// FDT 1.2 - ChannelFunction / <see href="http://documentation.jig-fdt.com/1.4/FdtChannelType_ChannelFunctionElements.htm">Online Documentation</see>
    /// </summary>
	/// <resource>No resources</resource>
    public interface IChannelFunction : IAbstractBaseElement, ICloneable
    {
        /// <summary>
        /// FunctionId identifies the function when it is called, and Label is the text shown to the
        /// user.
        /// </summary>
        string Label { get; }
        int FunctionId { get; }
        bool Printable { get; }
        bool Resizable { get; }
        IChannelFunctionStatus ChannelFunctionStatus { get; }
        string Help { get; }
        string Name { get; }
        IFdtApplicationIds FdtApplicationIds { get; }
    }
}
