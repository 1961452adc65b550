/*
 * Declares an IEC 61131-3 function block whose single input is a BOOL named Enable rather than
 * Execute. It yields three BOOL outputs, with Valid in place of Done, plus a UINT code and a UDINT
 * value. Prolog, Change and Epilog override the base class beside __Init and __Process.
 */
using System;
using System.Iec61131Lib;
using Solvador;

namespace com.ixbeza.MotionWorksIEC
{
    [FUNCTION_BLOCK]
    [NativeAttribute()]
    internal class Y_ReadAlarm : NordetraNonGeneric
    {
        [VAR_INPUT("BOOL")]
        public System.Boolean Enable = default(System.Boolean);
        
        [VAR_OUTPUT("BOOL")]
        public System.Boolean Valid = default(System.Boolean);
        
        [VAR_OUTPUT("BOOL")]
        public System.Boolean Busy = default(System.Boolean);
        
        [VAR_OUTPUT("BOOL")]
        public System.Boolean Error = default(System.Boolean);
        
        [VAR_OUTPUT("UINT")]
        public ushort ErrorID = default(ushort);
        
        /// <summary>
        /// UDINT maps to uint, 0 to 4294967295, so this output is wider than the UINT ErrorID; it
        /// starts at 0.
        /// </summary>
        [VAR_OUTPUT("UDINT")]
        public uint AlarmID = default(uint);

        public Y_ReadAlarm()
        {
        }

        ~Y_ReadAlarm()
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
            // Returns true for any o.
            return true;
        }
    }
}
