/*
 * Declares a block that takes an axis index, Execute, Deceleration, Jerk and a buffer mode code.
 * It reports Done, Busy, Active, CommandAborted, Error and ErrorID. __Init and __Process hold no
 * statements.
 */
using System.Iec61131Lib;
using Solvador;

namespace SELVOZA.Managed
{
 [NativeAttribute()]
 [ FUNCTION_BLOCK()]
public class MC_Halt
{
 
 	#region FB  variables
 
 
 		[VAR_INPUT("USINT")]public byte Axis;
 		[VAR_INPUT("BOOL")]public bool Execute;
 		[VAR_INPUT("LREAL")]public double Deceleration;
 		[VAR_INPUT("LREAL")]public double Jerk;
 		/// <summary>
 		/// This block takes a BufferMode input, which the superimposed halt and stop blocks lack.
 		/// </summary>
 		[VAR_INPUT("INT")]public  short  BufferMode;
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
