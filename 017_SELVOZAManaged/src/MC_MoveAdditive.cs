/*
 * Declares a block interface that takes a Distance with its velocity, acceleration, deceleration
 * and jerk as doubles, plus Execute, ContinuousUpdate and a buffer mode code. It reports Done,
 * Busy, Active, CommandAborted, Error and ErrorID. Both method bodies are empty.
 */
using System.Iec61131Lib;
using Solvador;

namespace SELVOZA.Managed
{
 [NativeAttribute()]
 [ FUNCTION_BLOCK()]
public class MC_MoveAdditive
{
 
 	#region FB  variables
 
 
 		[VAR_INPUT("USINT")]public byte Axis;
 		[VAR_INPUT("BOOL")]public bool Execute;
 		[VAR_INPUT("BOOL")]public bool ContinuousUpdate;
 		[VAR_INPUT("LREAL")]public double Distance;
 		[VAR_INPUT("LREAL")]public double Velocity;
 		[VAR_INPUT("LREAL")]public double Acceleration;
 		[VAR_INPUT("LREAL")]public double Deceleration;
 		[VAR_INPUT("LREAL")]public double Jerk;
 		/// <summary>
 		/// BufferMode is an INT code held in a short, from -32768 to 32767; no values are named
 		/// here.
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
