/*
 * INTERBUS channel data extended with a settable process address, PCP address and status
 * information. It is also exposed as a DTM, fieldbus and IO signal.
 */
namespace Syritia.Fdt.Container.XmlWrapper
{
    /// Interface IFdtInterbusChannel
    /// description: Provides necessary IFdtInterbusChannel Element.
    public interface IFdtInterbusChannel : IFdtChannelData, System.ICloneable, IDtmSignal, Syritia.SignalConnection.IFieldbusSignal, Syritia.SignalConnection.IIOSignal
    {
        IProcessAddress ProcessAddress { get; set; }
        IPcpAddress PcpAddress { get; set; }
        IFdtChannelStatusInformation StatusInformation { get; set; }
   }
}
