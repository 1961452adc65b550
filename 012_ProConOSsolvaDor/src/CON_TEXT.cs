using System.Iec61131Lib;

namespace ProConOS_solvaDor
{
    #region CON_TEXT
    [FUNCTION_BLOCK]
    public class CON_TEXT
    {
        public bool Intake;
        public bool Heater;
        public bool Drain;
        public short Level;
        public short Temp;
        public IecString80 Text;
        /// <summary>
        /// Only Text is declared without an initializer, so it is the one text field with no value
        /// of its own until the block assigns it.
        /// </summary>
        public IecString80 Text_Value = new IecString80("");
        public IecString80 TEXT_1 = new IecString80("Level:");
        public IecString80 TEXT_2 = new IecString80("Temp:");
        public IecString80 LEVEL_TEXT = new IecString80("Empty");
        public IecString80 Temp_Text = new IecString80("Cold");

        /// <summary>
        /// The three lifecycle methods are empty, so every field keeps its declared initial value.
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
    #endregion
}
