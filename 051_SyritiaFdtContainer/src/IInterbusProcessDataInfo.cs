namespace Syritia.Fdt.Container
{
    /// <summary>
    /// Specific Information object for Interbus
    /// </summary>
    public interface IInterbusProcessDataInfo : IDtmProcessDataInfo
    {
        /// <summary>
        /// Total input data length
        /// </summary>
        int InputLength { get; }
        /// <summary>
        /// Total output data length
        /// </summary>
        int OutputLength { get; }
    }
}
