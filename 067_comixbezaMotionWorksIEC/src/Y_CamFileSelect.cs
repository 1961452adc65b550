/*
 * Declares an IEC 61131-3 function block through tagged public fields. It has no in-out parameter
 * and takes a STRING input and a BOOL input. It yields three BOOL outputs, two UINT outputs and
 * two LREAL outputs. Prolog, Change and Epilog override the base class, and __Init and __Process
 * are added.
 */
namespace com.ixbeza.MotionWorksIEC {
    using System;
    using System.Iec61131Lib;
    using Solvador;

    [FUNCTION_BLOCK]
    [NativeAttribute()]
    internal class Y_CamFileSelect : NordetraNonGeneric {
        
        /// <summary>
        /// Tagged as IEC STRING but typed IecString80; the field starts as default(IecString80).
        /// </summary>
        [VAR_INPUT("STRING")]
        public IecString80 File = default(IecString80);
        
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
        
        /// <summary>
        /// A second UINT output besides ErrorID, a ushort (0 to 65535) that starts at 0.
        /// </summary>
        [VAR_OUTPUT("UINT")]
        public ushort CamTableID = default(ushort);
        
        /// <summary>
        /// This LREAL output and SlaveCycle are doubles that start at 0.0.
        /// </summary>
        [VAR_OUTPUT("LREAL")]
        public double MasterCycle = default(double);
        
        [VAR_OUTPUT("LREAL")]
        public double SlaveCycle = default(double);

        public Y_CamFileSelect() {
        }
        
        ~Y_CamFileSelect() {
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
            // Returns true regardless of o.
            return true;
        }
    }
}
