/*
 * Declares the write counterpart of NS_CC_CANopen_NMT_Read. The five NMT command flags that the
 * read block reports as outputs are inputs here, next to the WORD number and Execute. The outputs
 * are the number, the Done, Busy and Active flags and a UDINT error. Its empty method bodies
 * assign nothing.
 */
using System;

using System.Iec61131Lib;

namespace SELVOZA.Managed
{
    [System.Iec61131Lib.FUNCTION_BLOCK]
    [Solvador.Native]
    public class NS_CC_CANopen_NMT_Write
    {
        [VAR_INPUT("WORD")]
        public ushort AXIF_no;

        [VAR_INPUT("BOOL")]
        public bool Execute;

        [VAR_INPUT("BOOL")]
        public bool NMT_Start_Node;

        [VAR_INPUT("BOOL")]
        public bool NMT_Stop_Node;

        [VAR_INPUT("BOOL")]
        public bool NMT_Enter_PreOperational;

        [VAR_INPUT("BOOL")]
        public bool NMT_Reset_Node;

        [VAR_INPUT("BOOL")]
        public bool NMT_Reset_Comunication;

        [VAR_OUTPUT("WORD")]
        public ushort AXIF_no_out;

        [VAR_OUTPUT("BOOL")]
        public bool Done;

        [VAR_OUTPUT("BOOL")]
        public bool Busy;

        [VAR_OUTPUT("BOOL")]
        public bool Active;

        [VAR_OUTPUT("BOOL")]
        public bool Error;

        [VAR_OUTPUT("UDINT")]
        public UInt32 ErrorID;

        public void __Init()
        {
        }

        public void __Process()
        {
        }
    }
}
