/*
 * Declares a function block that takes a WORD ID and an enable flag and exposes a REAL reading
 * with status, validity and error outputs. The empty __Process body sets none of these outputs.
 */
using System.Iec61131Lib;

namespace SELVOZA.Managed
{
    [Solvador.Native]
    [System.Iec61131Lib.FUNCTION_BLOCK]
    public class EX_PT100
    {
        [VAR_INPUT("WORD")]
        public ushort PT100_ID;

        [VAR_INPUT("BOOL")]
        public bool Enable;

        [VAR_OUTPUT("BOOL")]
        public bool Status;

        [VAR_OUTPUT("BOOL")]
        public bool Valid;

        [VAR_OUTPUT("REAL")]
        public float PT100_Value;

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
