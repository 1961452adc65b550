/*
 * Runs one control scan: level and temperature readings and their limits from ResGlobalVars feed
 * two TLC instances. Their Switch outputs set the intake and heater outputs and drive DRAIN_1,
 * whose Drain_open becomes Drain_Q. CON_TEXT_1 then gets all outputs and both readings, and its
 * two texts are copied into global strings.
 */
using System.Iec61131Lib;

using ProConOS_solvaDor;


namespace ProConOS_solvaDor
{
  [PROGRAM]
  public class ContainerController
  {
    [FUNCTION_BLOCK]
    public DRAIN DRAIN_1;
    [FUNCTION_BLOCK]
    public TLC TLC_Level;
    [FUNCTION_BLOCK]
    public TLC TLC_Temp;
    [FUNCTION_BLOCK]
    public CON_TEXT CON_TEXT_1;
    public bool __temp_1;
    public bool __temp_2;
    public void __Init()
    {
      this.DRAIN_1.__Init();
      this.TLC_Level.__Init();
      this.TLC_Temp.__Init();
      this.CON_TEXT_1.__Init();
    }

    public void __RInit()
    {
      this.DRAIN_1.__RInit();
      this.TLC_Level.__RInit();
      this.TLC_Temp.__RInit();
      this.CON_TEXT_1.__RInit();
    }

    public void rctor()
    {
      this.DRAIN_1.rctor();
      this.TLC_Level.rctor();
      this.TLC_Temp.rctor();
      this.CON_TEXT_1.rctor();
    }

    public void __Process()
    {
      this.TLC_Level.Actual_Val = ResGlobalVars.Level;
      this.TLC_Level.Minimum = ResGlobalVars.Level_Min;
      this.TLC_Level.Maximum = ResGlobalVars.Level_Max;
      this.TLC_Level.__Process();

      ;
      // Buffering Switch in __temp_1 gives DRAIN_1.Intake and Intake_Q the same value.
      this.__temp_1 = this.TLC_Level.Switch;
      this.DRAIN_1.Intake = this.__temp_1;
      ResGlobalVars.Intake_Q = this.__temp_1;

      this.TLC_Temp.Actual_Val = ResGlobalVars.Temp;
      this.TLC_Temp.Minimum = ResGlobalVars.Temp_Min;
      this.TLC_Temp.Maximum = ResGlobalVars.Temp_Max;
      this.TLC_Temp.__Process();

      ;
      this.__temp_2 = this.TLC_Temp.Switch;
      this.DRAIN_1.Heating = this.__temp_2;
      ResGlobalVars.Heater_Q = this.__temp_2;

      // DRAIN_1 runs only after Intake and Heating are both set, so it sees this scan's switch
      // values.
      this.DRAIN_1.__Process();

      ResGlobalVars.Drain_Q = this.DRAIN_1.Drain_open;

      // These globals were written earlier in this scan, so CON_TEXT_1 describes current outputs.
      this.CON_TEXT_1.Intake = ResGlobalVars.Intake_Q;
      this.CON_TEXT_1.Heater = ResGlobalVars.Heater_Q;
      this.CON_TEXT_1.Drain = ResGlobalVars.Drain_Q;
      this.CON_TEXT_1.Level = ResGlobalVars.Level;
      this.CON_TEXT_1.Temp = ResGlobalVars.Temp;
      this.CON_TEXT_1.__Process();
      IecStringEx.Copy(ref this.CON_TEXT_1.Text.s, ref ResGlobalVars.State_of_container.s);
      IecStringEx.Copy(ref this.CON_TEXT_1.Text_Value.s, ref ResGlobalVars.Values_of_container.s);

    }
  }
}
