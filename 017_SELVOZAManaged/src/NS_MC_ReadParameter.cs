/*
 * Declares a block that takes an axis index, Enable and an INT ParameterNumber. It returns Valid,
 * Busy, Error and ErrorID along with three value outputs of different types. Both methods are
 * empty.
 */
using System.Iec61131Lib;
using Solvador;

namespace SELVOZA.Managed
{
 [NativeAttribute()]
 [ FUNCTION_BLOCK()]
public class NS_MC_ReadParameter
{
 
 	#region FB  variables
 
 
 		[VAR_INPUT("USINT")]public byte Axis;
 		[VAR_INPUT("BOOL")]public bool Enable;
 		[VAR_INPUT("INT")]public  short  ParameterNumber;
 		[VAR_OUTPUT("BOOL")]public bool Valid;
 		[VAR_OUTPUT("BOOL")]public bool Busy;
 		[VAR_OUTPUT("BOOL")]public bool Error;
 		[VAR_OUTPUT("WORD")]public  ushort  ErrorID;
 		/// <summary>
 		/// One parameter is offered as DINT (int), REAL (float) and LREAL (double); nothing in this
 		/// class decides which of the three holds the meaningful value.
 		/// </summary>
 		[VAR_OUTPUT("DINT")]public int Value1;
 		[VAR_OUTPUT("REAL")]public float Value2;
 		[VAR_OUTPUT("LREAL")]public double Value3;
 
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
