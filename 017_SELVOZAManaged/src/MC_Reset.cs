/*
 * Declares a function block interface with an axis number and Execute as inputs and Done, Busy,
 * Error and ErrorID as outputs; __Init and __Process return without doing anything.
 */
namespace SELVOZA.Managed
{


	using System.Iec61131Lib;
	using Solvador;
	[Solvador.NativeAttribute()]
	[System.Iec61131Lib.FUNCTION_BLOCK()]
	public class MC_Reset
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
		
		[System.Iec61131Lib.VAR_OUTPUT("BOOL")]
		public bool Done;
		
		[System.Iec61131Lib.VAR_OUTPUT("BOOL")]
		public bool Busy;
		
		[System.Iec61131Lib.VAR_OUTPUT("BOOL")]
		public bool Error;
		
		[System.Iec61131Lib.VAR_OUTPUT("WORD")]
		public ushort ErrorID;
	}
}
