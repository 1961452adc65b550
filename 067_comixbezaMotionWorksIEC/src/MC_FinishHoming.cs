/*
 * Declares an IEC 61131-3 function block as a class whose public fields are its interface, each
 * tagged with its IEC type: one in-out ANY parameter, a BOOL and an INT input, five BOOL outputs
 * and a UINT output. The class overrides Prolog, Change and Epilog from its base and adds __Init
 * and __Process; only Prolog returns a value.
 */
namespace com.ixbeza.MotionWorksIEC {
    using System;
    using System.Iec61131Lib;
    using Solvador;

    [FUNCTION_BLOCK]
    [NativeAttribute()]
    internal class MC_FinishHoming : NordetraNonGeneric {
        
        [VAR_IN_OUT("ANY")]
        public Any Axis = default(Any);
        
        [VAR_INPUT("BOOL")]
        public System.Boolean Execute = default(System.Boolean);
        
        /// <summary>
        /// INT is the 16-bit signed IEC type, matching short, so valid values run from -32768 to
        /// 32767; the field starts at 0.
        /// </summary>
        [VAR_INPUT("INT")]
        public short BufferMode = default(short);
        
        [VAR_OUTPUT("BOOL")]
        public System.Boolean Done = default(System.Boolean);
        
        [VAR_OUTPUT("BOOL")]
        public System.Boolean Busy = default(System.Boolean);
        
        [VAR_OUTPUT("BOOL")]
        public System.Boolean Active = default(System.Boolean);
        
        [VAR_OUTPUT("BOOL")]
        public System.Boolean CommandAborted = default(System.Boolean);
        
        [VAR_OUTPUT("BOOL")]
        public System.Boolean Error = default(System.Boolean);
        
        /// <summary>
        /// UINT is the 16-bit unsigned IEC type, matching ushort, with a range of 0 to 65535 and a
        /// starting value of 0.
        /// </summary>
        [VAR_OUTPUT("UINT")]
        public ushort ErrorID = default(ushort);

        public MC_FinishHoming() {
        }
        
        ~MC_FinishHoming() {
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

        /// <summary>
        /// Gives true for every argument, null included, because o is never read.
        /// </summary>
        public override bool Prolog(object o) {
            return true;
        }
    }
}
