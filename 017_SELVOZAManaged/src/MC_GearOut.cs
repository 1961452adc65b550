/*
 * Declares a block interface with the same fields as the cam-out block: a slave index and Execute
 * in, and Done, Busy, CommandAborted, Error and ErrorID out. Its methods do nothing.
 */
using System.Iec61131Lib;
using Solvador;

namespace SELVOZA.Managed
{
 [NativeAttribute()]
 [ FUNCTION_BLOCK()]
public class MC_GearOut
{
 
 	#region FB  variables
 
 
 		[VAR_INPUT("USINT")]public byte Slave;
 		[VAR_INPUT("BOOL")]public bool Execute;
 		[VAR_OUTPUT("BOOL")]public bool Done;
 		[VAR_OUTPUT("BOOL")]public bool Busy;
 		[VAR_OUTPUT("BOOL")]public bool CommandAborted;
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
