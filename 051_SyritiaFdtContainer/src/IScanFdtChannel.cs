using System.Collections.Generic;

namespace Syritia.Fdt.Container
{
    /// <summary>
    /// The nodes found on a single scanned channel.
    /// </summary>
    public interface IScanFdtChannel
    {
        /// <summary>
        /// List of nodes, which where found during the scan.
        /// </summary>
        IList<IScanResultNode> ScanResultNodes { get; }
        /// <summary>
        /// Contains the Software of the actually scanned channel.
        /// </summary>
        IFdtChannelProxy ScannedFdtChannelProxy { get; }
    }
}
