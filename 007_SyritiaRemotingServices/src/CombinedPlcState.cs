/*
 * Packs a PLC's state into one value: a numbered state sits in the low four bits and independent
 * flag bits sit above it.
 */
using System;

namespace Syritia.Remoting.Services
{
	[Flags]
	public enum CombinedPlcState
	{
		PlcOn = 0x00000000,
		PlcLoading = 0x00000001,
		PlcStarting = 0x00000002,
		PlcRunning = 0x00000003,
		PlcHaltRequested = 0x00000004,
		PlcHalt = 0x00000005,
		PlcStopping = 0x00000006,
		PlcStop = 0x00000007,
		PlcResetting = 0x00000008,
		/// <summary>
		/// This is a mask, not a state: value &amp; PlcState gives one of the numbered states
		/// above, e.g. 0x0203 &amp; 0x0F gives 3, PlcRunning.
		/// </summary>
		PlcState = 0x0000000F,
		MasterSet = 0x00000100,
		IAmMaster = 0x00000200,
		HotStartPossible = 0x00000400,
		ErrorsOnClr = 0x00000800,
		SourceOnClr = 0x00001000,
		CallstackAvailable = 0x00002000,
		BreakpointSet = 0x00004000,
		CallstackChanged = 0x00008000,
		ForceListChanged = 0x01000000,
		ForceListAvailable = 0x02000000
	}
}
