/*
 * Declares the transmit counterpart of the RPDO block. Its Data, a UDINT held in a UInt32, is an
 * input beside Index and DataType. The outputs are the number, Done, Busy, Active, Error and a
 * UDINT ErrorID. The empty method bodies set none of these outputs.
 */
using System;

using System.Iec61131Lib;

namespace SELVOZA.Managed
{
    [System.Iec61131Lib.FUNCTION_BLOCK]
    [Solvador.Native]
    public class NS_CC_CANopen_TPDO
    {
        [VAR_INPUT("WORD")]
        public ushort AXIF_no;

        [VAR_INPUT("BOOL")]
        public bool Enable;

        [VAR_INPUT("WORD")]
        public ushort Index;

        [VAR_INPUT("WORD")]
        public ushort DataType;

        [VAR_INPUT("UDINT")]
        public UInt32 Data;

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
