namespace Syritia.Fdt.Container
{
    /// <summary>
    /// Kind of bus information entry
    /// </summary>
    public enum BusInformationEntry
    {
        /// <summary>
        /// None is last and does not have the value 0.
        /// </summary>
        SlaveAddress,
        MasterSlaveBus,
        UserDefinedBus,
        None,
        // Names that callers use for the same entries.
        Slave = SlaveAddress,
        MasterSlave = MasterSlaveBus,
        UserDefined = UserDefinedBus
    }
}
