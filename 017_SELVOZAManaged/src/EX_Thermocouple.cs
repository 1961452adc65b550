/*
 * Declares a function block that takes a WORD ID, an enable flag and a WORD mode, and exposes a
 * REAL reading with status, validity and error outputs. Both method bodies are empty, so none of
 * these outputs is assigned here.
 */
using System.Iec61131Lib;

namespace SELVOZA.Managed
{
    [Solvador.Native]
    [System.Iec61131Lib.FUNCTION_BLOCK]
    public class EX_Thermocouple
    {
        [VAR_INPUT("WORD")]
        public ushort Thermocouple_ID;

        [VAR_INPUT("BOOL")]
        public bool Enable;

        [VAR_INPUT("WORD")]
        public ushort Mode;

        [VAR_OUTPUT("BOOL")]
        public bool Status;

        [VAR_OUTPUT("BOOL")]
        public bool Valid;

        [VAR_OUTPUT("REAL")]
        public float Thermocouple_Value;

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
