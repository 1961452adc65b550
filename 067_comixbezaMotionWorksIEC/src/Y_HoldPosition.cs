/*
 * Declares an IEC 61131-3 function block as tagged public fields. Its interface is one in-out ANY
 * parameter, a BOOL input, five BOOL outputs and a UINT code. Prolog, Change and Epilog override
 * the base class, and __Init and __Process are added.
 */
using System;
using System.Iec61131Lib;
using Solvador;

namespace com.ixbeza.MotionWorksIEC
{
    [FUNCTION_BLOCK]
    [NativeAttribute()]
    internal class Y_HoldPosition : NordetraNonGeneric
    {
        /// <summary>
        /// The VAR_IN_OUT ANY tag lets a variable of any IEC type be bound; the field starts as
        /// default(Any).
        /// </summary>
        [VAR_IN_OUT("ANY")]
        public Any Axis = default(Any);
        
        [VAR_INPUT("BOOL")]
        public System.Boolean Execute = default(System.Boolean);
        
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
        /// A 16-bit unsigned code (0 to 65535), initially 0.
        /// </summary>
        [VAR_OUTPUT("UINT")]
        public ushort ErrorID = default(ushort);
        
        public Y_HoldPosition()
        {
        }

        ~Y_HoldPosition()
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
            // Gives true regardless of o, which is never read.
            return true;
        }
    }
}
