/*
 * Declares a function block interface that takes an axis number and Enable and exposes Valid,
 * Busy, Error, ErrorID and an LREAL Position; its __Init and __Process methods return at once.
 */
namespace SELVOZA.Managed
{


	using System.Iec61131Lib;
	using Solvador;
	[Solvador.NativeAttribute()]
	[System.Iec61131Lib.FUNCTION_BLOCK()]
	public class MC_ReadActualPosition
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
		
		[System.Iec61131Lib.VAR_OUTPUT("LREAL")]
		public double Position;
	}
}
