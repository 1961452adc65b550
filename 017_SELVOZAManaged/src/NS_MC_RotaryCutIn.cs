/*
 * Declares a rotary cutting block interface between a master and a slave axis. Cut length, a feed
 * radius, a rotary radius, a knife count, a sync angle and a first mark offset set the geometry.
 * Two digital input channels, one for marks and one for cuts, are configured alongside start,
 * source and buffer codes. Outputs report sync, end of profile, cut-out completion and command
 * status. Both methods have empty bodies.
 */
using System.Iec61131Lib;
using Solvador;

namespace SELVOZA.Managed
{
 [ FUNCTION_BLOCK()]
 [NativeAttribute()]
public class NS_MC_RotaryCutIn
{
 
 	#region FB  variables
 
 
 		[VAR_INPUT("USINT")]public byte Master;
 		[VAR_INPUT("USINT")]public byte Slave;
 		[VAR_INPUT("BOOL")]public bool Execute;
 		[VAR_INPUT("BOOL")]public bool Enable_CutOut;
 		[VAR_INPUT("LREAL")]public double CutLength;
 		[VAR_INPUT("LREAL")]public double FeedAxisRadius;
 		[VAR_INPUT("LREAL")]public double RotaryAxisRadius;
 		/// <summary>
 		/// RotaryAxisKnifeNum is USINT, so the count can only range from 0 to 255.
 		/// </summary>
 		[VAR_INPUT("USINT")]public byte RotaryAxisKnifeNum;
 		[VAR_INPUT("LREAL")]public double SyncAngle;
 		[VAR_INPUT("LREAL")]public double First_Mark_Offset;
 		[VAR_INPUT("INT")]public  short  StartMode;
 		[VAR_INPUT("INT")]public  short  MasterValueSource;
 		[VAR_INPUT("INT")]public  short  BufferMode;
 		/// <summary>
 		/// The Mark and Cut inputs share one layout: a Valid flag, an INT input number and an Edge
 		/// flag.
 		/// </summary>
 		[VAR_INPUT("BOOL")]public bool Mark_DI_Valid;
 		[VAR_INPUT("INT")]public  short  Mark_DI_Num;
 		[VAR_INPUT("BOOL")]public bool Mark_DI_Edge;
 		[VAR_INPUT("BOOL")]public bool Cut_DI_Valid;
 		[VAR_INPUT("INT")]public  short  Cut_DI_Num;
 		[VAR_INPUT("BOOL")]public bool Cut_DI_Edge;
 		[VAR_OUTPUT("BOOL")]public bool InSync;
 		[VAR_OUTPUT("BOOL")]public bool EndOfProfile;
 		[VAR_OUTPUT("BOOL")]public bool CutOut_Done;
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
