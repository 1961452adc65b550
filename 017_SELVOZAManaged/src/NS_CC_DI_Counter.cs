/*
 * Declares a counter function block configured by a WORD number, an enable flag and an
 * active-input selector. It takes Start and Reset commands, three reset-condition flags with a
 * reset input number, and a U_D input. Optional cycle and preset values each come paired with a
 * Valid flag. The outputs are status, validity, the count and error fields. Both method bodies are
 * empty.
 */
using System.Iec61131Lib;


namespace SELVOZA.Managed
{
    [System.Iec61131Lib.FUNCTION_BLOCK]
    [Solvador.Native]
    public class NS_CC_DI_Counter
    {
        [VAR_INPUT("WORD")]
        public ushort AXIF_no;

        [VAR_INPUT("BOOL")]
        public bool Enable;

        [VAR_INPUT("WORD")]
        public ushort Active_DI;

        [VAR_INPUT("BOOL")]
        public bool Start;

        [VAR_INPUT("BOOL")]
        public bool Reset;

        [VAR_INPUT("BOOL")]
        public bool DI_Reset_Valid_Level;

        [VAR_INPUT("BOOL")]
        public bool DI_Reset_Valid_DEdge;

        [VAR_INPUT("BOOL")]
        public bool DI_Reset_Valid_UEdge;

        [VAR_INPUT("WORD")]
        public ushort DI_Reset_No;

        [VAR_INPUT("DINT")]
        public float U_D;

        [VAR_INPUT("BOOL")]
        public bool Count_Cycle_Valid;

        [VAR_INPUT("DINT")]
        public float Count_Cycle;

        /// <summary>
        /// Set_Count pairs with Set_Count_Valid, just as Count_Cycle pairs with Count_Cycle_Valid.
        /// The C# code here applies neither value.
        /// </summary>
        [VAR_INPUT("BOOL")]
        public bool Set_Count_Valid;

        [VAR_INPUT("DINT")]
        public float Set_Count;

        [VAR_OUTPUT("BOOL")]
        public bool Status;

        [VAR_OUTPUT("BOOL")]
        public bool Valid;

        [VAR_OUTPUT("DINT")]
        public float Count_out;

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
