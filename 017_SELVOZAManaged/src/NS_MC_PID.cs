/*
 * Declares a function block interface that takes no axis number. Its inputs are Enable, LREAL
 * Input and Feedback, three gains Kp, Ki and Kd, Deadband, MaxError and CycleTime, and its outputs
 * are Error, ErrorID and an LREAL Output. __Init and __Process return without computing anything,
 * so Output stays 0.0 from construction unless it is set from outside the class.
 */
namespace SELVOZA.Managed
{


	using System.Iec61131Lib;
	using Solvador;
	[System.Iec61131Lib.FUNCTION_BLOCK()]
	[Solvador.NativeAttribute()]
	public class NS_MC_PID
	{
		
		public void __Init()
		{
			return ;
		}
		
		public void __Process()
		{
			return ;
		}
		
		
		[System.Iec61131Lib.VAR_INPUT("BOOL")]
		public bool Enable;
		
		[System.Iec61131Lib.VAR_INPUT("LREAL")]
		public double Input;
		
		[System.Iec61131Lib.VAR_INPUT("LREAL")]
		public double Feedback;
		
		[System.Iec61131Lib.VAR_INPUT("LREAL")]
		public double Kp;
		
		[System.Iec61131Lib.VAR_INPUT("LREAL")]
		public double Ki;
		
		[System.Iec61131Lib.VAR_INPUT("LREAL")]
		public double Kd;
		
		[System.Iec61131Lib.VAR_INPUT("LREAL")]
		public double Deadband;
		
		[System.Iec61131Lib.VAR_INPUT("LREAL")]
		public double MaxError;
		
		[System.Iec61131Lib.VAR_INPUT("LREAL")]
		public double CycleTime;
		
		[System.Iec61131Lib.VAR_OUTPUT("BOOL")]
		public bool Error;
		
		[System.Iec61131Lib.VAR_OUTPUT("WORD")]
		public ushort ErrorID;
		
		[System.Iec61131Lib.VAR_OUTPUT("LREAL")]
		public double Output;
	}
}
