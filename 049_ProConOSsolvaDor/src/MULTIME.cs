/*
 * Declares an inline IEC 61131 function returning TIME and marks it obsolete in favour of
 * MUL_TIME.
 */
namespace ProConOS_solvaDor
{
    using System;
    using System.Iec61131Lib;

	/// <summary>
	/// Multiplikation zweier Zeit-Variablen
    /// </summary>
    /// <returns>Ergebnis</returns>
    [FUNCTION("TIME", IsInline = true)]
    [Obsolete("Please use MUL_TIME instead.")]
    public static class MULTIME
    {
        /// <summary>
        /// IN1 holds the TIME value as uint; IN2 takes any numeric type by reference; both names
        /// are hidden.
        /// </summary>
        public static uint __Process
        ([VAR_INPUT("TIME"), NameVisible(false)] uint IN1, 
         [VAR_INPUT("ANY_NUM", true), NameVisible(false)] ref Any IN2)
        {
            return 0;
        }
    }
}
