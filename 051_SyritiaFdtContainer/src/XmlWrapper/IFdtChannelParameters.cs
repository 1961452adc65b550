/*
 * Pairs a channel type description with channel data and a ChannelType value. Only the optional
 * schema version is settable.
 */
namespace Syritia.Fdt.Container.XmlWrapper
{
    /// Interface IFdtChannelParameters
    /// description: Provides necessary IFdtChannelParameters Element.
    public interface IFdtChannelParameters : IAbstractBaseElement, System.ICloneable
    {
        IFdtChannelType FdtChannelType { get; }

        IFdtChannelData FdtChannelData { get; }

        ChannelType ChannelType { get; }

        double? SchemaVersion { get; set;}
    }
}
