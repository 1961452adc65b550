/*
 * Declares a function block enabled by the level of an Enable input rather than by Execute. It
 * takes a WORD number, Index and DataType, and returns handshake flags, a UDINT error and a UDINT
 * Data value. The empty bodies assign none of these outputs.
 */
using System;

using System.Iec61131Lib;

namespace SELVOZA.Managed
{
    [System.Iec61131Lib.FUNCTION_BLOCK]
    [Solvador.Native]
    public class NS_CC_CANopen_RPDO
    {
        [VAR_INPUT("WORD")]
        public ushort AXIF_no;

        [VAR_INPUT("BOOL")]
        public bool Enable;

        [VAR_INPUT("WORD")]
        public ushort Index;

        [VAR_INPUT("WORD")]
        public ushort DataType;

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

        /// <summary>
        /// Data is a fixed 32-bit UInt32, whatever DataType is set to.
        /// </summary>
        [VAR_OUTPUT("UDINT")]
        public UInt32 Data;

        public void __Init()
        {
        }

        public void __Process()
        {
        }
    }
}
