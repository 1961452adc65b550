namespace Syritia.Fdt.Container
{
    /// <summary>
    /// Mode of a channel
    /// </summary>
    public enum ChannelMode
    {
        /// <summary>
        /// Implicit values from 0; communication is the default value of a field of this type.
        /// </summary>
        communication,
        moduleSlot,
        processValue
    }
}
