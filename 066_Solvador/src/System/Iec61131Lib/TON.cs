using System;
using Solvador;

namespace System.Iec61131Lib
{
    /// <summary>
    /// IEC on-delay timer. While IN is true, ET counts the milliseconds since IN rose, up to PT, and
    /// Q is true once ET has reached PT. When IN is false, Q is false and ET is 0.
    /// </summary>
    [FUNCTION_BLOCK]
    public class TON
    {
        [VAR_INPUT("BOOL")] public bool IN;
        [VAR_INPUT("TIME")] public uint PT;
        [VAR_OUTPUT("BOOL")] public bool Q;
        [VAR_OUTPUT("TIME")] public uint ET;

        private bool running;
        private uint start;

        public void __Init()
        {
            IN = false;
            PT = 0;
            Q = false;
            ET = 0;
            running = false;
        }

        public void __Process()
        {
            if (!IN)
            {
                running = false;
                Q = false;
                ET = 0;
                return;
            }
            uint now = Solvador.Environment.GetMicroTickCount();
            if (!running)
            {
                running = true;
                start = now;
            }
            // Unsigned, so the elapsed time stays right across a wraparound of the tick count.
            uint elapsed = (now - start) / 1000;
            ET = elapsed < PT ? elapsed : PT;
            Q = ET >= PT;
        }
    }
}
