/*
 * Declares an IEC 61131-3 function block made of tagged public fields. It has one in-out ANY
 * parameter and takes a BOOL input, two LREAL inputs and an ANY input. It yields three BOOL
 * outputs and a UINT code, with no Active or CommandAborted output. Prolog, Change and Epilog
 * override the base class beside __Init and __Process.
 */
namespace com.ixbeza.MotionWorksIEC {
    using System;
    using System.Iec61131Lib;
    using Solvador;

    [FUNCTION_BLOCK]
    [NativeAttribute()]
    internal class Y_CamOut : NordetraNonGeneric {
        
        [VAR_IN_OUT("ANY")]
        public Any Slave = default(Any);
        
        [VAR_INPUT("BOOL")]
        public System.Boolean Execute = default(System.Boolean);
        
        /// <summary>
        /// This LREAL and DisengageWindow are doubles starting at 0.0.
        /// </summary>
        [VAR_INPUT("LREAL")]
        public double DisengagePosition = default(double);
        
        [VAR_INPUT("LREAL")]
        public double DisengageWindow = default(double);
        
        /// <summary>
        /// This ANY sits in VAR_INPUT, not VAR_IN_OUT like Slave.
        /// </summary>
        [VAR_INPUT("ANY")]
        public Any DisengageData = default(Any);
        
        [VAR_OUTPUT("BOOL")]
        public System.Boolean Done = default(System.Boolean);
        
        [VAR_OUTPUT("BOOL")]
        public System.Boolean Busy = default(System.Boolean);
        
        [VAR_OUTPUT("BOOL")]
        public System.Boolean Error = default(System.Boolean);
        
        [VAR_OUTPUT("UINT")]
        public ushort ErrorID = default(ushort);

        public Y_CamOut() {
        }
        
        ~Y_CamOut() {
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
            // Returns true for every argument, null included.
            return true;
        }
    }
}
