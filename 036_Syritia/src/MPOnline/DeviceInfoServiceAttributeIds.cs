/*
 * Names, as short values, the device info attribute identifiers that the PLC info screen and
 * MPOnlineAdapter read. Each is cast from the StandardDeviceAttributes enum, so it can be passed
 * directly to GetAttribute(short).
 */
using Syritia.Remoting.Services;

namespace Syritia.MPOnline
{
	/// <summary>
	/// The device attributes that the PLC info screen shows, by the identifiers of the device's
	/// info service (StandardDeviceAttributes). TEMPERATURE is an identifier that a device may
	/// offer beyond the standard ones.
	/// </summary>
	internal static class DeviceInfoServiceAttributeIds
	{
		/// <summary>
		/// As constants, these values are compiled into every caller, so a changed enum value takes
		/// effect there only after the callers are rebuilt.
		/// </summary>
		public const short VENDOR_ID = (short)StandardDeviceAttributes.Manufacturer;
		public const short VENDOR_IDENTIFIER = (short)StandardDeviceAttributes.Identity;
		public const short DEVICE_NAME = (short)StandardDeviceAttributes.ProductName;
		public const short FIRMWARE_VERSION = (short)StandardDeviceAttributes.FirmwareVersion;
		public const short PLC_TEXT = (short)StandardDeviceAttributes.SolvaDorCpuType;
		public const short BOOT_STATUS = (short)StandardDeviceAttributes.ImageOnPlc;
		public const short DOWNLOAD_STATUS = (short)StandardDeviceAttributes.SourceOnPlc;
		/// <summary>
		/// The AVAIL constants read the free sizes and the SIZE constants the maximum sizes. Memory
		/// pairs with application data, code space with application program, and flash space with
		/// retain data.
		/// </summary>
		public const short MEMORY_AVAIL = (short)StandardDeviceAttributes.SolvaDorFreeApplicationDataSize;
		public const short CODE_SPACE_AVAIL = (short)StandardDeviceAttributes.SolvaDorFreeApplicationProgramSize;
		public const short FLASH_SPACE_AVAIL = (short)StandardDeviceAttributes.SolvaDorFreeRetainDataSize;
		public const short MEMORY_SIZE = (short)StandardDeviceAttributes.SolvaDorMaxApplicationDataSize;
		public const short CODE_SPACE_SIZE = (short)StandardDeviceAttributes.SolvaDorMaxApplicationProgramSize;
		public const short FLASH_SPACE_SIZE = (short)StandardDeviceAttributes.SolvaDorMaxApplicationRetainDataSize;
		/// <summary>
		/// This is the only value not taken from the enum, so it does not follow changes there.
		/// </summary>
		public const short TEMPERATURE = 27;
		public const short SYSTEM_TICK = (short)StandardDeviceAttributes.SolvaDorTimerResolution;
		public const short TIME_STAMP = (short)StandardDeviceAttributes.SolvaDorImageTime;
		public const short BOOT_PROJECT_NAME = (short)StandardDeviceAttributes.SolvaDorBootProjName;
		public const short PLC_STATE = (short)StandardDeviceAttributes.CombinedClrStates;
		public const short LOGIC_ANALYZER_STATE = (short)StandardDeviceAttributes.SolvaDorLogicAnalyzerState;
	}
}
