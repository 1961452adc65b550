/*
 * Declares a function block that takes a WORD ID, an enable flag and a WORD mode. Its outputs are
 * status, validity, a DINT reading and error fields. Both lifecycle methods are empty, so managed
 * execution leaves every output false or zero.
 */
using System.Iec61131Lib;

namespace SELVOZA.Managed
{
    [Solvador.Native]
    [System.Iec61131Lib.FUNCTION_BLOCK]
    public class EX_ADC
    {
        [VAR_INPUT("WORD")]
        public ushort AD_ID;

        [VAR_INPUT("BOOL")]
        public bool Enable;

        [VAR_INPUT("WORD")]
        public ushort Mode;

        [VAR_OUTPUT("BOOL")]
        public bool Status;

        [VAR_OUTPUT("BOOL")]
        public bool Valid;

        /// <summary>
        /// DINT output held in an int field.
        /// </summary>
        [VAR_OUTPUT("DINT")]
        public int ADC_Value;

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
