using System;
using System.Iec61131Lib;
using System.Runtime.InteropServices;

namespace Solvador.Pcos
{
	/// <summary>
	/// The system memory areas M1 and M2. On the device the runtime maps them; here they are blocks
	/// of unmanaged memory that never move, so the pointers that an application takes into them
	/// (its __DataAreas) stay valid. Both start zeroed.
	/// </summary>
	internal static unsafe class SystemMemory
	{
		internal static readonly byte* M1 = Alloc(10000);
		internal static readonly byte* M2 = Alloc(4);

		private static byte* Alloc(int size)
		{
			byte* p = (byte*)Marshal.AllocHGlobal(size);
			Helper.Memset(p, 0, (uint)size);
			return p;
		}
	}

	/// <summary>
	/// %M 0..15: PLC tick counter, number of tasks and the mode flags, as the application's
	/// PLC_SYS_TICK_CNT, PLC_TASK_DEFINED and PLCMODE_STOP/RUN/HALT read them.
	/// </summary>
	[StructLayout(LayoutKind.Explicit, Size = 16)]
	public struct SysMem1
	{
		[FieldOffset(0)] public int plcTick;
		[FieldOffset(4)] public short usedTasks;
		[FieldOffset(6)] public byte modeSTOP;
		[FieldOffset(7)] public byte modeRUN;
		[FieldOffset(8)] public byte modeHALT;
	}

	/// <summary>
	/// %M 2000..2063. The first 24 bytes are the application's status words (PLC_TICKS_PER_SEC ...
	/// PLCDEBUG_POWERFLOW); behind them the scheduler's settings, all times in microseconds.
	/// </summary>
	[StructLayout(LayoutKind.Explicit, Size = 64)]
	public struct SysMem2
	{
		[FieldOffset(24)] public uint MinFrTm;
		[FieldOffset(28)] public uint MinLdTm;
		[FieldOffset(32)] public uint MaxLdTm;
		[FieldOffset(36)] public uint LdCalcTm;
		[FieldOffset(40)] public ushort ScheduleInterval;
		[FieldOffset(42)] public byte EsmSupport;
		[FieldOffset(43)] public byte WatchdogDisabled;
	}

	/// <summary>
	/// %M 4000..4015: the clock pulses and the project information flags.
	/// </summary>
	[StructLayout(LayoutKind.Explicit, Size = 16)]
	public struct SysMem5
	{
		[FieldOffset(0)] public byte ClockPulse1s;
		[FieldOffset(1)] public byte ClockPulse2s;
		[FieldOffset(2)] public byte ClockPulse5s;
		[FieldOffset(3)] public byte ClockPulse10s;
		[FieldOffset(4)] public byte IsProjectCompareDataAvailable;
	}

	/// <summary>
	/// %M 4016..4031: the project signature.
	/// </summary>
	[StructLayout(LayoutKind.Explicit, Size = 16)]
	public struct SysMem6
	{
		[FieldOffset(0)] public ulong ProjectSign;
	}

	/// <summary>
	/// M2 0..3: settings.
	/// </summary>
	[StructLayout(LayoutKind.Explicit, Size = 4)]
	public struct SysMemM2
	{
		[FieldOffset(0)] public byte DisableClockPulse;
	}

	[AT_M1(0, 16)]
	public static unsafe class M1_1
	{
		public static ref SysMem1 m1_1 { get { return ref *(SysMem1*)GetMemPtr(); } }

		public static void* GetMemPtr()
		{
			return SystemMemory.M1;
		}
	}

	[AT_M1(2000, 64)]
	public static unsafe class M1_2
	{
		public static void* GetMemPtr()
		{
			return SystemMemory.M1 + 2000;
		}
	}

	[AT_M1(3000, 128)]
	public static unsafe class M1_3
	{
		public static void* GetMemPtr()
		{
			return SystemMemory.M1 + 3000;
		}
	}

	[AT_M1(4000, 16)]
	public static unsafe class M1_5
	{
		public static ref SysMem5 m1_5 { get { return ref *(SysMem5*)GetMemPtr(); } }

		public static void* GetMemPtr()
		{
			return SystemMemory.M1 + 4000;
		}
	}

	[AT_M1(4016, 16)]
	public static unsafe class M1_6
	{
		public static ref SysMem6 m1_6 { get { return ref *(SysMem6*)GetMemPtr(); } }

		public static void* GetMemPtr()
		{
			return SystemMemory.M1 + 4016;
		}
	}

	public static unsafe class M2_1
	{
		public static ref SysMemM2 m2_1 { get { return ref *(SysMemM2*)GetMemPtr(); } }

		public static void* GetMemPtr()
		{
			return SystemMemory.M2;
		}
	}
}
