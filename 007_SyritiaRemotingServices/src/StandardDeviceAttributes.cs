/*
 * Numbers the device attributes as 16-bit short identifiers in two blocks: 0 to 26, then 16384
 * (0x4000) to 16409. The listed order does not follow the numeric order, so each member is
 * identified by its explicit value, not by its position.
 */
namespace Syritia.Remoting.Services
{
	public enum StandardDeviceAttributes : short
	{
		/// <summary>
		/// ProductName is 1 and Manufacturer is 0 despite the listed order, and SolvaDorCpuType
		/// fills 2 further down.
		/// </summary>
		ProductName = 1,
		Manufacturer = 0,
		HardwareVersion = 3,
		FirmwareVersion = 4,
		SolvaDorCpuType = 2,
		SolvaDorMaxApplicationDataSize = 5,
		SolvaDorMaxApplicationRetainDataSize = 6,
		SolvaDorMaxApplicationProgramSize = 7,
		SolvaDorMaxApplicationImageSize = 8,
		SolvaDorMaxRuntimeHeapSize = 9,
		SolvaDorTimerResolution = 10,
		SolvaDorRuntimeVersion = 11,
		RuntimeType = 12,
		SolvaDorThreadingType = 13,
		SolvaDorScheduleInterval = 14,
		SolvaDorThreadingPriorityLevel = 15,
		SolvaDorMaxAdditionalApplImageFilesSize = 16,
		SolvaDorDownloadChangeSupported = 17,
		SolvaDorBuiltinLinkerSupported = 18,
		SolvaDorCorelibsSignature = 19,
		SolvaDorProgModel = 20,
		SolvaDorRedundancyType = 21,
		SolvaDorRedundancyRole = 22,
		SolvaDorRedundancyIP = 23,
		SolvaDorRedundancyIPFirst = 24,
		SolvaDorRedundancyIPSecond = 25,
		/// <summary>
		/// BigEndian, 26, is the highest value in the first block.
		/// </summary>
		BigEndian = 26,
		/// <summary>
		/// The second block starts here at 0x4000, bit 14, and its highest value, 16409, stays
		/// within the short maximum of 32767.
		/// </summary>
		SolvaDorFreeApplicationDataSize = 16384,
		SolvaDorFreeApplicationProgramSize = 16385,
		CombinedClrStates = 16386,
		SourceOnPlc = 16387,
		Running = 16388,
		SolvaDorFreeRetainDataSize = 16389,
		Identity = 16390,
		SolvaDorAppDomainName = 16391,
		ImageOnPlc = 16392,
		RetainCRC = 16393,
		VariablesHashValue = 16394,
		SolvaDorMetaCRC = 16395,
		SolvaDorCodeCRC = 16396,
		SolvaDorImageTime = 16397,
		SolvaDorBootProjName = 16398,
		SolvaDorStopOnStringException = 16399,
		SolvaDorAllowRealtimeViolationDuringOnlineChange = 16400,
		SolvaDorInFlashExecutionSupported = 16401,
		SolvaDorPhysicalCodeAddress = 16402,
		SolvaDorPhysicalDataAddress = 16403,
		SolvaDorTickCount = 16404,
		SolvaDorMicroTickCount = 16405,
		SolvaDorLogicAnalyzerState = 16406,
		SolvaDorRedundancySwitchCount = 16407,
		SolvaDorRedundancyLastSwitchover = 16408,
		SolvaDorRedundancySwitchoverReason = 16409
	}
}
