using System.Collections.Generic;

namespace Syritia.Fdt.Container
{
    /// <summary>
    /// Provides the process data information of the devices below a channel
    /// </summary>
    public interface IFieldbusInfo
    {
        /// <summary>
        /// Returns the process data of every device below the channel found at the given FDT
        /// channel path.
        /// </summary>
        IList<IDtmProcessDataInfo> GetDeviceProcessDataInfo(string channelPath);
    }
}
