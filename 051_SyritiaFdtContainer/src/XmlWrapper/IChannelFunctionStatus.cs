using System;

namespace Syritia.Fdt.Container.XmlWrapper
{
	/// <summary>
	/// Represents the status for <see cref="IChannelFunction"/> and <see cref="IChannelFunctions"/>.
	/// INFORMATION: <see cref="IChannelFunctionStatus"/> can be the child for <see cref="IChannelFunction"/> and <see cref="IChannelFunctions"/>.
	/// FDT 1.2 - ChannelFunctionStatus / <see href="http://documentation.jig-fdt.com/1.4/FdtChannelType_ChannelFunctionElements.htm">Online Documentation</see>
	/// </summary>
	public interface IChannelFunctionStatus: IAbstractBaseElement, ICloneable
    {
        /// <summary>
        /// Indicates whether a function is executable or not. True indicates an active function, this is the
        /// default value. The value must differ from applications and function id. (<see cref="IApplicationId"/> and <see cref="IChannelFunction"/>.)
        /// FDT 1.2 - ChannelFunctionStatus - Enabled / <see href="http://documentation.jig-fdt.com/1.4/FdtChannelType_ChannelFunctionElements.htm">Online Documentation</see>
        /// </summary>
        bool Enabled { get; }
        /// <summary>
        /// Indicates whether a function is visible in the GUI or not.
        /// FDT 1.2 - ChannelFunctionStatus - Hidden / <see href="http://documentation.jig-fdt.com/1.4/FdtChannelType_ChannelFunctionElementsn.htm">Online Documentation</see>
        /// </summary>
        bool Hidden { get; }
        /// <summary>
        /// Indicates whether a function is separated in the GUI or not.
        /// FDT 1.2 - ChannelFunctionStatus - Hidden / <see href="http://documentation.jig-fdt.com/1.4/FdtChannelType_ChannelFunctionElementsn.htm">Online Documentation</see>
        /// </summary>
        bool Separator { get; }
    }
}
