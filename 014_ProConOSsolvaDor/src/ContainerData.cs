using System.Iec61131Lib;

namespace ProConOS_solvaDor{
	/// <summary>
	/// Program holding one data block; each runtime call is forwarded to it unchanged.
	/// </summary>
	[PROGRAM]
	public class ContainerData {
		[FUNCTION_BLOCK]
		public CON_STRU CON_STRU_1;

		public void __Init() {
			CON_STRU_1.__Init();
		}

		public void __RInit() {
			CON_STRU_1.__RInit();
		}

		public void rctor() {
			CON_STRU_1.rctor();
		}

		/// <summary>
		/// The data block takes the container's state. Each time the temperature changes, the state
		/// goes into the next of the three entries of Container_States and the level into the next of
		/// the eleven of OPC_LEVEL_ARRAY.
		/// </summary>
		public unsafe void __Process() {
			CON_STRU_1.Intake = ResGlobalVars.Intake_Q;
			CON_STRU_1.Heater = ResGlobalVars.Heater_Q;
			CON_STRU_1.Drain = ResGlobalVars.Drain_Q;
			CON_STRU_1.Level = ResGlobalVars.Level;
			CON_STRU_1.Temp = ResGlobalVars.Temp;
			if (CON_STRU_1.Temp == CON_STRU_1.Tempold) {
				return;
			}
			CON_STRU_1.Tempold = CON_STRU_1.Temp;
			fixed (Container_Struct* states = &ResGlobalVars.Container_States.Anchor) {
				Container_Struct* entry = states + CON_STRU_1.INDEX;
				entry->Intake = CON_STRU_1.Intake;
				entry->Heater = CON_STRU_1.Heater;
				entry->Drain = CON_STRU_1.Drain;
				entry->Level = CON_STRU_1.Level;
				entry->Temp = CON_STRU_1.Temp;
				IecStringEx.Copy(ref ResGlobalVars.State_of_container.s, ref entry->State_of_container.s);
				IecStringEx.Copy(ref ResGlobalVars.Values_of_container.s, ref entry->Values_of_container.s);
			}
			CON_STRU_1.INDEX = (short)((CON_STRU_1.INDEX + 1) % (Container_Struct_Array.UB + 1));
			fixed (short* levels = &ResGlobalVars.OPC_LEVEL_ARRAY.Anchor) {
				levels[CON_STRU_1.INDEX_OPC] = CON_STRU_1.Level;
			}
			CON_STRU_1.INDEX_OPC = (short)((CON_STRU_1.INDEX_OPC + 1) % (OPC_ARRAY.UB + 1));
		}
	}
}
