/*
 * Declares a function block interface with Axis and Enable inputs and five outputs, one of which
 * is a UINT AxisErrorID alongside the WORD ErrorID. Both methods return at once.
 */
namespace SELVOZA.Managed
{


	using System.Iec61131Lib;
	using Solvador;
	[System.Iec61131Lib.FUNCTION_BLOCK()]
	[Solvador.NativeAttribute()]
	public class MC_ReadAxisError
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
		
		/// <summary>
		/// Both error codes are ushort in C#, ranging from 0 to 65535; only their IEC type names
		/// differ.
		/// </summary>
		[System.Iec61131Lib.VAR_OUTPUT("UINT")]
		public ushort AxisErrorID;
	}
}
