namespace Syritia.Fdt.Container
{
    /// <summary>
    /// Type of an FDT channel
    /// </summary>
    public enum ChannelType
    {
        /// <summary>
        /// Unkown is spelled this way in code, so any lookup by name must use this spelling. It has
        /// value 0, so it is the default for an unset field.
        /// </summary>
        Unkown,
        /// <summary>
        /// Each remaining member name matches the name of a channel interface.
        /// </summary>
        IFdtBasicChannel,
        IFdtProfibusChannel,
        IFdtProfinetChannel,
        IFdtInterbusChannel,
        IFdtHartChannel,
        IFdtFoundationFieldbusChannel,
        IFdtEthercatChannel
    }
}
