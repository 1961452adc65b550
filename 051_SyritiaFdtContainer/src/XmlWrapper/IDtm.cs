/*
 * Read-only description of a DTM element. It combines the FDT version, version information, device
 * type, bus information, a non-nullable GUID and a ProgId string.
 */
using System;

namespace Syritia.Fdt.Container.XmlWrapper
{
    /// Interface IDtm
    /// description: Provides necessary DtmElement
    public interface IDtm : IAbstractBaseElement, System.ICloneable
    {
        IFdtVersion FdtVersion { get; }

        IVersionInformation VersionInformation { get; }

        IDtmDeviceType DtmDeviceType { get; }

        IBusInformation BusInformation { get; }

        Guid UUID { get; }

        String ProgId { get; }
    }
}
