/*
 * Declares one axis's configuration as a function block interface. Its public inputs, each tagged
 * with an IEC 61131 type name, hold motor, gearing, scaling, limit, encoder, filter and
 * control-loop settings. Error, ErrorID and two limit flags are its outputs. __Init and __Process
 * contain no statements, so calling them reads or writes no field. Every output stays at its C#
 * default of false or 0 unless other code assigns it.
 */
using System.Iec61131Lib;
using Solvador;

namespace SELVOZA.Managed
{
 [ FUNCTION_BLOCK()]
 [NativeAttribute()]
public class MC_AXIS_REF
{
 
 	#region FB  variables
 
 
 		/// <summary>
 		/// USINT maps to byte, so an axis number can only range from 0 to 255.
 		/// </summary>
 		[VAR_INPUT("USINT")]public byte AXIF_NUM;
 		[VAR_INPUT("INT")]public  short  ControlMode;
 		[VAR_INPUT("DINT")]public int Moter_Max_V;
 		[VAR_INPUT("DINT")]public int Moter_PPC;
 		/// <summary>
 		/// The reduction is kept as a separate numerator and denominator in double precision, not
 		/// as one combined factor.
 		/// </summary>
 		[VAR_INPUT("LREAL")]public double Reductor_Num;
 		[VAR_INPUT("LREAL")]public double Reductor_Den;
 		[VAR_INPUT("LREAL")]public double Screw_Lead;
 		[VAR_INPUT("LREAL")]public double Disc_Circumference;
 		[VAR_INPUT("LREAL")]public double Closed_Loop_Scaling;
 		[VAR_INPUT("BOOL")]public bool Revolving_Axes;
 		[VAR_INPUT("LREAL")]public double Modulo;
 		[VAR_INPUT("BOOL")]public bool Soft_Limit;
 		[VAR_INPUT("LREAL")]public double Soft_Limit_Max_Position;
 		[VAR_INPUT("LREAL")]public double Soft_Limit_Min_Position;
 		[VAR_INPUT("WORD")]public  ushort  Sample_Time;
 		[VAR_INPUT("DINT")]public int Complete_Win;
 		[VAR_INPUT("DINT")]public int Middle_Value;
 		[VAR_INPUT("DINT")]public int DA_Gain;
 		[VAR_INPUT("DINT")]public int Offset_Max_V;
 		[VAR_INPUT("DINT")]public int Pid_KP;
 		[VAR_INPUT("DINT")]public int Pid_KI;
 		[VAR_INPUT("DINT")]public int Pid_KD;
 		[VAR_INPUT("DINT")]public int Pid_MaxError;
 		[VAR_INPUT("DINT")]public int Pid_Deadband;
 		[VAR_INPUT("DINT")]public int FeedForward_KP;
 		[VAR_INPUT("BOOL")]public bool Encoder_Source_Valid;
 		[VAR_INPUT("WORD")]public  int  Encoder_Source;
 		[VAR_INPUT("BOOL")]public bool Encoder_Inverse;
 		[VAR_INPUT("BOOL")]public bool DA_Inverse;
 		[VAR_INPUT("DINT")]public  ushort  Filter_Plan_T;
 		[VAR_INPUT("DINT")]public  ushort  Filter_Feedback_T;
 		[VAR_INPUT("DINT")]public  ushort  Filter_T_as_Master;
 		[VAR_INPUT("USINT")]public byte Abs_Encoder;
 		/// <summary>
 		/// Outputs are plain public fields, so a reader sees whatever value was last written, with
 		/// no change notice.
 		/// </summary>
 		[VAR_OUTPUT("BOOL")]public bool Error;
 		[VAR_OUTPUT("WORD")]public  ushort  ErrorID;
 		[VAR_OUTPUT("BOOL")]public bool Soft_Limit_Max;
 		[VAR_OUTPUT("BOOL")]public bool Soft_Limit_Min;
 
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
