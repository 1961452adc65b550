/*
 * Declares a block whose inputs pick a cam table and a tappet number and whose outputs return a
 * master position, two INT mode codes and status flags. __Init and __Process are empty, so the
 * outputs stay 0 or false until they are set elsewhere.
 */
using System.Iec61131Lib;
using Solvador;

namespace SELVOZA.Managed
{
 [ FUNCTION_BLOCK()]
 [NativeAttribute()]
public class MC_CamReadTappetValue
{
 
 	#region FB  variables
 
 
 		[VAR_INPUT("BOOL")]public bool Execute;
 		[VAR_INPUT("USINT")]public byte CamTable;
 		[VAR_INPUT("UINT")]public  ushort  TappetNum;
 		[VAR_OUTPUT("BOOL")]public bool Valid;
 		[VAR_OUTPUT("BOOL")]public bool Busy;
 		[VAR_OUTPUT("BOOL")]public bool Error;
 		[VAR_OUTPUT("WORD")]public  ushort  ErrorID;
 		[VAR_OUTPUT("LREAL")]public double MasterPos;
 		[VAR_OUTPUT("INT")]public short PositiveMode;
 		[VAR_OUTPUT("INT")]public short NegativeMode;
 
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
