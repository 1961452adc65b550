/*
 * Read-only PROFINET submodule in a subslot. It has an identity and API, the send clock,
 * reduction, watchdog and data hold factors, input, output and record parameter data lists, and
 * submodule properties.
 */
namespace Syritia.Fdt.Container.XmlWrapper
{
    /// Interface IProfinetSubModule
    /// description: Provides necessary IProfinetSubModule Element.
    public interface IProfinetSubModule : IAbstractBaseElement, System.ICloneable
    {
        ushort SubSlotNumber { get; }
        string Name { get; }
        string Descriptor { get; }
        uint SubModuleIdentNumber { get; }
        uint Api { get; }
        /// <summary>
        /// Each factor is a single 16-bit value here, while IProfinetTimingProperties holds lists
        /// of send clock factors and reduction ratios.
        /// </summary>
        ushort SendClockFactor { get; }
        ushort ReductionRatio { get; }
        ushort WatchdogFactor { get; }
        ushort DataHoldFactor { get; }

        IProfinetInputDataList InputDataList { get; }
        IProfinetOutputDataList OutputDataList { get; }
        IProfinetRecordParamDataList RecordParamDataList { get; }

        IProfinetSubModuleProperties SubModuleProperties { get; }
    }
}
