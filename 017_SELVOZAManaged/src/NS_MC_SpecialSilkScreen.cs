/*
 * Declares a function block interface with Master and Slave axis numbers, Execute and Enable_Out
 * flags, ten generic LREAL inputs Param1 to Param10, a Periodic flag with Periodic_Master_Units,
 * and three INT selectors. Its outputs are InSync, EndOfProfile, Out_Done, Busy, Active,
 * CommandAborted, Error and ErrorID. __Init and __Process return immediately, so nothing in the
 * class gives a meaning to the numbered parameters.
 */
namespace SELVOZA.Managed
{


	using System.Iec61131Lib;
	using Solvador;
	[System.Iec61131Lib.FUNCTION_BLOCK()]
	[Solvador.NativeAttribute()]
	public class NS_MC_SpecialSilkScreen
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
		public bool Enable_Out;
		
		/// <summary>
		/// Param1 to Param10 are ten separate double fields rather than an array, so each one is
		/// addressed by its own name, and all of them start at 0.0.
		/// </summary>
		[System.Iec61131Lib.VAR_INPUT("LREAL")]
		public double Param1;
		
		[System.Iec61131Lib.VAR_INPUT("LREAL")]
		public double Param2;
		
		[System.Iec61131Lib.VAR_INPUT("LREAL")]
		public double Param3;
		
		[System.Iec61131Lib.VAR_INPUT("LREAL")]
		public double Param4;
		
		[System.Iec61131Lib.VAR_INPUT("LREAL")]
		public double Param5;
		
		[System.Iec61131Lib.VAR_INPUT("LREAL")]
		public double Param6;
		
		[System.Iec61131Lib.VAR_INPUT("LREAL")]
		public double Param7;
		
		[System.Iec61131Lib.VAR_INPUT("LREAL")]
		public double Param8;
		
		[System.Iec61131Lib.VAR_INPUT("LREAL")]
		public double Param9;
		
		[System.Iec61131Lib.VAR_INPUT("LREAL")]
		public double Param10;
		
		/// <summary>
		/// Periodic is a BOOL kept apart from the LREAL Periodic_Master_Units, and nothing in this
		/// class links the two.
		/// </summary>
		[System.Iec61131Lib.VAR_INPUT("BOOL")]
		public bool Periodic;
		
		[System.Iec61131Lib.VAR_INPUT("LREAL")]
		public double Periodic_Master_Units;
		
		[System.Iec61131Lib.VAR_INPUT("INT")]
		public short MasterValueSource;
		
		[System.Iec61131Lib.VAR_INPUT("INT")]
		public short BufferMode;
		
		[System.Iec61131Lib.VAR_INPUT("INT")]
		public short Mode;
		
		[System.Iec61131Lib.VAR_OUTPUT("BOOL")]
		public bool InSync;
		
		[System.Iec61131Lib.VAR_OUTPUT("BOOL")]
		public bool EndOfProfile;
		
		[System.Iec61131Lib.VAR_OUTPUT("BOOL")]
		public bool Out_Done;
		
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
