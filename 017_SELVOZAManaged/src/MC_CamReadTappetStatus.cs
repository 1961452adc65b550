/*
 * Declares a function block interface with an Enable flag, a USINT CamTable selector and eight
 * numbered UINT inputs. The outputs are Valid, Busy, Error and ErrorID plus eight numbered BOOL
 * status flags. Both __Init and __Process return without touching any field, so every output keeps
 * its C# default of false or zero from construction unless it is set from outside the class.
 */
namespace SELVOZA.Managed
{


	using System.Iec61131Lib;
	using Solvador;
	[System.Iec61131Lib.FUNCTION_BLOCK()]
	[Solvador.NativeAttribute()]
	public class MC_CamReadTappetStatus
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
		
		[System.Iec61131Lib.VAR_INPUT("USINT")]
		public byte CamTable;
		
		/// <summary>
		/// UINT maps to ushort, so each TappetNum input ranges from 0 to 65535. The eight inputs
		/// and Status1 to Status8 are separate fields, not arrays.
		/// </summary>
		[System.Iec61131Lib.VAR_INPUT("UINT")]
		public ushort TappetNum1;
		
		[System.Iec61131Lib.VAR_INPUT("UINT")]
		public ushort TappetNum2;
		
		[System.Iec61131Lib.VAR_INPUT("UINT")]
		public ushort TappetNum3;
		
		[System.Iec61131Lib.VAR_INPUT("UINT")]
		public ushort TappetNum4;
		
		[System.Iec61131Lib.VAR_INPUT("UINT")]
		public ushort TappetNum5;
		
		[System.Iec61131Lib.VAR_INPUT("UINT")]
		public ushort TappetNum6;
		
		[System.Iec61131Lib.VAR_INPUT("UINT")]
		public ushort TappetNum7;
		
		[System.Iec61131Lib.VAR_INPUT("UINT")]
		public ushort TappetNum8;
		
		[System.Iec61131Lib.VAR_OUTPUT("BOOL")]
		public bool Valid;
		
		[System.Iec61131Lib.VAR_OUTPUT("BOOL")]
		public bool Busy;
		
		[System.Iec61131Lib.VAR_OUTPUT("BOOL")]
		public bool Error;
		
		[System.Iec61131Lib.VAR_OUTPUT("WORD")]
		public ushort ErrorID;
		
		[System.Iec61131Lib.VAR_OUTPUT("BOOL")]
		public bool Status1;
		
		[System.Iec61131Lib.VAR_OUTPUT("BOOL")]
		public bool Status2;
		
		[System.Iec61131Lib.VAR_OUTPUT("BOOL")]
		public bool Status3;
		
		[System.Iec61131Lib.VAR_OUTPUT("BOOL")]
		public bool Status4;
		
		[System.Iec61131Lib.VAR_OUTPUT("BOOL")]
		public bool Status5;
		
		[System.Iec61131Lib.VAR_OUTPUT("BOOL")]
		public bool Status6;
		
		[System.Iec61131Lib.VAR_OUTPUT("BOOL")]
		public bool Status7;
		
		[System.Iec61131Lib.VAR_OUTPUT("BOOL")]
		public bool Status8;
	}
}
