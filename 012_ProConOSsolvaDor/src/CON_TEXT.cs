/*
 * Builds two display strings from a container's flags and readings on each call to __Process.
 * Drain, Intake and Heater pick the words in LEVEL_TEXT and Temp_Text, which are appended after
 * the TEXT_1 and TEXT_2 labels into Text. Level and Temp are written with 'D' formatting after the
 * same labels into Text_Value.
 */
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
        public IecString80 Text_Value = new IecString80("");
        public IecString80 TEXT_1 = new IecString80("Level:");
        public IecString80 TEXT_2 = new IecString80("Temp:");
        public IecString80 LEVEL_TEXT = new IecString80("Empty");
        public IecString80 Temp_Text = new IecString80("Cold");

        public void __Init()
        {
        }

        public void __RInit()
        {
        }

        public void rctor()
        {
        }

        /// <summary>
        /// Text tells the container's state in words, Text_Value its level and temperature in
        /// figures, e.g. "Level:Full Temp:Hot" and "Level:800 Temp:35".
        /// </summary>
        public void __Process()
        {
            // Single-space separator placed before the TEXT_2 label in both strings.
            IecString80 blank = new IecString80(" ");
            // Drain takes priority over Intake: both true gives "Draining", only Intake gives
            // "Empty", and neither gives "Full".
            LEVEL_TEXT.Init(Drain ? "Draining" : (Intake ? "Empty" : "Full"));
            // Heater true gives "Cold", false gives "Hot".
            Temp_Text.Init(Heater ? "Cold" : "Hot");
            Text = TEXT_1;
            Text.s.Append(ref LEVEL_TEXT.s);
            Text.s.Append(ref blank.s);
            Text.s.Append(ref TEXT_2.s);
            Text.s.Append(ref Temp_Text.s);
            Text_Value = TEXT_1;
            Text_Value.s.ToString('D', (int)Level);
            Text_Value.s.Append(ref blank.s);
            Text_Value.s.Append(ref TEXT_2.s);
            Text_Value.s.ToString('D', (int)Temp);
        }
    }
    #endregion
}
