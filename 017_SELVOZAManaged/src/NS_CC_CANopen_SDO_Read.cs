/*
 * Declares a CANopen SDO read block that takes a WORD number, Execute, Index and SubIndex. It
 * exposes First_Done, Busy and Active, error fields, a WORD Count and a 32-bit Data value. Unlike
 * the NMT blocks, it reports First_Done in place of Done. Its method bodies are empty.
 */
using System;

using System.Iec61131Lib;

namespace SELVOZA.Managed
{
    [Solvador.Native]
    [System.Iec61131Lib.FUNCTION_BLOCK]
    public class NS_CC_CANopen_SDO_Read
    {
        [VAR_INPUT("WORD")]
        public ushort AXIF_no;

        [VAR_INPUT("BOOL")]
        public bool Execute;

        [VAR_INPUT("WORD")]
        public ushort Index;

        [VAR_INPUT("WORD")]
        public ushort SubIndex;



        [VAR_OUTPUT("WORD")]
        public ushort AXIF_no_out;

        [VAR_OUTPUT("BOOL")]
        public bool First_Done;

        [VAR_OUTPUT("BOOL")]
        public bool Busy;

        [VAR_OUTPUT("BOOL")]
        public bool Active;

        [VAR_OUTPUT("BOOL")]
        public bool Error;

        [VAR_OUTPUT("UDINT")]
        public UInt32 ErrorID;

        [VAR_OUTPUT("WORD")]
        public ushort Count;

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
