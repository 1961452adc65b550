using System;
using Solvador;

namespace System.Iec61131Lib
{
    /// <summary>
    /// IEC up counter. Each rising edge of CU adds one to CV; RESET holds CV at 0. Q is true while
    /// CV has reached PV.
    /// </summary>
    [FUNCTION_BLOCK]
    public class CTU
    {
        [VAR_INPUT("BOOL")] public bool CU;
        [VAR_INPUT("BOOL")] public bool RESET;
        [VAR_INPUT("INT")] public short PV;
        [VAR_OUTPUT("BOOL")] public bool Q;
        [VAR_OUTPUT("INT")] public short CV;

        private bool cuOld;

        public void __Init()
        {
            CU = false;
            RESET = false;
            PV = 0;
            Q = false;
            CV = 0;
            cuOld = false;
        }

        public void __Process()
        {
            if (RESET)
            {
                CV = 0;
            }
            else if (CU && !cuOld && CV < short.MaxValue)
            {
                CV++;
            }
            cuOld = CU;
            Q = CV >= PV;
        }
    }
}
