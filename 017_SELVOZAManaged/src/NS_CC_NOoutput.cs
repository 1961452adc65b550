/*
 * Declares two function blocks: NS_CC_NOoutput, whose only member is an Enable input, and
 * NS_CC_Counter, a counter block with many configuration inputs and count outputs. Neither has
 * logic in C#, because each __Init and __Process body is empty.
 */
using System.Iec61131Lib;

namespace SELVOZA.Managed
{
    [System.Iec61131Lib.FUNCTION_BLOCK]
    [Solvador.Native]
    public class NS_CC_NOoutput
    {
        /// <summary>
        /// This is the block's only field. It declares no outputs, so a caller can observe nothing
        /// from it through fields.
        /// </summary>
        [VAR_INPUT("BOOL")]
        public bool Enable;

        public void __Init()
        {
        }

        public void __Process()
        {
        }
    }

    

    /// <summary>
    /// Compared with NS_CC_DI_Counter, this block selects by Active_Axis rather than Active_DI. It
    /// adds a DI_Start_Valid flag, reset length limits with their own Valid flag and a Mode input,
    /// plus AXIF_no_out, Start_Valid and Dir_out outputs.
    /// </summary>
    [System.Iec61131Lib.FUNCTION_BLOCK]
    [Solvador.Native]
    public class NS_CC_Counter
    {
        [VAR_INPUT("WORD")]
        public ushort AXIF_no;

        [VAR_INPUT("WORD")]
        public ushort Active_Axis;

        [VAR_INPUT("BOOL")]
        public bool Enable;

        [VAR_INPUT("BOOL")]
        public bool DI_Start_Valid;

        [VAR_INPUT("BOOL")]
        public bool Start;

        [VAR_INPUT("BOOL")]
        public bool DI_Reset_Valid_Level;

        [VAR_INPUT("BOOL")]
        public bool DI_Reset_Valid_DEdge;

        [VAR_INPUT("BOOL")]
        public bool DI_Reset_Valid_UEdge;

        [VAR_INPUT("WORD")]
        public ushort DI_Reset_No;

        [VAR_INPUT("BOOL")]
        public bool DI_Reset_Len_Valid;

        /// <summary>
        /// DI_Reset_Len_Min and DI_Reset_Len_Max are unsigned 16-bit, so each limit lies between 0
        /// and 65535.
        /// </summary>
        [VAR_INPUT("WORD")]
        public ushort DI_Reset_Len_Min;

        [VAR_INPUT("WORD")]
        public ushort DI_Reset_Len_Max;

        [VAR_INPUT("BOOL")]
        public bool Reset;

        [VAR_INPUT("DINT")]
        public float Mode;

        [VAR_INPUT("DINT")]
        public float U_D;

        [VAR_INPUT("BOOL")]
        public bool Count_Cycle_Valid;

        [VAR_INPUT("DINT")]
        public float Count_Cycle;

        [VAR_INPUT("BOOL")]
        public bool Set_Count_Valid;

        [VAR_INPUT("DINT")]
        public float Set_Count;

        [VAR_OUTPUT("WORD")]
        public ushort AXIF_no_out;

        [VAR_OUTPUT("BOOL")]
        public bool Status;

        [VAR_OUTPUT("BOOL")]
        public bool Valid;

        [VAR_OUTPUT("BOOL")]
        public bool Start_Valid;

        [VAR_OUTPUT("BOOL")]
        public bool Dir_out;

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
