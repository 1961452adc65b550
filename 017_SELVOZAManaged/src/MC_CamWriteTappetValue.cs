/*
 * Mirrors the tappet read block: the master position and both mode codes are inputs here, next to
 * a cam table and a tappet number, and only Done, Busy, Error and ErrorID come back. Neither
 * method has statements.
 */
using System.Iec61131Lib;
using Solvador;

namespace SELVOZA.Managed
{
 [ FUNCTION_BLOCK()]
 [NativeAttribute()]
public class MC_CamWriteTappetValue
{
 
 	#region FB  variables
 
 
 		[VAR_INPUT("BOOL")]public bool Execute;
 		[VAR_INPUT("USINT")]public byte CamTable;
 		/// <summary>
 		/// TappetNum is UINT, stored as ushort, so it ranges from 0 to 65535.
 		/// </summary>
 		[VAR_INPUT("UINT")]public  ushort  TappetNum;
 		[VAR_INPUT("LREAL")]public double MasterPos;
 		[VAR_INPUT("INT")]public short PositiveMode;
 		[VAR_INPUT("INT")]public short NegativeMode;
 		[VAR_OUTPUT("BOOL")]public bool Done;
 		[VAR_OUTPUT("BOOL")]public bool Busy;
 		[VAR_OUTPUT("BOOL")]public bool Error;
 		[VAR_OUTPUT("WORD")]public  ushort  ErrorID;
 
 	#endregion

	#region FB  methods

 	public void __Init()
 	{
 	}
 
 	public void __Process()
 	{
 	}
	#endregion

}

}
