/*
 * Declares a function block interface with Enable, Set_0 and an LREAL CyclePulse as inputs and
 * Valid, Busy, Error and ErrorID as outputs. Unlike most blocks here, it takes no axis number, and
 * both of its methods return at once.
 */
namespace SELVOZA.Managed
{


	using System.Iec61131Lib;
	using Solvador;
	[Solvador.NativeAttribute()]
	[System.Iec61131Lib.FUNCTION_BLOCK()]
	public class NS_MC_SetAbsEncoder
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
		
		[System.Iec61131Lib.VAR_INPUT("BOOL")]
		public bool Set_0;
		
		[System.Iec61131Lib.VAR_INPUT("LREAL")]
		public double CyclePulse;
		
		[System.Iec61131Lib.VAR_OUTPUT("BOOL")]
		public bool Valid;
		
		[System.Iec61131Lib.VAR_OUTPUT("BOOL")]
		public bool Busy;
		
		[System.Iec61131Lib.VAR_OUTPUT("BOOL")]
		public bool Error;
		
		[System.Iec61131Lib.VAR_OUTPUT("WORD")]
		public ushort ErrorID;
	}
}
