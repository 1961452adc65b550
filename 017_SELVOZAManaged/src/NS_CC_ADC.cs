using System.Iec61131Lib;

namespace SELVOZA.Managed
{
    /// <summary>
    /// Reads the analog input AD_ID into ADC_Value while Enable is true.
    /// </summary>
    [Solvador.Native]
    [System.Iec61131Lib.FUNCTION_BLOCK]
    public class NS_CC_ADC
    {
        [VAR_INPUT("WORD")]
        public ushort AD_ID;

        [VAR_INPUT("BOOL")]
        public bool Enable;

        [VAR_OUTPUT("BOOL")]
        public bool Status;

        [VAR_OUTPUT("BOOL")]
        public bool Valid;

        /// <summary>
        /// DINT output held in an int field, so the IEC side sees it as an integer.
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
