/*
 * Declares a function block that takes a WORD DI_ID, an enable flag and a WORD Event_ID, and
 * exposes status, validity and error outputs. Both lifecycle methods are empty, so none of these
 * outputs is set here.
 */
using System.Iec61131Lib;

namespace SELVOZA.Managed
{
    [Solvador.Native]
    [System.Iec61131Lib.FUNCTION_BLOCK]
    public class NS_CC_EXTI
    {
        [VAR_INPUT("WORD")]
        public ushort DI_ID;

        [VAR_INPUT("BOOL")]
        public bool Enable;

        [VAR_INPUT("WORD")]
        public ushort Event_ID;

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
