using System.Collections.Generic;

namespace Syritia.Fdt.Container
{
    /// <summary>
    /// The result of one DTM scan, which can cover several channels when only DTM-level scanning is
    /// available.
    /// </summary>
    public interface IScanDtm
    {
        /// <summary>
        /// If channel Scanning is not supported by Fdt on Channel level, it is only supported for Dtms,
        /// it is possible that more than one channel of a Dtm is scanned.
        /// In this case, the result of the Scan is accessible channel wise.
        /// </summary>
        IList<IScanFdtChannel> ScanFdtChannels { get; }
        /// <summary>
        /// Contains the Software of the actually scanned Dtm.
        /// </summary>
        IDtmProxy ScannedDtmProxy { get; }
    }
}
