/*
 * Read-only alarm CR parameters: type, 32-bit properties, RTA timeout factor, retries, local alarm
 * reference and maximum alarm data length. All except the properties are 16-bit values.
 */
namespace Syritia.Fdt.Container.XmlWrapper
{
    /// Interface IProfinetAlarmCR
    /// description: Provides necessary IProfinetAlarmCR Element.
    public interface IProfinetAlarmCR : IAbstractBaseElement, System.ICloneable
    {
        ushort AlarmCRType { get; }
        uint AlarmCRProperties { get; }
        ushort RtaTimeoutFactor { get; }
        ushort RtaRetries { get; }
        ushort LocalAlarmReference { get; }
        ushort MaxAlarmDataLength { get; }
    }
}
