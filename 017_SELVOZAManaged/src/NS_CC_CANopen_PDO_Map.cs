/*
 * Declares a function block that takes a WORD number, an Execute flag and an ANY-typed mapping
 * parameter structure. It declares no outputs, and both method bodies are empty.
 */
using System.Iec61131Lib;

namespace SELVOZA.Managed
{
    [Solvador.Native]
    [System.Iec61131Lib.FUNCTION_BLOCK]
    public class NS_CC_CANopen_PDO_Map
    {
        [VAR_INPUT("WORD")]
        public ushort AXIF_no;

        [VAR_INPUT("BOOL")]
        public bool Execute;

        [VAR_INPUT("ANY")]
        public Any Struct_Mapping_Parameter;

        public void __Init()
        {
        }

        public void __Process()
        {
        }
    }
}
