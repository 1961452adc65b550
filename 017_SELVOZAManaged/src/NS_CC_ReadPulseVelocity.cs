/*
 * Declares a function block that takes a WORD counter ID, an enable flag and a REAL Sample_Time.
 * It exposes status, validity, a REAL Velocity, a REAL Sample_Time_Test and error fields, and its
 * empty method bodies assign no output.
 */
using System.Iec61131Lib;

namespace SELVOZA.Managed
{
    [Solvador.Native]
    [System.Iec61131Lib.FUNCTION_BLOCK]
    public class NS_CC_ReadPulseVelocity
    {
        [VAR_INPUT("WORD")]
        public ushort CNT_ID;

        [VAR_INPUT("BOOL")]
        public bool Enable;

        [VAR_INPUT("REAL")]
        public float Sample_Time;

        [VAR_OUTPUT("BOOL")]
        public bool Status;

        [VAR_OUTPUT("BOOL")]
        public bool Valid;

        [VAR_OUTPUT("REAL")]
        public float Sample_Time_Test;

        [VAR_OUTPUT("REAL")]
        public float Velocity;

        [VAR_OUTPUT("BOOL")]
        public bool Error;

        [VAR_OUTPUT("WORD")]
        public ushort ErrorID;

        public void __Init()
        {
        }

        public void __Process()
        {
        }
    }

    
}
