/*
 * PROFINET IO channel data addressed by API, slot and subslot number. It adds a bit length, an IO
 * data address and a record data address, plus the DTM, fieldbus and IO signal interfaces.
 */
namespace Syritia.Fdt.Container.XmlWrapper
{
    /// Interface IFdtProfinetIOChannel
    /// description: Provides necessary IFdtProfinetIOChannel Element.
    public interface IFdtProfinetIOChannel : IFdtChannelData, System.ICloneable, IDtmSignal, Syritia.SignalConnection.IFieldbusSignal, Syritia.SignalConnection.IIOSignal
    {
        uint Number { get; }

        uint Api { get; }

        uint SlotNumber { get; }

        uint SubSlotNumber { get; }

        uint BitLength { get; }

        IIODataAddress IODataAddress { get; }

        IRecordDataAddress RecordDataAddress { get; }
    }
}
