/*
 * Moves the robot back and forth: each __Process call steps X by 200 and Z by ADD_ARM in the
 * direction kept in MODUS, which __Init sets to 1, reversing once X reaches a range bound.
 */
using System;
using System.Runtime.CompilerServices;
using Solvador;
using System.Iec61131Lib;
namespace ProConOS_solvaDor
{
  [FUNCTION_BLOCK]
  public class ROBOT
  {
    
    [OPC]
    public Int16 ROBOT_RANGE_POS_1;
    
    [OPC]
    public Int16 ROBOT_RANGE_NEG_1;
    
    public Int16 ADD_ARM;
    
    [OPC]
    public Int16 ROBOT_X;
    
    [OPC]
    public Int16 ROBOT_Y;
    
    [OPC]
    public Int16 ROBOT_Z;
    
    public Int16 MODUS;
    
    public Int16 _T_ROBOT_DANCE_00;
    
    public void __Init()
    {
      MODUS = (Int16) 1;
    }
    
    public void __RInit()
    {
    }
    
    public void rctor()
    {
    }
    
    public void __Process()
    {
      _T_ROBOT_DANCE_00 = MODUS;
      if (_T_ROBOT_DANCE_00 == 1)
      {
        ROBOT_X = (Int16)(ROBOT_X + 200);
        ROBOT_Z = (Int16)(ROBOT_Z + ADD_ARM);
        MODUS = ((Int16) 1);
        // With ROBOT_RANGE_POS_1 = 1000 and X starting at 0, the fifth call brings X to 1000 and
        // sets MODUS to 2, so the next call moves it back down.
        if (!(ROBOT_X < ROBOT_RANGE_POS_1))
        {
          MODUS = ((Int16) 2);
        }
      }
      else if (_T_ROBOT_DANCE_00 == 2)
      {
        ROBOT_X = (Int16)(ROBOT_X - 200);
        ROBOT_Z = (Int16)(ROBOT_Z - ADD_ARM);
        MODUS = ((Int16) 2);
        if (!(ROBOT_X > ROBOT_RANGE_NEG_1))
        {
          MODUS = ((Int16) 1);
        }
      }
      ROBOT_Y = (Int16) ROBOT_X;
      ResGlobalVars.COUNTER_1 = (Int16)(ResGlobalVars.COUNTER_1 + 1);
      // The counter cycles from 0 to 1000: the call that makes it 1001 resets it to 0.
      if (ResGlobalVars.COUNTER_1 > 1000)
      {
        ResGlobalVars.COUNTER_1 = (Int16) 0;
      }
    }
  }
}
