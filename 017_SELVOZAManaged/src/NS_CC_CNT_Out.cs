/*
 * Declares a function block that takes a counter ID, an enable flag, a DO_Valid flag and two
 * compare counts. It exposes status, validity, a single BOOL Out and error fields. __Init and
 * __Process are empty, so Out stays false in managed code.
 */
using System.Iec61131Lib;

namespace SELVOZA.Managed
{
    [Solvador.Native]
    [System.Iec61131Lib.FUNCTION_BLOCK]
    public class NS_CC_CNT_Out
    {
        [VAR_INPUT("WORD")]
        public ushort CNT_ID;

        [VAR_INPUT("BOOL")]
        public bool Enable;

        [VAR_INPUT("BOOL")]
        public bool DO_Valid;

        [VAR_INPUT("DINT")]
        public float Compare_Count1;

        [VAR_INPUT("DINT")]
        public float Compare_Count2;

        [VAR_OUTPUT("BOOL")]
        public bool Status;

        [VAR_OUTPUT("BOOL")]
        public bool Valid;

        [VAR_OUTPUT("BOOL")]
        public bool Out;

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
