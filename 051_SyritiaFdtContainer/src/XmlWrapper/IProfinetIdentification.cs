/*
 * Settable PROFINET device identification: a 16-bit local index, 32-bit device type and
 * manufacturer ids, and info text.
 */
namespace Syritia.Fdt.Container.XmlWrapper
{
    /// Interface IProfinetIdentification
    /// description: Provides necessary IProfinetIdentification Element.
    public interface IProfinetIdentification : IAbstractBaseElement, System.ICloneable
    {
        ushort LocalIndex { get; set;}
        uint DeviceTypeId { get; set;}
        uint ManufacturerId { get; set;}
        string InfoText { get; set;}
    }
}
