using System.Iec61131Lib;

namespace SELVOZA.Managed
{
    /// <summary>
    /// Function block run by the solvaDor through its native implementation; the C# bodies stay empty,
    /// so the field order and IEC type strings here must match that implementation.
    /// </summary>
    [Solvador.Native]
    [System.Iec61131Lib.FUNCTION_BLOCK]
    public class MC_CamReadPoint
    {
        [VAR_INPUT("BOOL")]
        public bool Execute;
        [VAR_INPUT("USINT")]
        public byte CamTable;
        [VAR_INPUT("BOOL")]
        public bool CamChangedPoint;
        [VAR_INPUT("UINT")]
        public ushort CamPointNum;
        [VAR_OUTPUT("BOOL")]
        public bool Done;
        [VAR_OUTPUT("BOOL")]
        public bool Busy;
        [VAR_OUTPUT("BOOL")]
        public bool Error;
        [VAR_OUTPUT("WORD")]
        public ushort ErrorID;
        /// <summary>
        /// The LREAL outputs are doubles, matching the IEC 64-bit real type named in the attribute.
        /// </summary>
        [VAR_OUTPUT("LREAL")]
        public double MasterPos;
        [VAR_OUTPUT("LREAL")]
        public double SlavePos;
        [VAR_OUTPUT("LREAL")]
        public double SlaveVel;
        [VAR_OUTPUT("LREAL")]
        public double SlaveAcc;

        public void __Init()
        {
        }

        /// <summary>
        /// Empty by design: the solvaDor calls this once per scan and the native side fills the
        /// outputs.
        /// </summary>
        public void __Process()
        {
        }
    }
}
