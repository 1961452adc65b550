using System;
using Solvador;

namespace System.Iec61131Lib
{
    /// <summary>
    /// IEC reset-dominant bistable: SET sets Q1, RESET1 clears it and wins over SET; with neither,
    /// Q1 keeps its state.
    /// </summary>
    [FUNCTION_BLOCK]
    public class RS
    {
        [VAR_INPUT("BOOL")] public bool SET;
        [VAR_INPUT("BOOL")] public bool RESET1;
        [VAR_OUTPUT("BOOL")] public bool Q1;

        public void __Init()
        {
            SET = false;
            RESET1 = false;
            Q1 = false;
        }

        public void __Process()
        {
            Q1 = !RESET1 && (SET || Q1);
        }
    }
}
