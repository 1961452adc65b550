/*
 * Declares a cam coupling block between a master and a slave axis, each picked by a byte index.
 * Its inputs are a cam table number, offsets, scalings, activation settings and motion limits. Its
 * outputs are synchronisation and status flags. Both methods have empty bodies, so the fields
 * carry data only as far as other code reads and writes them.
 */
using System.Iec61131Lib;
using Solvador;

namespace SELVOZA.Managed
{
 [ FUNCTION_BLOCK()]
 [NativeAttribute()]
public class MC_CamIn
{
 
 	#region FB  variables
 
 
 		/// <summary>
 		/// Master, Slave and CamTable are USINT indices, so each is limited to 0 through 255.
 		/// </summary>
 		[VAR_INPUT("USINT")]public byte Master;
 		[VAR_INPUT("USINT")]public byte Slave;
 		[VAR_INPUT("BOOL")]public bool Execute;
 		[VAR_INPUT("BOOL")]public bool ContinuousUpdate;
 		[VAR_INPUT("USINT")]public byte CamTable;
 		[VAR_INPUT("BOOL")]public bool Periodic;
 		[VAR_INPUT("BOOL")]public bool MasterAbsolute;
 		[VAR_INPUT("BOOL")]public bool SlaveAbsolute;
 		[VAR_INPUT("LREAL")]public double MasterOffset;
 		[VAR_INPUT("LREAL")]public double SlaveOffset;
 		[VAR_INPUT("LREAL")]public double MasterScaling;
 		[VAR_INPUT("LREAL")]public double SlaveScaling;
 		[VAR_INPUT("LREAL")]public double SlaveRange;
 		[VAR_INPUT("LREAL")]public double MasterSyncPosition;
 		[VAR_INPUT("LREAL")]public double ActivationPosition;
 		/// <summary>
 		/// The mode and source selectors are INT codes stored as short, from -32768 to 32767; no
 		/// named values are defined for them here.
 		/// </summary>
 		[VAR_INPUT("INT")]public  short  ActivationMode;
 		[VAR_INPUT("INT")]public  short  StartMode;
 		[VAR_INPUT("LREAL")]public double Velocity;
 		[VAR_INPUT("LREAL")]public double Acceleration;
 		[VAR_INPUT("LREAL")]public double Deceleration;
 		[VAR_INPUT("LREAL")]public double Jerk;
 		[VAR_INPUT("INT")]public  short  MasterValueSource;
 		[VAR_INPUT("INT")]public  short  BufferMode;
 		[VAR_OUTPUT("BOOL")]public bool InSync;
 		[VAR_OUTPUT("BOOL")]public bool EndOfProfile;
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
