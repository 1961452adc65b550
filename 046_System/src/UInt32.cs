/*
 * Formats and parses 32-bit unsigned values. ToString overloads fill in the "G" format and the
 * current culture when they are not given. Every Parse and TryParse overload goes through
 * NumberParser.ParseULong, which yields a 64-bit unsigned value that is then narrowed. Parse
 * throws the exception that ParseULong reports. TryParse returns false both when parsing fails and
 * when the value is above MaxValue. The IConvertible members report TypeCode.UInt32 and refuse
 * conversion to DateTime.
 */
using System;
using System.Globalization;

namespace System
{
    public struct UInt32 : IFormattable, IConvertible, IComparable, IComparable<uint>, IEquatable<uint>
    {
        private uint m_value;

        public const uint MaxValue = unchecked((uint)0xffffffff);
        public const uint MinValue = 0;

        /* Returns a string for the current value using the "G" format.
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
        public static uint Parse(string input)
        {
            // The culture itself is passed as the provider, so the IFormatProvider overload
            // extracts its NumberFormatInfo.
            return Parse(input, NumberStyles.Integer, CultureInfo.CurrentCulture);
        }

        public static uint Parse(string input, IFormatProvider formatProvider)
        {
            return Parse(input, NumberStyles.Integer, formatProvider);
        }

        public static uint Parse(string input, NumberStyles numberStyle)
        {
            // Keeps the caller's style but uses the current culture's number format.
            return Parse(input, numberStyle, NumberFormatInfo.GetInstance(CultureInfo.CurrentCulture));
        }

        public static uint Parse(string input, NumberStyles numberStyle,
            IFormatProvider formatProvider)
        {
            return Parse(input, numberStyle, NumberFormatInfo.GetInstance(formatProvider));
        }

        public static bool TryParse(string input, out uint result)
        {
            return TryParse(input, NumberStyles.Integer, CultureInfo.CurrentCulture, out result);
        }

        public static bool TryParse(string input, NumberStyles numberStyle, IFormatProvider provider, out uint result)
        {
            // The result is 0 on every false return.
            result = 0;
            ulong u = 0;
            Exception exc = null;
            if (!NumberParser.ParseULong(input, numberStyle, NumberFormatInfo.GetInstance(provider), false, out u, out exc))
            {
                return false;
            }
            // ParseULong accepts values up to 64 bits, so an input such as 4294967296 is rejected
            // here before narrowing.
            if (u > MaxValue)
            {
                return false;
            }
            result = Convert.ToUInt32(u);
            return true;
        }

        internal static uint Parse(string input, NumberStyles numberStyle,
            NumberFormatInfo formatInfo)
        {
            ulong uvalue = 0;
            Exception exc = null;
            if (!NumberParser.ParseULong(input, numberStyle, formatInfo, false, out uvalue, out exc))
            {
                // The exception comes from ParseULong, so its type depends on why parsing failed.
                throw exc;
            }
            // This path has no MaxValue check of its own, so a value above 4294967295 is left to
            // Convert.ToUInt32.
            return Convert.ToUInt32(uvalue);
        }

        public TypeCode GetTypeCode() { return TypeCode.UInt32; }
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
