/*
 * Declares a function block interface with an axis number, Execute, ContinuousUpdate, an LREAL
 * Position, acceleration, deceleration and jerk values and an INT BufferMode, plus six status
 * outputs. Unlike MC_MoveAbsolute, it has no Velocity or Direction input. Both __Init and
 * __Process return at once.
 */
namespace SELVOZA.Managed
{


	using System.Iec61131Lib;
	using Solvador;
	[System.Iec61131Lib.FUNCTION_BLOCK()]
	[Solvador.NativeAttribute()]
	public class NS_MC_StopByPos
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
		public bool Execute;
		
		[System.Iec61131Lib.VAR_INPUT("BOOL")]
		public bool ContinuousUpdate;
		
		[System.Iec61131Lib.VAR_INPUT("LREAL")]
		public double Position;
		
		[System.Iec61131Lib.VAR_INPUT("LREAL")]
		public double Acceleration;
		
		[System.Iec61131Lib.VAR_INPUT("LREAL")]
		public double Deceleration;
		
		[System.Iec61131Lib.VAR_INPUT("LREAL")]
		public double Jerk;
		
		[System.Iec61131Lib.VAR_INPUT("INT")]
		public short BufferMode;
		
		[System.Iec61131Lib.VAR_OUTPUT("BOOL")]
		public bool Done;
		
		[System.Iec61131Lib.VAR_OUTPUT("BOOL")]
		public bool Busy;
		
		[System.Iec61131Lib.VAR_OUTPUT("BOOL")]
		public bool Active;
		
		[System.Iec61131Lib.VAR_OUTPUT("BOOL")]
		public bool CommandAborted;
		
		[System.Iec61131Lib.VAR_OUTPUT("BOOL")]
		public bool Error;
		
		[System.Iec61131Lib.VAR_OUTPUT("WORD")]
		public ushort ErrorID;
	}
}
