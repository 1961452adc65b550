/*
 * Declares an IEC 61131-3 function block through tagged public fields. It has one in-out ANY
 * parameter and a BOOL input, and it yields three BOOL outputs and a UINT code, with no Active or
 * CommandAborted output. Prolog, Change and Epilog override the base class beside __Init and
 * __Process.
 */
namespace com.ixbeza.MotionWorksIEC {
    using System;
    using System.Iec61131Lib;
    using Solvador;

    [FUNCTION_BLOCK]
    [NativeAttribute()]
    internal class Y_ResetAbsoluteEncoder : NordetraNonGeneric {
        
        /// <summary>
        /// An in-out ANY parameter that accepts any IEC type, starting as default(Any).
        /// </summary>
        [VAR_IN_OUT("ANY")]
        public Any Axis = default(Any);
        
        [VAR_INPUT("BOOL")]
        public System.Boolean Execute = default(System.Boolean);
        
        [VAR_OUTPUT("BOOL")]
        public System.Boolean Done = default(System.Boolean);
        
        [VAR_OUTPUT("BOOL")]
        public System.Boolean Busy = default(System.Boolean);
        
        [VAR_OUTPUT("BOOL")]
        public System.Boolean Error = default(System.Boolean);
        
        [VAR_OUTPUT("UINT")]
        public ushort ErrorID = default(ushort);

        public Y_ResetAbsoluteEncoder() {
        }
        
        ~Y_ResetAbsoluteEncoder() {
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
            // Returns true for every o.
            return true;
        }
    }
}
