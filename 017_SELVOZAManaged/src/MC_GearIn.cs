/*
 * Declares a function block interface with two USINT axis numbers, Execute and ContinuousUpdate
 * flags, LREAL ratio and motion values, and INT selectors, and it reports six outputs. __Init and
 * __Process both return immediately. Values written to the inputs are therefore not used anywhere
 * in this class.
 */
namespace SELVOZA.Managed
{


	using System.Iec61131Lib;
	using Solvador;
	[System.Iec61131Lib.FUNCTION_BLOCK()]
	[Solvador.NativeAttribute()]
	public class MC_GearIn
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
		public bool ContinuousUpdate;
		
		/// <summary>
		/// RatioNumerator and RatioDenominator are two independent doubles, not one combined ratio
		/// value.
		/// </summary>
		[System.Iec61131Lib.VAR_INPUT("LREAL")]
		public double RatioNumerator;
		
		[System.Iec61131Lib.VAR_INPUT("LREAL")]
		public double RatioDenominator;
		
		/// <summary>
		/// INT maps to signed short, so MasterValueSource and BufferMode each range from -32768 to
		/// 32767.
		/// </summary>
		[System.Iec61131Lib.VAR_INPUT("INT")]
		public short MasterValueSource;
		
		[System.Iec61131Lib.VAR_INPUT("LREAL")]
		public double Acceleration;
		
		[System.Iec61131Lib.VAR_INPUT("LREAL")]
		public double Deceleration;
		
		[System.Iec61131Lib.VAR_INPUT("LREAL")]
		public double Jerk;
		
		[System.Iec61131Lib.VAR_INPUT("INT")]
		public short BufferMode;
		
		[System.Iec61131Lib.VAR_OUTPUT("BOOL")]
		public bool InGear;
		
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
	}
}
