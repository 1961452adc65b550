/*
 * Declares the SDO write block, which mirrors NS_CC_CANopen_SDO_Read: Count and Data move from
 * outputs to inputs, next to Index and SubIndex. First_Done, Busy, Active and the UDINT error stay
 * outputs. Data is a single UInt32, so each call carries at most 32 bits. Both methods are empty.
 */
using System;

using System.Iec61131Lib;

namespace SELVOZA.Managed
{
    [System.Iec61131Lib.FUNCTION_BLOCK]
    [Solvador.Native]
    public class NS_CC_CANopen_SDO_Write
    {
        [VAR_INPUT("WORD")]
        public ushort AXIF_no;

        [VAR_INPUT("BOOL")]
        public bool Execute;

        [VAR_INPUT("WORD")]
        public ushort Index;

        [VAR_INPUT("WORD")]
        public ushort SubIndex;

        [VAR_INPUT("WORD")]
        public ushort Count;

        [VAR_INPUT("UDINT")]
        public UInt32 Data;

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

        public void __Init()
        {
        }

        public void __Process()
        {
        }
    }
}
