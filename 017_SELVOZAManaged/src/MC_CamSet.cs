/*
 * Declares a block interface that takes an Execute flag and a cam table index from 0 to 255 and
 * reports Done, Busy, Error and ErrorID; both methods have empty bodies.
 */
using System.Iec61131Lib;
using Solvador;

namespace SELVOZA.Managed
{
 [NativeAttribute()]
 [ FUNCTION_BLOCK()]
public class MC_CamSet
{
 
 	#region FB  variables
 
 
 		[VAR_INPUT("BOOL")]public bool Execute;
 		[VAR_INPUT("USINT")]public byte CamTable;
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
