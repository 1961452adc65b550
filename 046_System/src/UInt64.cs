/*
 * Formats and parses 64-bit unsigned values. ToString overloads fill in the "G" format and the
 * current culture when they are not given. Every Parse and TryParse overload goes through
 * NumberParser.ParseULong. Because that method already produces a ulong, no narrowing or range
 * check follows it. Parse throws the exception that ParseULong reports, and TryParse returns false
 * instead. The IConvertible members report TypeCode.UInt64 and refuse conversion to DateTime.
 */
using System;
using System.Globalization;

namespace System
{
    public struct UInt64 : IFormattable, IConvertible, IComparable, IComparable<ulong>, IEquatable<ulong>
    {
        private ulong m_value;

        public const ulong MaxValue = unchecked((ulong)0xffffffffffffffff);
        public const ulong MinValue = 0;

        /* Returns a string representation for the current value.
         * Parameters: none. 
         * Returns: string.
         */
        public override string ToString()
        {
            return ToString("G", CultureInfo.CurrentCulture);
        }

        /* Returns a string representation for the current value.
         * Parameters: none. 
         * Returns: string.
         */
        public string ToString(string format)
        {
            return ToString(format, CultureInfo.CurrentCulture);
        }

        public string ToString(IFormatProvider formatProvider)
        {
            return ToString("G", formatProvider);
        }

        // NumberStyles - recognted on input (parse)
        // NumberFormatInfo - recognized on output (toString) and input (parse)
        public static ulong Parse(string input)
        {
            // The culture itself is passed as the provider, so the IFormatProvider overload
            // extracts its NumberFormatInfo.
            return Parse(input, NumberStyles.Integer, CultureInfo.CurrentCulture);
        }

        public static ulong Parse(string input, IFormatProvider formatProvider)
        {
            return Parse(input, NumberStyles.Integer, formatProvider);
        }

        public static ulong Parse(string input, NumberStyles numberStyle)
        {
            // Keeps the caller's style but uses the current culture's number format.
            return Parse(input, numberStyle, NumberFormatInfo.GetInstance(CultureInfo.CurrentCulture));
        }

        public static ulong Parse(string input, NumberStyles numberStyle,
            IFormatProvider formatProvider)
        {
            return Parse(input, numberStyle, NumberFormatInfo.GetInstance(formatProvider));
        }

        public static bool TryParse(string input, out ulong result)
        {
            return TryParse(input, NumberStyles.Integer, CultureInfo.CurrentCulture, out result);
        }

        public static bool TryParse(string input, NumberStyles numberStyle, IFormatProvider provider, out ulong result)
        {
            result = 0;
            Exception exc = null;
            // The result is passed straight to ParseULong as its out argument, so on failure it
            // holds what ParseULong wrote there, not the 0 set above.
            if (!NumberParser.ParseULong(input, numberStyle, NumberFormatInfo.GetInstance(provider), false, out result, out exc))
            {
                return false;
            }
            return true;
        }

        internal static ulong Parse(string input, NumberStyles numberStyle,
            NumberFormatInfo formatInfo)
        {
            ulong uvalue = 0;
            Exception exc = null;
            if (!NumberParser.ParseULong(input, numberStyle, formatInfo, false, out uvalue, out exc))
            {
                // The exception comes from ParseULong, so its type depends on why parsing failed.
                throw exc;
            }
            return uvalue;
        }

        public TypeCode GetTypeCode() { return TypeCode.UInt64; }
        DateTime IConvertible.ToDateTime(IFormatProvider provider)
        {
            throw new InvalidCastException();
        }
        string IConvertible.ToString(IFormatProvider provider)
        {
            return ToString("G", provider);
        }
    }
}
