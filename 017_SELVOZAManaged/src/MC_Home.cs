/*
 * Declares a function block interface with an axis number, Execute, an LREAL Position, two LREAL
 * velocities and four INT inputs, and it reports six status outputs. Its __Init and __Process
 * methods return without doing anything.
 */
namespace SELVOZA.Managed
{


	using System.Iec61131Lib;
	using Solvador;
	[Solvador.NativeAttribute()]
	[System.Iec61131Lib.FUNCTION_BLOCK()]
	public class MC_Home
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
		
		[System.Iec61131Lib.VAR_INPUT("LREAL")]
		public double Position;
		
		[System.Iec61131Lib.VAR_INPUT("LREAL")]
		public double First_Velocity;
		
		[System.Iec61131Lib.VAR_INPUT("LREAL")]
		public double Second_Velocity;
		
		/// <summary>
		/// The *_DI inputs are INT (short), not BOOL, so each carries a number from -32768 to 32767
		/// rather than an on/off state.
		/// </summary>
		[System.Iec61131Lib.VAR_INPUT("INT")]
		public short Home_DI;
		
		[System.Iec61131Lib.VAR_INPUT("INT")]
		public short Min_Limit_DI;
		
		[System.Iec61131Lib.VAR_INPUT("INT")]
		public short Max_Limit_DI;
		
		[System.Iec61131Lib.VAR_INPUT("INT")]
		public short Mode;
		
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
