/*
 * Declares a function block interface that takes an axis number, Execute, an LREAL Position, a
 * Relative flag and an INT ReferenceType, and it reports Done, Busy, Error and ErrorID. __Init and
 * __Process return immediately.
 */
namespace SELVOZA.Managed
{


	using System.Iec61131Lib;
	using Solvador;
	[Solvador.NativeAttribute()]
	[System.Iec61131Lib.FUNCTION_BLOCK()]
	public class MC_SetPosition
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
		
		[System.Iec61131Lib.VAR_INPUT("BOOL")]
		public bool Relative;
		
		/// <summary>
		/// ReferenceType is a signed INT (short), from -32768 to 32767.
		/// </summary>
		[System.Iec61131Lib.VAR_INPUT("INT")]
		public short ReferenceType;
		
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
