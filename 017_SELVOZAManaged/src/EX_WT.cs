/*
 * Declares a function block with a large set of inputs, most of them CH1/CH2 pairs, mixing INT
 * fields held in Int16 with WORD fields held in ushort. Its outputs are further paired and single
 * INT values, one WORD value and the usual status and error fields. __Init and __Process are
 * empty, so nothing here derives any output from the inputs.
 */
using System;

using System.Iec61131Lib;

namespace SELVOZA.Managed
{
    [System.Iec61131Lib.FUNCTION_BLOCK]
    [Solvador.Native]
    public class EX_WT
    {
        [VAR_INPUT("WORD")]
        public ushort WT_ID;

        [VAR_INPUT("BOOL")]
        public bool Enable;

        /// <summary>
        /// INT maps to Int16, a signed 16-bit type, so these inputs range from -32768 to 32767. A
        /// value such as 40000 cannot be held in them.
        /// </summary>
        [VAR_INPUT("INT")]
        public Int16 CH1_Value_1;

        [VAR_INPUT("INT")]
        public Int16 CH2_Value_1;


        [VAR_INPUT("INT")]
        public Int16 CH1_Value_2;

        [VAR_INPUT("INT")]
        public Int16 CH2_Value_2;


        [VAR_INPUT("INT")]
        public Int16 CH1_Value_3;

        [VAR_INPUT("INT")]
        public Int16 CH2_Value_3;


        /// <summary>
        /// WORD maps to ushort, an unsigned 16-bit type, so these inputs run from 0 to 65535 and
        /// cannot be negative, unlike the INT inputs above.
        /// </summary>
        [VAR_INPUT("WORD")]
        public ushort Value_4;
        [VAR_INPUT("WORD")]
        public ushort Value_5;


        [VAR_INPUT("WORD")]
        public ushort CH1_Value_6;
        [VAR_INPUT("WORD")]
        public ushort CH2_Value_6;


        [VAR_INPUT("WORD")]
        public ushort CH1_Value_7;
        [VAR_INPUT("WORD")]
        public ushort CH2_Value_7;


        [VAR_INPUT("WORD")]
        public ushort CH1_Value_8;
        [VAR_INPUT("WORD")]
        public ushort CH2_Value_8;


        [VAR_INPUT("WORD")]
        public ushort CH1_Value_9;        
        [VAR_INPUT("WORD")]
        public ushort CH2_Value_9;


        [VAR_INPUT("WORD")]
        public ushort Value_10;
        [VAR_INPUT("WORD")]
        public ushort Value_11;

        [VAR_INPUT("WORD")]
        public ushort CH1_Value_12;
        [VAR_INPUT("WORD")]
        public ushort CH2_Value_12;


        [VAR_INPUT("INT")]
        public Int16 CH1_Value_13;
        [VAR_INPUT("INT")]
        public Int16 CH2_Value_13;

        [VAR_INPUT("INT")]
        public Int16 CH1_Value_14;
        [VAR_INPUT("INT")]
        public Int16 CH2_Value_14;
     




        [VAR_INPUT("WORD")]
        public ushort CH1_Value_15;
        [VAR_INPUT("WORD")]
        public ushort CH2_Value_15;



        
        /// <summary>
        /// The outputs start here. Nothing in the C# bodies assigns them, so they read 0 after
        /// managed construction.
        /// </summary>
        [VAR_OUTPUT("INT")]
        public Int16 CH1_Value_20;
        [VAR_OUTPUT("INT")]
        public Int16 CH2_Value_20;

        [VAR_OUTPUT("INT")]
        public Int16 Value_21;

        [VAR_OUTPUT("INT")]
        public Int16 CH1_Value_22;
        [VAR_OUTPUT("INT")]
        public Int16 CH2_Value_22;


        [VAR_OUTPUT("INT")]
        public Int16 CH1_Value_23;
        [VAR_OUTPUT("INT")]
        public Int16 CH2_Value_23;


        /// <summary>
        /// Apart from ErrorID, this is the only WORD output; every other numbered output is INT.
        /// </summary>
        [VAR_OUTPUT("WORD")]
        public ushort Value_24;

        [VAR_OUTPUT("BOOL")]
        public bool Status;

        [VAR_OUTPUT("BOOL")]
        public bool Valid;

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
