/*
 * Runs one PLC scan: a self-restarting TON timer pulses the shared Action_INIT flag, a threshold
 * on Temp plus Level sets Warning, and TLC_1 turns Actual_value and the 50–90 limits into Result;
 * __Init must run first.
 */
using System;
using System.Iec61131Lib;
using ProConOS_solvaDor;


namespace ProConOS_solvaDor
{
	[PROGRAM]
	public class InstructionList
	{
		public bool Timer_start;
		public bool Warning;
		public bool IL_VAR;
		public UInt32 PT_TON_IL;
		public UInt32 Timer_value;
		[FUNCTION_BLOCK]
		public TON TON_IL;
		[FUNCTION_BLOCK]
		public TLC TLC_1;
		public Int16 Actual_value;
		public Int16 Minimum;
		public Int16 Maximum;
		public bool Result;
		public bool __temp_1;
		public void __Init ()
		{
			Timer_start = true;
			PT_TON_IL = 1500;
			TON_IL.__Init ();
			TLC_1.__Init ();
			Minimum = 50;
			Maximum = 90;
		}

		public void __RInit ()
		{
			TLC_1.__RInit ();
		}

		public void rctor()
		{
			TLC_1.rctor();
		}
		
		public void __Process ()
		{
			// Action_INIT is read here before the timer below updates it, so IL_VAR sees the
			// previous scan's pulse.
			IL_VAR = (ResGlobalVars.Input1 && ResGlobalVars.Input2) || ResGlobalVars.Action_INIT;
			if (!ResGlobalVars.Input_IX0_0)
			{
				TON_IL.IN = Timer_start;
				TON_IL.PT = PT_TON_IL;
				TON_IL.__Process ();
				__temp_1 = TON_IL.Q;
				ResGlobalVars.Action_INIT = __temp_1;
				// Dropping IN once Q rises resets the timer on the next scan, so Action_INIT stays
				// true for one scan per cycle.
				Timer_start = ! __temp_1;
				Timer_value = TON_IL.ET;
			}
			Warning = ((ResGlobalVars.Temp + ResGlobalVars.Level) > (Int16)800);
			ResGlobalVars.Output_1 = (Int16)(ResGlobalVars.Output_1 + (Int16)1000);
			TLC_1.Actual_Val = Actual_value;
			TLC_1.Minimum = Minimum;
			TLC_1.Maximum = Maximum;
			TLC_1.__Process ();
			Result = TLC_1.Switch;
		}

	}

} // end ns ProConOS_solvaDor
