/*
 * Declares a function block interface with the same inputs as MC_MoveRelative minus BufferMode.
 * After the six status outputs it adds one LREAL output, CoveredDistance. __Init and __Process
 * return without doing any work.
 */
namespace SELVOZA.Managed
{


	using System.Iec61131Lib;
	using Solvador;
	[Solvador.NativeAttribute()]
	[System.Iec61131Lib.FUNCTION_BLOCK()]
	public class MC_MoveSuperimposed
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
		public double Distance;
		
		[System.Iec61131Lib.VAR_INPUT("LREAL")]
		public double Velocity;
		
		[System.Iec61131Lib.VAR_INPUT("LREAL")]
		public double Acceleration;
		
		[System.Iec61131Lib.VAR_INPUT("LREAL")]
		public double Deceleration;
		
		[System.Iec61131Lib.VAR_INPUT("LREAL")]
		public double Jerk;
		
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
		
		/// <summary>
		/// CoveredDistance starts at 0.0 when an instance is created, and nothing in this class
		/// changes it.
		/// </summary>
		[System.Iec61131Lib.VAR_OUTPUT("LREAL")]
		public double CoveredDistance;
	}
}
