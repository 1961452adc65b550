/*
 * Numeric IDs of standard device attributes, which IDeviceInfoService reads and writes as short
 * IDs. The IDs fall into a low block up to 0x0014, with no member at 0x0012 or 0x0013, and a high
 * block starting at 0x4000. The largest, 0x4015, is 16405, which is below short.MaxValue of 32767,
 * so every member survives a cast to short.
 */
using System.ComponentModel;

namespace Syritia.Online.Services
{
    public enum StandardDeviceAttributes
    {
        Manufacturer = 0x0000,
        ProductName = 0x0001,
        SolvaDorCpuType = 0x0002,
        HardwareVersion = 0x0003,
        FirmwareVersion = 0x0004,
        SolvaDorMaxApplicationDataSize = 0x0005,
        SolvaDorMaxApplicationRetainDataSize = 0x0006,
        SolvaDorMaxApplicationProgramSize = 0x0007,
        SolvaDorMaxApplicationImageSize = 0x0008,
        SolvaDorMaxRuntimeHeapSize = 0x0009,
        SolvaDorTimerResolution = 0x000A,
        SolvaDorRuntimeVersion = 0x000B,
        RuntimeType = 0x000C,
        SolvaDorThreadingType = 0x000D,
        SolvaDorScheduleInterval = 0x000E,
        SolvaDorThreadingPriorityLevel = 0x000F,
        SolvaDorMaxApplicationImageAdditionalFilesSize = 0x0010,
        SolvaDorOnlineChangeSupported = 0x0011,
        SolvaDorProgModel = 0x0014,
        [EditorBrowsable(EditorBrowsableState.Never)]
        Identity = 0x4006,
        [EditorBrowsable(EditorBrowsableState.Never)]
        SolvaDorCombinedPlcState = 0x4002,
        RetainCRC = 0x4009,
        /// <summary>
        /// According to IMetadata, this attribute matches IMetadata.MetaCrc and the next one
        /// matches IMetadata.CodeCrc.
        /// </summary>
        SolvaDorMetaCRC = 0x400b,
        SolvaDorCodeCRC = 0x400C,
        SolvaDorImageTime = 0x400D,
        SolvaDorTickCount = 0x4014,
        SolvaDorMicroTickCount = 0x4015,
    }
}
