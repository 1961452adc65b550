namespace Syritia.Fdt.Container
{
    /// <summary>
    /// Process data information of a DTM
    /// </summary>
    public interface IDtmProcessDataInfo
    {
        /// <summary>
        /// SystemTag is the key used by the container lookups by system tag.
        /// </summary>
        string SystemTag { get; }
        ChannelType ProcessChannelType { get; }
    }
}
