/*
 * Declares an IEC 61131-3 function block whose interface is a set of public fields, each tagged
 * with an IEC section and type. There is one in-out ANY parameter, a BOOL input, three INT inputs,
 * four LREAL inputs, five BOOL outputs and a UINT output. Prolog, Change and Epilog override the
 * base class, and __Init and __Process are added beside them.
 */
namespace com.ixbeza.MotionWorksIEC {
    using System;
    using System.Iec61131Lib;
    using Solvador;

    [FUNCTION_BLOCK]
    [NativeAttribute()]
    internal class MC_StepLimitSwitch : NordetraNonGeneric {
        
        /// <summary>
        /// The VAR_IN_OUT section with type ANY lets any IEC data type be bound here; the field
        /// starts as default(Any).
        /// </summary>
        [VAR_IN_OUT("ANY")]
        public Any Axis = default(Any);
        
        [VAR_INPUT("BOOL")]
        public System.Boolean Execute = default(System.Boolean);
        
        /// <summary>
        /// This INT and LimitSwitchMode below are 16-bit signed values (-32768 to 32767), both
        /// starting at 0.
        /// </summary>
        [VAR_INPUT("INT")]
        public short Direction = default(short);
        
        [VAR_INPUT("INT")]
        public short LimitSwitchMode = default(short);
        
        /// <summary>
        /// LREAL is the 64-bit IEC real, held as double; this field and the next three LREAL inputs
        /// all start at 0.0.
        /// </summary>
        [VAR_INPUT("LREAL")]
        public double Velocity = default(double);
        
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
        /// The UINT error code maps to ushort (0 to 65535) and starts at 0.
        /// </summary>
        [VAR_OUTPUT("UINT")]
        public ushort ErrorID = default(ushort);

        public MC_StepLimitSwitch() {
        }
        
        ~MC_StepLimitSwitch() {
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
        /// Returns true for any o, including null, since the argument is not read.
        /// </summary>
        public override bool Prolog(object o) {
            return true;
        }
    }
}
