/*
 * Declares an axis power block interface: an axis index plus Enable, EnablePositive and
 * EnableNegative in, and Status, Valid, Error and ErrorID out.
 */
using System.Iec61131Lib;
using Solvador;

namespace SELVOZA.Managed
{
 [NativeAttribute()]
 [ FUNCTION_BLOCK()]
public class MC_Power
{
 

 /// <summary>
 /// This constructor has no body, so it acts like the default one and leaves every field at false
 /// or 0.
 /// </summary>
 public MC_Power()
 {

 }

 
 	#region FB  variables
 
 
 		[VAR_INPUT("USINT")]public byte Axis;
 		[VAR_INPUT("BOOL")]public bool Enable;
 		[VAR_INPUT("BOOL")]public bool EnablePositive;
 		[VAR_INPUT("BOOL")]public bool EnableNegative;
 		[VAR_OUTPUT("BOOL")]public bool Status;
 		[VAR_OUTPUT("BOOL")]public bool Valid;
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
