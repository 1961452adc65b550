/*
 * Settable channel type contract with version information, an optional gateway bus category GUID
 * and an optional status-channel flag.
 */
using System;

namespace Syritia.Fdt.Container.XmlWrapper
{
    /// Interface IFdtChannelType
    /// description: Provides necessary IFdtChannelType Element.
    public interface IFdtChannelType : IAbstractBaseElement, System.ICloneable
    {
        IVersionInformation VersionInformation { get; set;}

        Guid? GatewayBusCategory { get; set;}

        bool? StatusChannel { get; set;}
    }
}
