/*
 * Declares a block that takes an axis index and Enable and returns Valid, Busy, Error, ErrorID and
 * a Velocity; both methods are empty.
 */
using System.Iec61131Lib;
using Solvador;

namespace SELVOZA.Managed
{
 [ FUNCTION_BLOCK()]
 [NativeAttribute()]
public class MC_ReadActualVelocity
{
 
 	#region FB  variables
 
 
 		[VAR_INPUT("USINT")]public byte Axis;
 		[VAR_INPUT("BOOL")]public bool Enable;
 		[VAR_OUTPUT("BOOL")]public bool Valid;
 		[VAR_OUTPUT("BOOL")]public bool Busy;
 		[VAR_OUTPUT("BOOL")]public bool Error;
 		[VAR_OUTPUT("WORD")]public  ushort  ErrorID;
 		/// <summary>
 		/// Velocity here is REAL, a single-precision float, while the other blocks take velocities
 		/// as LREAL doubles.
 		/// </summary>
 		[VAR_OUTPUT("REAL")]public float Velocity;
 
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
