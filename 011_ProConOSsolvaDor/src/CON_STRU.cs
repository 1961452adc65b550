/*
 * Declares a function block that holds a container-state pointer with Drain, Heater, Intake,
 * Level, Temp, string and index fields; its three methods are empty.
 */
using System.Iec61131Lib;

namespace ProConOS_solvaDor
{
    [FUNCTION_BLOCK]
    public class CON_STRU
    {
        /// <summary>
        /// Unmanaged pointer that nothing in this block sets, so a caller must point it at valid
        /// memory before reading through it.
        /// </summary>
        public unsafe Container_Struct_Array* Container_States;

        public bool Drain;

        public bool Heater;

        public bool Intake;

        public short Level;

        public short Temp;

        public IecString80 State_of_container;

        public IecString80 Values_of_container;

        public short INDEX;

        public short Tempold;

        public short Tempold_OPC;

        public short INDEX_OPC;

        /// <summary>
        /// Empty body, so the fields keep their default values.
        /// </summary>
        public void __Init()
        {
        }

        public void __RInit()
        {
        }

        public void rctor()
        {
        }
    }
}
