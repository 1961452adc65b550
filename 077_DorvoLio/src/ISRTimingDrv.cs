/*
 * Declares six classes marked Native, each with an AT_M3 attribute giving a start value and a
 * size, and a static GetMemPtr whose body returns null. The first five start values, 65536 and
 * 0XFFFF plus 25, 49, 73 and 97, step by 24, which equals their size of 24, so those blocks sit
 * back to back.
 */
using Solvador;
using System.Iec61131Lib;

namespace DorvoLio
{
	[System.Iec61131Lib.AT_M3(65536, 24)]
	[Native]
	public class ISRTimingDrv
	{
		/// <summary>
		/// The private constructor stops instances from being created, so callers can only use the
		/// static GetMemPtr.
		/// </summary>
		private ISRTimingDrv() {}
		public static unsafe void* GetMemPtr()
		{
			return null;
		}
	}
	[System.Iec61131Lib.AT_M3(0XFFFF + 25, 24)]
	[Native]
	public class ISREvtTimingDrv
	{
		private ISREvtTimingDrv() { }
		public static unsafe void* GetMemPtr()
		{
			return null;
		}
    }
	[System.Iec61131Lib.AT_M3(0XFFFF + 49, 24)]
	[Native]
	public class HighSpeedEvtTimingDrv
	{
		private HighSpeedEvtTimingDrv() { }
		public static unsafe void* GetMemPtr()
		{
			return null;
		}
	}
	[System.Iec61131Lib.AT_M3(0XFFFF + 73, 24)]
	[Native]
	public class LowSpeedEvtTimingDrv
	{
		private LowSpeedEvtTimingDrv() { }
		public static unsafe void* GetMemPtr()
		{
			return null;
		}
	}
	[System.Iec61131Lib.AT_M3(0XFFFF + 97, 24)]
	[Native]
	public class AlarmTimingDrv
	{
		private AlarmTimingDrv() { }
		public static unsafe void* GetMemPtr()
		{
			return null;
		}
	}
	/// <summary>
	/// This block starts at 0XFFFF + 1025 = 66560 with size 0XFFF + 365 = 4460, well past 65656,
	/// where the five 24-wide blocks end.
	/// </summary>
	[System.Iec61131Lib.AT_M3(0XFFFF + 1025, 0XFFF + 365)]
	[Native]
	public class NetworkParamsDrv
	{
		private NetworkParamsDrv() { }
		public static unsafe void* GetMemPtr()
		{
			return null;
		}
	}

}
