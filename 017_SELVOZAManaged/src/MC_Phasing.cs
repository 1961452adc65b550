/*
 * Declares a block between a master and a slave axis that takes a PhaseShift with velocity,
 * acceleration, deceleration, jerk and a buffer mode. It reports Done, Busy, Active,
 * CommandAborted, Error and ErrorID. __Init and __Process hold no statements, so no shift is
 * computed in this class.
 */
using System.Iec61131Lib;
using Solvador;

namespace SELVOZA.Managed
{
 [NativeAttribute()]
 [ FUNCTION_BLOCK()]
public class MC_Phasing
{
 
 	#region FB  variables
 
 
 		/// <summary>
 		/// Master and Slave are each USINT indices from 0 to 255.
 		/// </summary>
 		[VAR_INPUT("USINT")]public byte Master;
 		[VAR_INPUT("USINT")]public byte Slave;
 		[VAR_INPUT("BOOL")]public bool Execute;
 		[VAR_INPUT("LREAL")]public double PhaseShift;
 		[VAR_INPUT("LREAL")]public double Velocity;
 		[VAR_INPUT("LREAL")]public double Acceleration;
 		[VAR_INPUT("LREAL")]public double Deceleration;
 		[VAR_INPUT("LREAL")]public double Jerk;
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
