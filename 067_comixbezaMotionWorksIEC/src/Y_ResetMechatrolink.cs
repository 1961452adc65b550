/*
 * Declares an IEC 61131-3 function block whose interface is one BOOL input, three BOOL outputs and
 * a UINT code, with no in-out parameter. The class overrides Prolog, Change and Epilog from its
 * base and adds __Init and __Process; only __Init carries ManagedAttribute.
 */
using System;
using System.Iec61131Lib;
using Solvador;

namespace com.ixbeza.MotionWorksIEC
{
    [FUNCTION_BLOCK]
    [NativeAttribute()]
    internal class Y_ResetMechatrolink : NordetraNonGeneric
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
        /// A ushort code with a range of 0 to 65535, initially 0.
        /// </summary>
        [VAR_OUTPUT("UINT")]
        public ushort ErrorID = default(ushort);
        
        public Y_ResetMechatrolink()
        {
        }

        ~Y_ResetMechatrolink()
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
            // Returns true for any o, null included.
            return true;
        }
    }
}
