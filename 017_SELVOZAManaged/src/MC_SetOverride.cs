/*
 * Declares a function block interface with Axis, Enable and three LREAL factors for velocity,
 * acceleration and jerk, and it reports Enabled, Busy, Error and ErrorID. Both methods return at
 * once.
 */
namespace SELVOZA.Managed
{


	using System.Iec61131Lib;
	using Solvador;
	[Solvador.NativeAttribute()]
	[System.Iec61131Lib.FUNCTION_BLOCK()]
	public class MC_SetOverride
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
		
		/// <summary>
		/// The three factors are independent doubles, so zero and negative values can be
		/// represented.
		/// </summary>
		[System.Iec61131Lib.VAR_INPUT("LREAL")]
		public double VelFactor;
		
		[System.Iec61131Lib.VAR_INPUT("LREAL")]
		public double AccFactor;
		
		[System.Iec61131Lib.VAR_INPUT("LREAL")]
		public double JerkFactor;
		
		[System.Iec61131Lib.VAR_OUTPUT("BOOL")]
		public bool Enabled;
		
		[System.Iec61131Lib.VAR_OUTPUT("BOOL")]
		public bool Busy;
		
		[System.Iec61131Lib.VAR_OUTPUT("BOOL")]
		public bool Error;
		
		[System.Iec61131Lib.VAR_OUTPUT("WORD")]
		public ushort ErrorID;
	}
}
