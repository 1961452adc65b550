/*
 * Declares an IEC 61131-3 function block through public fields tagged with their IEC section and
 * type. The interface has one in-out ANY parameter, a BOOL input, six LREAL inputs, two INT
 * inputs, five BOOL outputs and a UINT output. Its first BOOL output is named InTorque, where the
 * other blocks here use Done. Prolog, Change and Epilog override the base class, and __Init and
 * __Process are added.
 */
namespace com.ixbeza.MotionWorksIEC {
    using System;
    using System.Iec61131Lib;
    using Solvador;

    [FUNCTION_BLOCK]
    [NativeAttribute()]
    internal class MC_TorqueControl : NordetraNonGeneric {
        
        /// <summary>
        /// The VAR_IN_OUT ANY tag allows any IEC type to be bound; the field starts as
        /// default(Any).
        /// </summary>
        [VAR_IN_OUT("ANY")]
        public Any Axis = default(Any);
        
        [VAR_INPUT("BOOL")]
        public System.Boolean Execute = default(System.Boolean);
        
        /// <summary>
        /// LREAL maps to double; this input and the five LREAL inputs after it all start at 0.0.
        /// </summary>
        [VAR_INPUT("LREAL")]
        public double Torque = default(double);
        
        [VAR_INPUT("LREAL")]
        public double TorqueRamp = default(double);
        
        [VAR_INPUT("LREAL")]
        public double Velocity = default(double);
        
        [VAR_INPUT("LREAL")]
        public double Acceleration = default(double);
        
        [VAR_INPUT("LREAL")]
        public double Deceleration = default(double);
        
        [VAR_INPUT("LREAL")]
        public double Jerk = default(double);
        
        /// <summary>
        /// This INT and the BufferMode INT below are 16-bit signed (-32768 to 32767) and start at
        /// 0.
        /// </summary>
        [VAR_INPUT("INT")]
        public short Direction = default(short);
        
        [VAR_INPUT("INT")]
        public short BufferMode = default(short);
        
        [VAR_OUTPUT("BOOL")]
        public System.Boolean InTorque = default(System.Boolean);
        
        [VAR_OUTPUT("BOOL")]
        public System.Boolean Busy = default(System.Boolean);
        
        [VAR_OUTPUT("BOOL")]
        public System.Boolean Active = default(System.Boolean);
        
        [VAR_OUTPUT("BOOL")]
        public System.Boolean CommandAborted = default(System.Boolean);
        
        [VAR_OUTPUT("BOOL")]
        public System.Boolean Error = default(System.Boolean);
        
        /// <summary>
        /// A 16-bit unsigned code (0 to 65535) that starts at 0.
        /// </summary>
        [VAR_OUTPUT("UINT")]
        public ushort ErrorID = default(ushort);

        public MC_TorqueControl() {
        }
        
        ~MC_TorqueControl() {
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
            // Returns true for any argument, since o is never read.
            return true;
        }
    }
}
