/*
 * Declares a function block interface of ten inputs, most of them LREAL motion values, and six
 * outputs. __Init and __Process both return immediately. Done, Busy, Active, CommandAborted, Error
 * and ErrorID therefore keep their default of false or zero unless they are written from outside
 * the class.
 */
namespace SELVOZA.Managed
{


	using System.Iec61131Lib;
	using Solvador;
	[System.Iec61131Lib.FUNCTION_BLOCK()]
	[Solvador.NativeAttribute()]
	public class MC_MoveAbsolute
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
		public double Velocity;
		
		[System.Iec61131Lib.VAR_INPUT("LREAL")]
		public double Acceleration;
		
		[System.Iec61131Lib.VAR_INPUT("LREAL")]
		public double Deceleration;
		
		[System.Iec61131Lib.VAR_INPUT("LREAL")]
		public double Jerk;
		
		/// <summary>
		/// Direction and BufferMode are signed INT (short) values, from -32768 to 32767.
		/// </summary>
		[System.Iec61131Lib.VAR_INPUT("INT")]
		public short Direction;
		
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
