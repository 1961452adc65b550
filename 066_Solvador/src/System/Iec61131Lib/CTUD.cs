using System;
using Solvador;

namespace System.Iec61131Lib
{
    /// <summary>
    /// IEC up-down counter. RESET sets CV to 0 and, after it, LOAD sets CV to PV; otherwise a rising
    /// edge of CU adds one and a rising edge of CD takes one away, and both in the same cycle cancel.
    /// QU is true while CV has reached PV, QD while CV is 0 or below.
    /// </summary>
    [FUNCTION_BLOCK]
    public class CTUD
    {
        [VAR_INPUT("BOOL")] public bool CU;
        [VAR_INPUT("BOOL")] public bool CD;
        [VAR_INPUT("BOOL")] public bool RESET;
        [VAR_INPUT("BOOL")] public bool LOAD;
        [VAR_INPUT("INT")] public short PV;
        [VAR_OUTPUT("BOOL")] public bool QU;
        [VAR_OUTPUT("BOOL")] public bool QD;
        [VAR_OUTPUT("INT")] public short CV;

        private bool cuOld;
        private bool cdOld;

        public void __Init()
        {
            CU = false;
            CD = false;
            RESET = false;
            LOAD = false;
            PV = 0;
            QU = false;
            QD = false;
            CV = 0;
            cuOld = false;
            cdOld = false;
        }

        public void __Process()
        {
            bool up = CU && !cuOld;
            bool down = CD && !cdOld;
            if (RESET)
            {
                CV = 0;
            }
            else if (LOAD)
            {
                CV = PV;
            }
            else if (up && !down && CV < short.MaxValue)
            {
                CV++;
            }
            else if (down && !up && CV > short.MinValue)
            {
                CV--;
            }
            cuOld = CU;
            cdOld = CD;
            QU = CV >= PV;
            QD = CV <= 0;
        }
    }
}
