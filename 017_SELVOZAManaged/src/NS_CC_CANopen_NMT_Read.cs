/*
 * Declares a CANopen NMT function block. It takes a WORD number and an Execute flag, and exposes
 * that number as an output together with handshake flags, a UDINT error code and one BOOL per NMT
 * command. Both methods are empty, so managed execution sets no output.
 */
using System;

using System.Iec61131Lib;

namespace SELVOZA.Managed
{
    [Solvador.Native]
    [System.Iec61131Lib.FUNCTION_BLOCK]
    public class NS_CC_CANopen_NMT_Read
    {
        [VAR_INPUT("WORD")]
        public ushort AXIF_no;

        [VAR_INPUT("BOOL")]
        public bool Execute;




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

        /// <summary>
        /// UDINT maps to UInt32, so this error code is 32 bits wide, unlike the WORD ErrorID on the
        /// I/O blocks.
        /// </summary>
        [VAR_OUTPUT("UDINT")]
        public UInt32 ErrorID;

        [VAR_OUTPUT("BOOL")]
        public bool NMT_Start_Node;

        [VAR_OUTPUT("BOOL")]
        public bool NMT_Stop_Node;

        [VAR_OUTPUT("BOOL")]
        public bool NMT_Enter_PreOperational;

        [VAR_OUTPUT("BOOL")]
        public bool NMT_Reset_Node;

        [VAR_OUTPUT("BOOL")]
        public bool NMT_Reset_Comunication;

        public void __Init()
        {
        }

        public void __Process()
        {
        }
    }
}
