/*
 * EtherCAT channel data that adds a bit length, RxPdo and TxPdo references, a CoE entry, an IEC
 * data type and scale text. It also implements the DTM, fieldbus and IO signal interfaces.
 */
namespace Syritia.Fdt.Container.XmlWrapper
{
    /// Interface IFdtEthercatChannel
    /// description: Provides necessary IFdtEthercatChannel Element.
    public interface IFdtEthercatChannel : IFdtChannelData, System.ICloneable, IDtmSignal, Syritia.SignalConnection.IFieldbusSignal, Syritia.SignalConnection.IIOSignal
    {
        uint BitLength { get; }

        IRxPdoRef RxPdoRef { get; }

        ITxPdoRef TxPdoRef { get; }

        ICoEEntry CoEEntry { get; }

        IecDataType IecDataType { get; }

        string Scale { get; }
    }
}
