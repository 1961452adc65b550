/*
 * Declares a jog block interface. Its inputs are two direction flags, velocity, acceleration,
 * deceleration, jerk and a Mode code. Its outputs are Done, Busy, CommandAborted, Error and
 * ErrorID. __Init and __Process are empty.
 */
using System.Iec61131Lib;
using Solvador;

namespace SELVOZA.Managed
{
 [NativeAttribute()]
 [ FUNCTION_BLOCK()]
public class NS_MC_Jog
{
 
 	#region FB  variables
 
 
 		[VAR_INPUT("USINT")]public byte Axis;
 		/// <summary>
 		/// JogForward and JogBackward are independent bools, so the interface itself lets both be
 		/// true at the same time.
 		/// </summary>
 		[VAR_INPUT("BOOL")]public bool JogForward;
 		[VAR_INPUT("BOOL")]public bool JogBackward;
 		[VAR_INPUT("LREAL")]public double Velocity;
 		[VAR_INPUT("LREAL")]public double Acceleration;
 		[VAR_INPUT("LREAL")]public double Deceleration;
 		[VAR_INPUT("LREAL")]public double Jerk;
 		[VAR_INPUT("INT")]public  short  Mode;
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
