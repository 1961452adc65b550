/*
 * PROFIBUS channel data with a read-only channel number, DP and DPV1 addresses, status information
 * and structured elements. It also implements the DTM, fieldbus and IO signal interfaces.
 */
namespace Syritia.Fdt.Container.XmlWrapper
{
    /// Interface IFdtProfibusChannel
    /// description: Provides necessary IFdtProfibusChannel Element.
    public interface IFdtProfibusChannel : IFdtChannelData, System.ICloneable, IDtmSignal, Syritia.SignalConnection.IFieldbusSignal, Syritia.SignalConnection.IIOSignal
    {
        uint Number { get; }

        IDpAddress DpAddress { get; }

        IDpV1Address DpV1Address { get; }

        IFdtChannelStatusInformation StatusInformation { get; }

        IStructuredElements StructuredElements { get; }
    }
}
