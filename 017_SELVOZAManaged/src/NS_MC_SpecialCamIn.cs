/*
 * Declares a function block interface with Master and Slave axis numbers, Execute and
 * Enable_CamOut flags, six LREAL distance and position values, INT MasterValueSource, BufferMode
 * and Mode, and three Mark_DI inputs. It reports InSync, EndOfProfile and CamOut_Done along with
 * Busy, Active, CommandAborted, Error and ErrorID. __Init and __Process return immediately, so no
 * output is derived from the inputs inside this class.
 */
namespace SELVOZA.Managed
{


	using System.Iec61131Lib;
	using Solvador;
	[System.Iec61131Lib.FUNCTION_BLOCK()]
	[Solvador.NativeAttribute()]
	public class NS_MC_SpecialCamIn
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
		public bool Enable_CamOut;
		
		[System.Iec61131Lib.VAR_INPUT("LREAL")]
		public double DistanceOffset_Master;
		
		[System.Iec61131Lib.VAR_INPUT("LREAL")]
		public double DistanceAdd;
		
		[System.Iec61131Lib.VAR_INPUT("LREAL")]
		public double DistanceSync;
		
		[System.Iec61131Lib.VAR_INPUT("LREAL")]
		public double DistanceDec;
		
		[System.Iec61131Lib.VAR_INPUT("LREAL")]
		public double ActivationPosition;
		
		[System.Iec61131Lib.VAR_INPUT("LREAL")]
		public double Periodic_Master_Units;
		
		[System.Iec61131Lib.VAR_INPUT("INT")]
		public short MasterValueSource;
		
		[System.Iec61131Lib.VAR_INPUT("INT")]
		public short BufferMode;
		
		[System.Iec61131Lib.VAR_INPUT("INT")]
		public short Mode;
		
		/// <summary>
		/// The Mark_DI group mixes types: Mark_DI_Valid and Mark_DI_Edge are BOOL, while
		/// Mark_DI_Num is a signed INT (short) from -32768 to 32767.
		/// </summary>
		[System.Iec61131Lib.VAR_INPUT("BOOL")]
		public bool Mark_DI_Valid;
		
		[System.Iec61131Lib.VAR_INPUT("INT")]
		public short Mark_DI_Num;
		
		[System.Iec61131Lib.VAR_INPUT("BOOL")]
		public bool Mark_DI_Edge;
		
		[System.Iec61131Lib.VAR_OUTPUT("BOOL")]
		public bool InSync;
		
		[System.Iec61131Lib.VAR_OUTPUT("BOOL")]
		public bool EndOfProfile;
		
		[System.Iec61131Lib.VAR_OUTPUT("BOOL")]
		public bool CamOut_Done;
		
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
