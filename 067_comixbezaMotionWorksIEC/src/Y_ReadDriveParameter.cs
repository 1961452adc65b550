/*
 * Declares an IEC 61131-3 function block as public fields tagged with their IEC section and type.
 * It has one in-out ANY parameter and takes a BOOL, a UINT and an INT input. It yields three BOOL
 * outputs, a UINT code, a DINT value and an INT. Prolog, Change and Epilog override the base
 * class, and __Init and __Process are added.
 */
using System;
using System.Iec61131Lib;
using Solvador;

namespace com.ixbeza.MotionWorksIEC
{
    [FUNCTION_BLOCK]
    [NativeAttribute()]
    internal class Y_ReadDriveParameter : NordetraNonGeneric
    {
        [VAR_IN_OUT("ANY")]
        public Any Axis = default(Any);
        
        [VAR_INPUT("BOOL")]
        public System.Boolean Execute = default(System.Boolean);
        
        /// <summary>
        /// UINT held as ushort, so only 0 to 65535 can be given; it starts at 0.
        /// </summary>
        [VAR_INPUT("UINT")]
        public ushort ParameterNumber = default(ushort);
        
        /// <summary>
        /// A 16-bit signed input (-32768 to 32767) that starts at 0.
        /// </summary>
        [VAR_INPUT("INT")]
        public short DataTypeOverride = default(short);
        
        [VAR_OUTPUT("BOOL")]
        public System.Boolean Done = default(System.Boolean);
        
        [VAR_OUTPUT("BOOL")]
        public System.Boolean Busy = default(System.Boolean);
        
        [VAR_OUTPUT("BOOL")]
        public System.Boolean Error = default(System.Boolean);
        
        [VAR_OUTPUT("UINT")]
        public ushort ErrorID = default(ushort);
        
        /// <summary>
        /// DINT is the 32-bit signed IEC type, matching int (-2147483648 to 2147483647); the field
        /// starts at 0.
        /// </summary>
        [VAR_OUTPUT("DINT")]
        public int Value = default(int);
        
        [VAR_OUTPUT("INT")]
        public short DataType = default(short);

        public Y_ReadDriveParameter()
        {
        }

        ~Y_ReadDriveParameter()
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
            // Returns true whatever o holds.
            return true;
        }
    }
}
