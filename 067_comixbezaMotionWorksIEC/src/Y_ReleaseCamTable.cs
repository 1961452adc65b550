/*
 * Declares an IEC 61131-3 function block with no in-out parameter. It takes a BOOL input and a
 * UINT input and yields three BOOL outputs and a UINT code. Prolog, Change and Epilog override the
 * base class, and __Init and __Process are added.
 */
namespace com.ixbeza.MotionWorksIEC {
    using System;
    using System.Iec61131Lib;
    using Solvador;

    [FUNCTION_BLOCK]
    [NativeAttribute()]
    internal class Y_ReleaseCamTable : NordetraNonGeneric {
        
        [VAR_INPUT("BOOL")]
        public System.Boolean Execute = default(System.Boolean);
        
        /// <summary>
        /// A ushort input limited to 0 to 65535, starting at 0.
        /// </summary>
        [VAR_INPUT("UINT")]
        public ushort CamTableID = default(ushort);
        
        [VAR_OUTPUT("BOOL")]
        public System.Boolean Done = default(System.Boolean);
        
        [VAR_OUTPUT("BOOL")]
        public System.Boolean Busy = default(System.Boolean);
        
        [VAR_OUTPUT("BOOL")]
        public System.Boolean Error = default(System.Boolean);
        
        [VAR_OUTPUT("UINT")]
        public ushort ErrorID = default(ushort);

        public Y_ReleaseCamTable() {
        }
        
        ~Y_ReleaseCamTable() {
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
            // Gives true for any argument, since o is not read.
            return true;
        }
    }
}
