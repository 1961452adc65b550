/*
 * Declares a function block interface with Master and Slave axis numbers, two BOOL triggers
 * (Execute and Execute_Precalculate), and a set of LREAL ratio, cam distance and scaling inputs.
 * Three INT selectors and the Mark_DI trio follow. The outputs are InSync, Busy, Active,
 * CommandAborted, Error, ErrorID and two LREAL values, Pos_Min and Pos_Max. __Init and __Process
 * return immediately, so Pos_Min and Pos_Max stay 0.0 after construction unless they are set from
 * outside the class.
 */
namespace SELVOZA.Managed
{


	using System.Iec61131Lib;
	using Solvador;
	[System.Iec61131Lib.FUNCTION_BLOCK()]
	[Solvador.NativeAttribute()]
	public class NS_MC_SpecialCombineAxes
	{
		
		public void __Init()
		{
			return ;
		}
		
		public void __Process()
		{
			return ;
		}
		
		
		[System.Iec61131Lib.VAR_INPUT("USINT")]
		public byte Master;
		
		[System.Iec61131Lib.VAR_INPUT("USINT")]
		public byte Slave;
		
		[System.Iec61131Lib.VAR_INPUT("BOOL")]
		public bool Execute;
		
		[System.Iec61131Lib.VAR_INPUT("BOOL")]
		public bool Execute_Precalculate;
		
		[System.Iec61131Lib.VAR_INPUT("LREAL")]
		public double Precalculate_Pulse_Cycle;
		
		/// <summary>
		/// The three numerator and denominator pairs, M1, M2 and Gear_, are held as six separate
		/// doubles, and nothing here combines them into a ratio.
		/// </summary>
		[System.Iec61131Lib.VAR_INPUT("LREAL")]
		public double RatioNumeratorM1;
		
		[System.Iec61131Lib.VAR_INPUT("LREAL")]
		public double RatioDenominatorM1;
		
		[System.Iec61131Lib.VAR_INPUT("LREAL")]
		public double RatioNumeratorM2;
		
		[System.Iec61131Lib.VAR_INPUT("LREAL")]
		public double RatioDenominatorM2;
		
		[System.Iec61131Lib.VAR_INPUT("LREAL")]
		public double Gear_RatioNumerator;
		
		[System.Iec61131Lib.VAR_INPUT("LREAL")]
		public double Gear_RatioDenominator;
		
		/// <summary>
		/// The Cam_ prefix groups five LREAL inputs, running from Cam_DistanceOffset_Master to
		/// Cam_Pulse_Per_Unit_M.
		/// </summary>
		[System.Iec61131Lib.VAR_INPUT("LREAL")]
		public double Cam_DistanceOffset_Master;
		
		[System.Iec61131Lib.VAR_INPUT("LREAL")]
		public double Cam_DistanceAdd;
		
		[System.Iec61131Lib.VAR_INPUT("LREAL")]
		public double Cam_DistanceSync;
		
		[System.Iec61131Lib.VAR_INPUT("LREAL")]
		public double Cam_DistanceDec;
		
		[System.Iec61131Lib.VAR_INPUT("LREAL")]
		public double Cam_Pulse_Per_Unit_M;
		
		[System.Iec61131Lib.VAR_INPUT("LREAL")]
		public double Periodic_Master_Units;
		
		[System.Iec61131Lib.VAR_INPUT("INT")]
		public short MasterValueSource;
		
		[System.Iec61131Lib.VAR_INPUT("INT")]
		public short BufferMode;
		
		[System.Iec61131Lib.VAR_INPUT("INT")]
		public short Mode;
		
		[System.Iec61131Lib.VAR_INPUT("BOOL")]
		public bool Mark_DI_Valid;
		
		/// <summary>
		/// Mark_DI_Num is a signed INT (short), while the Mark_DI fields on either side of it are
		/// BOOL.
		/// </summary>
		[System.Iec61131Lib.VAR_INPUT("INT")]
		public short Mark_DI_Num;
		
		[System.Iec61131Lib.VAR_INPUT("BOOL")]
		public bool Mark_DI_Edge;
		
		[System.Iec61131Lib.VAR_OUTPUT("BOOL")]
		public bool InSync;
		
		[System.Iec61131Lib.VAR_OUTPUT("BOOL")]
		public bool Busy;
		
		[System.Iec61131Lib.VAR_OUTPUT("BOOL")]
		public bool Active;
		
		[System.Iec61131Lib.VAR_OUTPUT("BOOL")]
		public bool CommandAborted;
		
		[System.Iec61131Lib.VAR_OUTPUT("BOOL")]
		public bool Error;
		
		[System.Iec61131Lib.VAR_OUTPUT("WORD")]
		public ushort ErrorID;
		
		[System.Iec61131Lib.VAR_OUTPUT("LREAL")]
		public double Pos_Min;
		
		[System.Iec61131Lib.VAR_OUTPUT("LREAL")]
		public double Pos_Max;
	}
}
