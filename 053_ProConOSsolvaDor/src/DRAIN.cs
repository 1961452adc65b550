/*
 * Each scan, sets the drain output open only while neither intake nor heating is active, by
 * driving an RS latch from those two inputs.
 */
using System;
using System.Iec61131Lib;

namespace ProConOS_solvaDor {
	
	[FUNCTION_BLOCK]
	public class DRAIN {
		public System.Boolean Intake ;
		public System.Boolean Heating ;
		public System.Boolean Drain_open ;
	[FUNCTION_BLOCK]
	public RS RS_DRAIN ;
	
	public void __Init()
	{
		RS_DRAIN.__Init();
	}
	
	public void __RInit()
	{
	}
	
	public void rctor()
	{
	}

	public void __Process()
	 {
		RS_DRAIN.SET = !Intake&!Heating;
		// RESET1 is always the complement of SET, so the latch just follows the inputs; for
		// example, Heating true makes Drain_open false.
		RS_DRAIN.RESET1 = Intake|Heating;
		RS_DRAIN.__Process();
		Drain_open = RS_DRAIN.Q1;
	} // __Process
	}
}
