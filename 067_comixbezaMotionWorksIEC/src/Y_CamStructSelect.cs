/*
 * Declares an IEC 61131-3 function block through tagged public fields. It has one in-out ANY
 * parameter and takes a BOOL input and a UDINT input. It yields three BOOL outputs and two UINT
 * outputs. Prolog, Change and Epilog override the base class, and __Init and __Process are added.
 */
namespace com.ixbeza.MotionWorksIEC {
    using System;
    using System.Iec61131Lib;
    using Solvador;

    [FUNCTION_BLOCK]
    [NativeAttribute()]
    internal class Y_CamStructSelect : NordetraNonGeneric {
        
        [VAR_IN_OUT("ANY")]
        public Any CamTable = default(Any);
        
        [VAR_INPUT("BOOL")]
        public System.Boolean Execute = default(System.Boolean);
        
        /// <summary>
        /// UDINT is the 32-bit unsigned IEC type, matching uint, with a range of 0 to 4294967295;
        /// the field starts at 0.
        /// </summary>
        [VAR_INPUT("UDINT")]
        public uint BlockSize = default(uint);
        
        [VAR_OUTPUT("BOOL")]
        public System.Boolean Done = default(System.Boolean);
        
        [VAR_OUTPUT("BOOL")]
        public System.Boolean Busy = default(System.Boolean);
        
        [VAR_OUTPUT("BOOL")]
        public System.Boolean Error = default(System.Boolean);
        
        [VAR_OUTPUT("UINT")]
        public ushort ErrorID = default(ushort);
        
        /// <summary>
        /// A second UINT output besides ErrorID, starting at 0.
        /// </summary>
        [VAR_OUTPUT("UINT")]
        public ushort CamTableID = default(ushort);

        public Y_CamStructSelect() {
        }
        
        ~Y_CamStructSelect() {
        }

        [ManagedAttribute()]
        public void __Init() {
        }

        public void __Process() {
        }

        public override void Change(object o) {
        }

        public override void Epilog(object o) {
        }

        public override bool Prolog(object o) {
            // Gives true for any o.
            return true;
        }
    }
}
