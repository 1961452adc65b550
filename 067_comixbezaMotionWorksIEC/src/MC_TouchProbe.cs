/*
 * Declares an IEC 61131-3 function block as public fields tagged with IEC sections and types. It
 * takes two in-out ANY parameters, two BOOL inputs and two LREAL inputs. It yields four BOOL
 * outputs, a UINT code and an LREAL output, and it has no Active output. Prolog, Change and Epilog
 * override the base class, alongside the added __Init and __Process.
 */
namespace com.ixbeza.MotionWorksIEC {
    using System;
    using System.Iec61131Lib;
    using Solvador;

    [FUNCTION_BLOCK]
    [NativeAttribute()]
    internal class MC_TouchProbe : NordetraNonGeneric {
        
        [VAR_IN_OUT("ANY")]
        public Any Axis = default(Any);
        
        /// <summary>
        /// This is a second VAR_IN_OUT ANY parameter, so two variables of any IEC type are bound,
        /// each starting as default(Any).
        /// </summary>
        [VAR_IN_OUT("ANY")]
        public Any TriggerInput = default(Any);
        
        [VAR_INPUT("BOOL")]
        public System.Boolean Execute = default(System.Boolean);
        
        [VAR_INPUT("BOOL")]
        public System.Boolean WindowOnly = default(System.Boolean);
        
        /// <summary>
        /// This LREAL input and LastPosition below are 64-bit doubles that start at 0.0.
        /// </summary>
        [VAR_INPUT("LREAL")]
        public double FirstPosition = default(double);
        
        [VAR_INPUT("LREAL")]
        public double LastPosition = default(double);
        
        [VAR_OUTPUT("BOOL")]
        public System.Boolean Done = default(System.Boolean);
        
        [VAR_OUTPUT("BOOL")]
        public System.Boolean Busy = default(System.Boolean);
        
        [VAR_OUTPUT("BOOL")]
        public System.Boolean CommandAborted = default(System.Boolean);
        
        [VAR_OUTPUT("BOOL")]
        public System.Boolean Error = default(System.Boolean);
        
        [VAR_OUTPUT("UINT")]
        public ushort ErrorID = default(ushort);
        
        /// <summary>
        /// The only LREAL output, a double that starts at 0.0.
        /// </summary>
        [VAR_OUTPUT("LREAL")]
        public double RecordedPosition = default(double);

        public MC_TouchProbe() {
        }
        
        ~MC_TouchProbe() {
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
            // Gives true for every o, null included.
            return true;
        }
    }
}
