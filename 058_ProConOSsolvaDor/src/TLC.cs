using System;
using System.Iec61131Lib;
using Solvador;

namespace ProConOS_solvaDor
{
// FB declaration of TLC

[FUNCTION_BLOCK]
public class TLC
{
// FB variables
			[OPC]
public Int16 Actual_Val ;// INT
public Int16 Minimum ;// INT
public Int16 Maximum ;// INT
public Boolean Switch ;// BOOL
[FUNCTION_BLOCK]
public  RS RS_TLC;// RS
public Boolean TLC_0 ;// BOOL
public Boolean TLC_1 ;// BOOL

      // initialize:
      // (re)initialize all variables according to IEC61131
      public void __Init() {
// RS_TLC must be initialized here because its stored Q1 state carries the hysteresis between
// calls.
RS_TLC.__Init() ;
      }

      // __Global_Init:
      // (re)initialize all global variables, resulting from a FB OCCURRENCE (INSTANCE)
      public void __RInit() {
      }

public void rctor(){
}

// FB logic TLC
// Actual_Val: INT
// Minimum: INT
// Maximum: INT
// Switch: BOOL
// RS_TLC: RS
// TLC_0: BOOL
// TLC_1: BOOL

      // evaluate:
      // Evaluate body of FB/Function
      public void __Process(){

{
// At or below Minimum the output turns on; at or above Maximum it turns off.
TLC_0 = (Actual_Val <= Minimum);
TLC_1 = (Actual_Val >= Maximum);
// Each input is gated by the other comparison, so if Minimum is not below Maximum and both
// comparisons hold, neither SET nor RESET1 is raised and RS_TLC keeps its state.
RS_TLC.RESET1 = (TLC_1 & !TLC_0);
RS_TLC.SET = (TLC_0 & !TLC_1);
RS_TLC.__Process();
Switch = RS_TLC.Q1;
}
      }
}

}
