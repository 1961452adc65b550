/*
 * Declares a block interface that ties one slave axis to two master axes. Each master has its own
 * gear ratio, given as a numerator and a denominator, and its own value source code. A combine
 * mode, acceleration, deceleration, jerk and a buffer mode are shared inputs. Sync and command
 * status flags come back. Both methods are empty, so nothing here computes a combined position.
 */
using System.Iec61131Lib;
using Solvador;

namespace SELVOZA.Managed
{
 [NativeAttribute()]
 [ FUNCTION_BLOCK()]
public class MC_CombineAxes
{
 
 	#region FB  variables
 
 
 		[VAR_INPUT("USINT")]public byte Master1;
 		[VAR_INPUT("USINT")]public byte Master2;
 		[VAR_INPUT("USINT")]public byte Slave;
 		[VAR_INPUT("BOOL")]public bool Execute;
 		[VAR_INPUT("BOOL")]public bool ContinuousUpdate;
 		[VAR_INPUT("INT")]public  short  CombineMode;
 		/// <summary>
 		/// The M1 fields go with Master1 and the M2 fields with Master2, and each ratio is held as
 		/// two separate doubles.
 		/// </summary>
 		[VAR_INPUT("LREAL")]public double GearRatioNumeratorM1;
 		[VAR_INPUT("LREAL")]public double GearRatioDenominatorM1;
 		[VAR_INPUT("LREAL")]public double GearRatioNumeratorM2;
 		[VAR_INPUT("LREAL")]public double GearRatioDenominatorM2;
 		[VAR_INPUT("INT")]public short MasterValueSourceM1;
 		[VAR_INPUT("INT")]public short MasterValueSourceM2;
 		[VAR_INPUT("LREAL")]public double Acc;
 		[VAR_INPUT("LREAL")]public double Dec;
 		[VAR_INPUT("LREAL")]public double Jerk;
 		[VAR_INPUT("INT")]public short BufferMode;
 		[VAR_OUTPUT("BOOL")]public bool InSync;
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
