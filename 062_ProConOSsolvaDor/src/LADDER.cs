/*
 * Computes one scan of a ladder program. It reads the Contact inputs from ResGlobalVars, combines
 * them with AND, OR and NOT, and writes the Coil outputs. It also drives the counter CTU_1. __Init
 * must run before __Process so that CTU_1 is initialized.
 */
using System;
using System.Timers;
using System.Iec61131Lib;
using ProConOS_solvaDor;

namespace ProConOS_solvaDor
{
    [System.Iec61131Lib.PROGRAM()]
    public class LADDER
    {
        [FUNCTION_BLOCK()]
        public CTU CTU_1;
        public Int16 VALUE1;
        public bool __temp_1;
        public bool __temp_2;
        public bool __temp_3;
        public bool __temp_4;
        public bool __temp_5;
        public bool __temp_6;
        public void __Init()
        {
            this.CTU_1.__Init();
        }
        public void __RInit()
        {
        }
        public void rctor()
        {
        }
        public void __Process()
        {
            this.__temp_1 = ResGlobalVars.Contact_in1_0 & ResGlobalVars.Contact_in1_1;
            this.__temp_2 = ResGlobalVars.Contact_in1_2 | ResGlobalVars.Contact_in1_3;
            ResGlobalVars.Coil_out1_0 = __temp_1 & __temp_2 & ResGlobalVars.Contact_in1_4;
            this.__temp_3 = ResGlobalVars.Contact_in1_2 & ResGlobalVars.Contact_in1_3 & ResGlobalVars.Contact_in1_4;
            this.__temp_4 = ResGlobalVars.Action_INIT & !ResGlobalVars.Contact_in1_6;
            this.__temp_5 = __temp_3 | __temp_4;
            this.__temp_6 = ResGlobalVars.Contact_in1_0 & __temp_5 & ResGlobalVars.Contact_in1_5;
            ResGlobalVars.Coil_out1_1 = __temp_6;
            // Coil_out1_2 latches. It is only set or cleared here, so it keeps its last value when
            // neither condition holds.
            if (__temp_6)
            {
                ResGlobalVars.Coil_out1_2 = true;
            }
            // The reset test comes after the set, so if both hold in the same scan, reset wins and
            // the coil ends false.
            if (ResGlobalVars.Contact_in1_5 & ResGlobalVars.Contact_in1_6 & ResGlobalVars.Contact_in1_7)
            {
                ResGlobalVars.Coil_out1_2 = false;
            }
            ResGlobalVars.Coil_out1_3 = ResGlobalVars.Contact_in1_0;
            this.CTU_1.CU = ResGlobalVars.Contact_in1_1 & !ResGlobalVars.Contact_in1_4;
            this.CTU_1.RESET = ResGlobalVars.Contact_in1_2;
            // With the standard CTU, Coil_out1_4 turns on after three rising edges of CU. RESET
            // clears the count.
            this.CTU_1.PV = 3;
            this.CTU_1.__Process();
            this.VALUE1 = this.CTU_1.CV;
            ResGlobalVars.Coil_out1_4 = this.CTU_1.Q;
            ResGlobalVars.Coil_out1_5 = ResGlobalVars.Contact_in1_0 & ResGlobalVars.Contact_in1_1 & ResGlobalVars.Contact_in1_2 & ResGlobalVars.Contact_in1_3;
            // The negation makes Coil_out1_6 false only when in1_0 and in1_3 are on and in1_1 and
            // in1_2 are off.
            ResGlobalVars.Coil_out1_6 = !(ResGlobalVars.Contact_in1_0 & !ResGlobalVars.Contact_in1_1 & !ResGlobalVars.Contact_in1_2 & ResGlobalVars.Contact_in1_3);
        }
    }
}
