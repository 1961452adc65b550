/*
 * Declares a block interface that takes a Velocity with acceleration, deceleration and jerk, a
 * Direction code, Execute, ContinuousUpdate and BufferMode. It returns InVelocity plus the usual
 * status flags. Both methods are empty.
 */
using System.Iec61131Lib;
using Solvador;

namespace SELVOZA.Managed
{
 [NativeAttribute()]
 [ FUNCTION_BLOCK()]
public class MC_MoveVelocity
{
 
 	#region FB  variables
 
 
 		[VAR_INPUT("USINT")]public byte Axis;
 		[VAR_INPUT("BOOL")]public bool Execute;
 		[VAR_INPUT("BOOL")]public bool ContinuousUpdate;
 		[VAR_INPUT("LREAL")]public double Velocity;
 		[VAR_INPUT("LREAL")]public double Acceleration;
 		[VAR_INPUT("LREAL")]public double Deceleration;
 		[VAR_INPUT("LREAL")]public double Jerk;
 		/// <summary>
 		/// Direction is an INT code kept separate from the signed Velocity double.
 		/// </summary>
 		[VAR_INPUT("INT")]public  short  Direction;
 		[VAR_INPUT("INT")]public  short  BufferMode;
 		[VAR_OUTPUT("BOOL")]public bool InVelocity;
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
