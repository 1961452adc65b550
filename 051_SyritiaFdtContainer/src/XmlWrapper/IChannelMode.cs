using System;

namespace Syritia.Fdt.Container.XmlWrapper
{
	/// <summary>
	/// Represents the TransmissionMode supported by the DTM
	/// FDT 1.2 - ChannelMode / <see href="http://documentation.jig-fdt.com/1.4/FdtChannelInformationType_ResourceType.htm">Online Documentation</see>
	/// </summary>
	/// <resource>Resource for TransmissionMode not described yet.</resource>
	public interface IChannelMode: IAbstractBaseElement, ICloneable
    {
        /// <summary>
        /// Null when no mode was given.
        /// </summary>
        ChannelMode? ChannelModeValue { get; }
    }
}
