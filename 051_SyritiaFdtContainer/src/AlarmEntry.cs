namespace Syritia.Fdt.Container
{
    /// <summary>
    /// Kind of entry describing an alarm
    /// </summary>
    public enum AlarmEntry
    {
        /// <summary>
        /// Members have implicit values from 0 upward, so inserting one before another renumbers
        /// every member that follows.
        /// </summary>
        StaticValue,
        NumberData,
        AlarmEnumerationEntries,
        ChannelReferences,
        /// <summary>
        /// None comes last, so it takes the highest value, not 0.
        /// </summary>
        None,
        // Names that callers use for the same entries.
        ByStatic = StaticValue,
        ByData = NumberData,
        ByEnumeration = AlarmEnumerationEntries,
        ByChannel = ChannelReferences
    }
}
