/*
 * Declares a block that takes an axis index, Execute, Deceleration and Jerk and reports Done,
 * Busy, Active, CommandAborted, Error and ErrorID. Its fields match the superimposed halt block
 * exactly. Neither method has statements.
 */
using System.Iec61131Lib;
using Solvador;

namespace SELVOZA.Managed
{
 [ FUNCTION_BLOCK()]
 [NativeAttribute()]
public class MC_Stop
{
 
 	#region FB  variables
 
 
 		[VAR_INPUT("USINT")]public byte Axis;
 		[VAR_INPUT("BOOL")]public bool Execute;
 		[VAR_INPUT("LREAL")]public double Deceleration;
 		[VAR_INPUT("LREAL")]public double Jerk;
 		[VAR_OUTPUT("BOOL")]public bool Done;
 		[VAR_OUTPUT("BOOL")]public bool Busy;
 		[VAR_OUTPUT("BOOL")]public bool Active;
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
