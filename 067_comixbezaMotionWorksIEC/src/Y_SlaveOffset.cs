/*
 * Declares an IEC 61131-3 function block made of tagged public fields. It has two in-out ANY
 * parameters and takes a BOOL input, five LREAL inputs and two INT inputs. It yields five BOOL
 * outputs and a UINT code, matching the shape of Y_CamScale and Y_CamShift with Offset as the
 * first LREAL. Prolog, Change and Epilog override the base class.
 */
namespace com.ixbeza.MotionWorksIEC {
    using System;
    using System.Iec61131Lib;
    using Solvador;

    [FUNCTION_BLOCK]
    [NativeAttribute()]
    internal class Y_SlaveOffset : NordetraNonGeneric {
        
        /// <summary>
        /// Master and Slave are in-out ANY parameters that bind any IEC type and start as
        /// default(Any).
        /// </summary>
        [VAR_IN_OUT("ANY")]
        public Any Master = default(Any);
        
        [VAR_IN_OUT("ANY")]
        public Any Slave = default(Any);
        
        [VAR_INPUT("BOOL")]
        public System.Boolean Execute = default(System.Boolean);
        
        /// <summary>
        /// Offset and the LREAL inputs MasterDistance through EndPosition are doubles that start at
        /// 0.0.
        /// </summary>
        [VAR_INPUT("LREAL")]
        public double Offset = default(double);
        
        /// <summary>
        /// AdjustMode and BufferMode are 16-bit signed INTs (-32768 to 32767), both starting at 0.
        /// </summary>
        [VAR_INPUT("INT")]
        public short AdjustMode = default(short);
        
        [VAR_INPUT("LREAL")]
        public double MasterDistance = default(double);
        
        [VAR_INPUT("LREAL")]
        public double Duration = default(double);
        
        [VAR_INPUT("LREAL")]
        public double StartPosition = default(double);
        
        [VAR_INPUT("LREAL")]
        public double EndPosition = default(double);
        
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
        /// A 16-bit unsigned code, 0 to 65535, starting at 0.
        /// </summary>
        [VAR_OUTPUT("UINT")]
        public ushort ErrorID = default(ushort);

        public Y_SlaveOffset() {
        }
        
        ~Y_SlaveOffset() {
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
            // Gives true regardless of o, which is not read.
            return true;
        }
    }
}
