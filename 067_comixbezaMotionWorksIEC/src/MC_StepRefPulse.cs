/*
 * Declares an IEC 61131-3 function block as a class of public fields tagged with IEC sections and
 * types. Its interface has one in-out ANY parameter, a BOOL input, two INT inputs, five LREAL
 * inputs, five BOOL outputs and a UINT output. The class overrides Prolog, Change and Epilog from
 * its base and adds __Init and __Process.
 */
namespace com.ixbeza.MotionWorksIEC {
    using System;
    using System.Iec61131Lib;
    using Solvador;

    [FUNCTION_BLOCK]
    [NativeAttribute()]
    internal class MC_StepRefPulse : NordetraNonGeneric {
        
        /// <summary>
        /// The in-out ANY tag means the bound variable may be of any IEC type; the field starts as
        /// default(Any).
        /// </summary>
        [VAR_IN_OUT("ANY")]
        public Any Axis = default(Any);
        
        [VAR_INPUT("BOOL")]
        public System.Boolean Execute = default(System.Boolean);
        
        /// <summary>
        /// INT maps to short, so Direction, like BufferMode further down, holds -32768 to 32767 and
        /// starts at 0.
        /// </summary>
        [VAR_INPUT("INT")]
        public short Direction = default(short);
        
        /// <summary>
        /// Each LREAL input from here to DistanceLimit is a 64-bit double that starts at 0.0.
        /// </summary>
        [VAR_INPUT("LREAL")]
        public double Velocity = default(double);
        
        [VAR_INPUT("LREAL")]
        public double SetPosition = default(double);
        
        [VAR_INPUT("LREAL")]
        public double TorqueLimit = default(double);
        
        [VAR_INPUT("LREAL")]
        public double TimeLimit = default(double);
        
        [VAR_INPUT("LREAL")]
        public double DistanceLimit = default(double);
        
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
        /// The UINT error code is a ushort in the range 0 to 65535, starting at 0.
        /// </summary>
        [VAR_OUTPUT("UINT")]
        public ushort ErrorID = default(ushort);

        public MC_StepRefPulse() {
        }
        
        ~MC_StepRefPulse() {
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
            // Gives true whatever o holds, null included, because o is not used.
            return true;
        }
    }
}
