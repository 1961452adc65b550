/*
 * Declares getter-based interfaces over an FdtFa process image that form a tree. A process image
 * holds masters, and each master holds devices. A device holds nested devices and IOs, and each IO
 * carries a signal that may hold child signals. Every node extends IAbstractBaseElement, and each
 * plural interface pairs an IList with an indexer, a Count and IEnumerable, so a walker can use an
 * index or foreach. Run and diagnostic status hang off devices and masters. Only IFdtFaIO and
 * IFdtFaStatusData declare setters, two each.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Syritia.Fdt.Container.XmlWrapper.FdtFa
{
    public interface IFdtFaDevice : IAbstractBaseElement
    {
        string Id { get; }
        string Tag { get; }
        string Descriptor { get; }
        /// <summary>
        /// Nullable, so a device can carry no network address, and a walker must check HasValue
        /// before using it.
        /// </summary>
        uint? DeviceNetworkAddress { get; }
        string Reference { get; }
        bool IsModule { get; }
        /// <summary>
        /// Devices uses the same IFdtFaDevices collection that masters use, so device nesting can
        /// recurse to any depth. IsModule is a per-device flag a walker can read on each nested
        /// entry.
        /// </summary>
        IFdtFaDevices Devices { get; }
        IFdtFaIOs IOs { get; }
        IFdtFaDeviceStatus DeviceStatus { get; }
    }
    public interface IFdtFaDeviceStatus : IAbstractBaseElement
    {
        IFdtFaStatusRun StatusRun { get; }
        IFdtFaStatusDiag StatusDiag { get; }
    }

    public interface IFdtFaDevices : IAbstractBaseElement, IEnumerable<IFdtFaDevice>
    {
        IList<IFdtFaDevice> DeviceList { get; }
        IFdtFaDevice this[int index] { get; }
        int Count { get; }
    }

    public interface IFdtFaIO : IAbstractBaseElement
    {
        string Id { get; }
        string Tag { get; }
        string Descriptor { get; }
        /// <summary>
        /// ProtectedByChannelAssignment and FrameApplicationTag are the only settable members on an
        /// IO. An IO can be marked or tagged in place while its Id, Tag, signal type and Signal
        /// stay fixed through this interface.
        /// </summary>
        bool ProtectedByChannelAssignment { get; set; }
        string FrameApplicationTag { get; set; }
        /// <summary>
        /// Two classifications sit side by side: FdtSignalType uses the SignalType enum while
        /// SignalClassification uses the faSignalClassification enum.
        /// </summary>
        SignalType FdtSignalType { get; }
        faSignalClassification SignalClassification { get; }
        IFdtFaSignal Signal { get; }
    }

    public interface IFdtFaIOs : IAbstractBaseElement, IEnumerable<IFdtFaIO>
    {
        IList<IFdtFaIO> IO { get; }
        IFdtFaIO this[int index] { get; }
        int Count { get; }
    }

    public interface IFdtFaImplementationSpecific : IAbstractBaseElement
    {
        string Id { get; }
        IList<IFdtFaImplementationSpecificData> ImplementationSpecificData { get; }
    }

    public interface IFdtFaImplementationSpecificData : IAbstractBaseElement
    {
        string XmlData { get; }
    }

    public interface IFdtFaMaster : IAbstractBaseElement
    {
        string Id { get; }
        string Tag { get; }
        string Descriptor { get; }
        faDataFormat DataFormat { get; }
        IFdtFaDevices Devices { get; }
        IFdtFaNetworkStatus NetworkStatus { get; }
        IFdtFaImplementationSpecific ImplementationSpecific { get; }
    }
    public interface IFdtFaMasters : IAbstractBaseElement, IEnumerable<IFdtFaMaster>
    {
        IList<IFdtFaMaster> Master { get; }
        IFdtFaMaster this[int index] { get; }
        int Count { get; }
    }

    public interface IFdtFaNetworkStatus : IAbstractBaseElement
    {
        IFdtFaStatusRun StatusRun { get; }
    }

    public interface IFdtFaProcessImage : IAbstractBaseElement
    {
        string SchemaVersion { get; }
        IFdtFaMasters Masters { get; }
    }

    public interface IFdtFaSignal : IAbstractBaseElement
    {
        string Name { get; }
        faIecDataType IecDataType { get; }
        DataType FdtDataType { get; }
        uint DataLength { get; }
        uint StartAddress { get; }
        uint? AddressOffset { get; }
        /// <summary>
        /// Signals is an IFdtFaSignals whose items are again IFdtFaSignal, so signals can nest.
        /// AddressOffset is nullable, while StartAddress and DataLength are plain uint and always
        /// hold a value.
        /// </summary>
        IFdtFaSignals Signals { get; }
    }

    public interface IFdtFaSignals : IAbstractBaseElement, IEnumerable<IFdtFaSignal>
    {
        IList<IFdtFaSignal> Signal { get; }
        IFdtFaSignal this[int index] { get; }
        int Count { get; }
    }

    public interface IFdtFaStatusData : IAbstractBaseElement
    {
        string Id { get; }
        string Tag { get; }
        string Descriptor { get; }
        bool ProtectedByChannelAssignment { get; set; }
        string FrameApplicationTag { get; set; }
        uint StartAddress { get; }
        uint? AddressOffset { get; }
        uint DataLength { get; }
    }
    /// <summary>
    /// IFdtFaStatusDiag and IFdtFaStatusRun inherit every status-data member and also expose a
    /// separate StatusData child. Such a node therefore both is status data and can point to
    /// another status-data entry.
    /// </summary>
    public interface IFdtFaStatusDiag : IFdtFaStatusData
    {
        IFdtFaStatusData StatusData { get; }
    }

    public interface IFdtFaStatusRun : IFdtFaStatusData
    {
        IFdtFaStatusData StatusData { get; }
    }
}
