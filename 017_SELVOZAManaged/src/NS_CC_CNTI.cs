/*
 * Declares a function block that takes a WORD counter ID, an enable flag, a WORD Event_ID and a
 * compare count. It reports status, validity and WORD error fields, and its empty method bodies
 * assign no output.
 */
using System.Iec61131Lib;

namespace SELVOZA.Managed
{
    [Solvador.Native]
    [System.Iec61131Lib.FUNCTION_BLOCK]
    public class NS_CC_CNTI
    {
        [VAR_INPUT("WORD")]
        public ushort CNT_ID;

        [VAR_INPUT("BOOL")]
        public bool Enable;

        [VAR_INPUT("WORD")]
        public ushort Event_ID;

        [VAR_INPUT("DINT")]
        public float Compare_Count;

        [VAR_OUTPUT("BOOL")]
        public bool Status;

        [VAR_OUTPUT("BOOL")]
        public bool Valid;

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
