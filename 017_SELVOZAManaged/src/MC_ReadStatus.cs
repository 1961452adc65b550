/*
 * Declares a function block interface with Axis and Enable inputs, the Valid, Busy, Error and
 * ErrorID outputs, and eight BOOL state outputs from ErrorStop to SyncMotion. __Init and __Process
 * return immediately. Every state flag therefore stays false from construction unless it is set
 * from outside the class.
 */
namespace SELVOZA.Managed
{


	using System.Iec61131Lib;
	using Solvador;
	[System.Iec61131Lib.FUNCTION_BLOCK()]
	[Solvador.NativeAttribute()]
	public class MC_ReadStatus
	{
		
		public void __Init()
		{
			return ;
		}
		
		public void __Process()
		{
			return ;
		}
		
		
		[System.Iec61131Lib.VAR_INPUT("USINT")]
		public byte Axis;
		
		[System.Iec61131Lib.VAR_INPUT("BOOL")]
		public bool Enable;
		
		[System.Iec61131Lib.VAR_OUTPUT("BOOL")]
		public bool Valid;
		
		[System.Iec61131Lib.VAR_OUTPUT("BOOL")]
		public bool Busy;
		
		[System.Iec61131Lib.VAR_OUTPUT("BOOL")]
		public bool Error;
		
		[System.Iec61131Lib.VAR_OUTPUT("WORD")]
		public ushort ErrorID;
		
		[System.Iec61131Lib.VAR_OUTPUT("BOOL")]
		public bool ErrorStop;
		
		[System.Iec61131Lib.VAR_OUTPUT("BOOL")]
		public bool Disabled;
		
		[System.Iec61131Lib.VAR_OUTPUT("BOOL")]
		public bool Stopping;
		
		[System.Iec61131Lib.VAR_OUTPUT("BOOL")]
		public bool Homing;
		
		[System.Iec61131Lib.VAR_OUTPUT("BOOL")]
		public bool Standstill;
		
		[System.Iec61131Lib.VAR_OUTPUT("BOOL")]
		public bool DiscreteMotion;
		
		[System.Iec61131Lib.VAR_OUTPUT("BOOL")]
		public bool ContinuousMotion;
		
		[System.Iec61131Lib.VAR_OUTPUT("BOOL")]
		public bool SyncMotion;
	}
}
