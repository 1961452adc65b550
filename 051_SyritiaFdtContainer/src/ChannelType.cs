/*
 * Lists FDT channel types. The eight base members take the values 0 to 7, the aliases share those
 * values, and the two cyclic-data types come last. Because aliases share values, a switch can list
 * only one name per value, and ToString on a shared value may return any of its names.
 */
namespace Syritia.Fdt.Container
{
    /// <summary>
    /// Type of an FDT channel
    /// </summary>
    public enum ChannelType
    {
        Unkown,
        IFdtBasicChannel,
        IFdtProfibusChannel,
        IFdtProfinetChannel,
        IFdtInterbusChannel,
        IFdtHartChannel,
        IFdtFoundationFieldbusChannel,
        IFdtEthercatChannel,
        // Names that callers use for the same channel types.
        Unknown = Unkown,
        UNKNOWN = Unkown,
        Basic_Channel = IFdtBasicChannel,
        Profibus = IFdtProfibusChannel,
        PROFIBUS = IFdtProfibusChannel,
        Profibus_Channel = IFdtProfibusChannel,
        ProfinetIO = IFdtProfinetChannel,
        ProfiNET = IFdtProfinetChannel,
        Profinet_Channel = IFdtProfinetChannel,
        Interbus = IFdtInterbusChannel,
        Interbus_Channel = IFdtInterbusChannel,
        Hart = IFdtHartChannel,
        HART = IFdtHartChannel,
        Hart_Channel = IFdtHartChannel,
        FF = IFdtFoundationFieldbusChannel,
        ETHERCAT = IFdtEthercatChannel,
        IECAT = IFdtEthercatChannel,
        Ethercat_Channel = IFdtEthercatChannel,
        /// <summary>
        /// Follows Ethercat_Channel, which is 7, so this member is 8 and EthercatCyclicData is 9.
        /// Inserting or reordering members above shifts both values.
        /// </summary>
        InterbusCyclicData,
        EthercatCyclicData
    }
}
