/*
 * Declares a function block that takes a WORD ID, an enable flag and a DINT value, and reports
 * status, validity and error outputs. Unlike EX_DAC it has no Mode input, and its method bodies
 * are empty.
 */
using System.Iec61131Lib;

namespace SELVOZA.Managed
{
    [System.Iec61131Lib.FUNCTION_BLOCK]
    [Solvador.Native]
    public class NS_CC_DAC
    {
        [VAR_INPUT("WORD")]
        public ushort DA_ID;

        [VAR_INPUT("BOOL")]
        public bool Enable;

        /// <summary>
        /// DINT input held in an int field.
        /// </summary>
        [VAR_INPUT("DINT")]
        public int DAC_Value;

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
