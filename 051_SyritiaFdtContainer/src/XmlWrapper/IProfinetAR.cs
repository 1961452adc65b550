/*
 * Read-only PROFINET AR settings: a 16-bit type, 32-bit properties, a UUID, one alarm CR and a
 * module list.
 */
namespace Syritia.Fdt.Container.XmlWrapper
{
    /// Interface IProfinetAR
    /// description: Provides necessary IProfinetAR Element.
    public interface IProfinetAR : IAbstractBaseElement, System.ICloneable
    {
        ushort ArType { get; }
        uint ArProperties { get; }
        System.Guid ArUUID { get; }

        IProfinetAlarmCR AlarmCR { get; }

        IProfinetModuleList ModuleList { get; }
    }
}
