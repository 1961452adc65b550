/*
 * Declares an IEC 61131-3 function block with no in-out parameter. It takes a single BOOL input
 * and yields three BOOL outputs and a UINT code. Its using directives sit outside the namespace,
 * unlike most files here. Prolog, Change and Epilog override the base class, and __Init and
 * __Process are added.
 */
using System;
using System.Iec61131Lib;
using Solvador;

namespace com.ixbeza.MotionWorksIEC
{
    [FUNCTION_BLOCK]
    [NativeAttribute()]
    internal class Y_ClearAlarms : NordetraNonGeneric
    {
        [VAR_INPUT("BOOL")]
        public System.Boolean Execute = default(System.Boolean);
        
        [VAR_OUTPUT("BOOL")]
        public System.Boolean Done = default(System.Boolean);
        
        [VAR_OUTPUT("BOOL")]
        public System.Boolean Busy = default(System.Boolean);
        
        [VAR_OUTPUT("BOOL")]
        public System.Boolean Error = default(System.Boolean);
        
        /// <summary>
        /// UINT maps to ushort, 0 to 65535, starting at 0.
        /// </summary>
        [VAR_OUTPUT("UINT")]
        public ushort ErrorID = default(ushort);
        
        public Y_ClearAlarms()
        {
        }

        ~Y_ClearAlarms()
        {
        }
        
        [ManagedAttribute()]
        public void __Init()
        {
        }
        
        public void __Process()
        {
        }
        
        public override void Change(object o)
        {
        }
        
        public override void Epilog(object o)
        {
        }
        
        public override bool Prolog(object o)
        {
            // Returns true for every argument, null included.
            return true;
        }
    }
}
