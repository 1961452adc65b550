namespace Syritia.Fdt.Container
{
    /// <summary>
    /// Specific Information object for EtherCat
    /// </summary>
    public interface IEtherCatProcessDataInfo : IDtmProcessDataInfo
    {
        /// <summary>
        /// The Bit Offset of the PDO entry in the fieldbus telegram
        /// </summary>
        uint BitOffset { get; }
        /// <summary>
        /// Channel name this pdo belongs to
        /// </summary>
        string ChannelName { get; }
        /// <summary>
        /// Fully qualified pdo name described by the dtm
        /// </summary>
        string FullPdoName { get; }
        /// <summary>
        /// The ProcessChannelProxy the pdo can be found in
        /// </summary>
        IProcessChannelProxy ProcessChProxy { get; }
    }
}
