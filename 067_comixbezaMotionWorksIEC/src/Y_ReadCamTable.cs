/*
 * Declares an IEC 61131-3 function block made of tagged public fields. It has one in-out ANY
 * parameter and takes a BOOL input, a UINT input and three UDINT inputs. It yields three BOOL
 * outputs and a UINT code. Prolog, Change and Epilog override the base class, and __Init and
 * __Process are added.
 */
namespace com.ixbeza.MotionWorksIEC {
    using System;
    using System.Iec61131Lib;
    using Solvador;

    [FUNCTION_BLOCK]
    [NativeAttribute()]
    internal class Y_ReadCamTable : NordetraNonGeneric {
        
        /// <summary>
        /// An in-out ANY parameter that may bind any IEC type, starting as default(Any).
        /// </summary>
        [VAR_IN_OUT("ANY")]
        public Any Data = default(Any);
        
        [VAR_INPUT("BOOL")]
        public System.Boolean Execute = default(System.Boolean);
        
        [VAR_INPUT("UINT")]
        public ushort CamTableID = default(ushort);
        
        /// <summary>
        /// StartIndex, EndIndex and BlockSize are UDINT values held as uint, 0 to 4294967295, all
        /// starting at 0.
        /// </summary>
        [VAR_INPUT("UDINT")]
        public uint StartIndex = default(uint);
        
        [VAR_INPUT("UDINT")]
        public uint EndIndex = default(uint);
        
        [VAR_INPUT("UDINT")]
        public uint BlockSize = default(uint);
        
        [VAR_OUTPUT("BOOL")]
        public System.Boolean Done = default(System.Boolean);
        
        [VAR_OUTPUT("BOOL")]
        public System.Boolean Busy = default(System.Boolean);
        
        [VAR_OUTPUT("BOOL")]
        public System.Boolean Error = default(System.Boolean);
        
        [VAR_OUTPUT("UINT")]
        public ushort ErrorID = default(ushort);

        public Y_ReadCamTable() {
        }
        
        ~Y_ReadCamTable() {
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
