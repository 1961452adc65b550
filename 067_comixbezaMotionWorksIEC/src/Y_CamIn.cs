/*
 * Declares an IEC 61131-3 function block whose public fields, tagged with IEC sections and types,
 * form its interface. It has two in-out ANY parameters and takes two BOOL inputs, a UINT input,
 * two LREAL inputs and one ANY input. It yields six BOOL outputs and a UINT code. Prolog, Change
 * and Epilog override the base class, and __Init and __Process are added.
 */
namespace com.ixbeza.MotionWorksIEC {
    using System;
    using System.Iec61131Lib;
    using Solvador;

    [FUNCTION_BLOCK]
    [NativeAttribute()]
    internal class Y_CamIn : NordetraNonGeneric {
        
        /// <summary>
        /// Master and Slave are both VAR_IN_OUT ANY, so each can bind a variable of any IEC type;
        /// both start as default(Any).
        /// </summary>
        [VAR_IN_OUT("ANY")]
        public Any Master = default(Any);
        
        [VAR_IN_OUT("ANY")]
        public Any Slave = default(Any);
        
        [VAR_INPUT("BOOL")]
        public System.Boolean Execute = default(System.Boolean);
        
        /// <summary>
        /// UINT input held as ushort, 0 to 65535, starting at 0.
        /// </summary>
        [VAR_INPUT("UINT")]
        public ushort CamTableID = default(ushort);
        
        [VAR_INPUT("LREAL")]
        public double EngagePosition = default(double);
        
        [VAR_INPUT("LREAL")]
        public double EngageWindow = default(double);
        
        /// <summary>
        /// Unlike Master and Slave, this ANY is in the VAR_INPUT section rather than VAR_IN_OUT.
        /// </summary>
        [VAR_INPUT("ANY")]
        public Any EngageData = default(Any);
        
        [VAR_INPUT("BOOL")]
        public System.Boolean Periodic = default(System.Boolean);
        
        [VAR_OUTPUT("BOOL")]
        public System.Boolean InSync = default(System.Boolean);
        
        [VAR_OUTPUT("BOOL")]
        public System.Boolean Busy = default(System.Boolean);
        
        [VAR_OUTPUT("BOOL")]
        public System.Boolean Active = default(System.Boolean);
        
        [VAR_OUTPUT("BOOL")]
        public System.Boolean CommandAborted = default(System.Boolean);
        
        [VAR_OUTPUT("BOOL")]
        public System.Boolean Error = default(System.Boolean);
        
        [VAR_OUTPUT("UINT")]
        public ushort ErrorID = default(ushort);
        
        /// <summary>
        /// A second status BOOL alongside InSync, starting false.
        /// </summary>
        [VAR_OUTPUT("BOOL")]
        public System.Boolean EndOfProfile = default(System.Boolean);

        public Y_CamIn() {
        }
        
        ~Y_CamIn() {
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
