/*
 * Byte value type with formatting and parsing. The ToString overloads pass their arguments on to
 * ToString(format, provider), using "G" and the current culture when none is given. The Parse and
 * TryParse overloads fill in NumberStyles.Integer and the current culture and resolve the provider
 * to a NumberFormatInfo. They then parse into a ulong through NumberParser and narrow the result
 * to byte.
 */
using System.Globalization;

namespace System
{
    public partial struct Byte : IFormattable, IConvertible, IComparable, IComparable<byte>, IEquatable<byte>
    {
        private byte m_value;
        public const byte MaxValue = 0xFF;
        public const byte MinValue = 0;
        
        public override string ToString()
        {
            return ToString("G", CultureInfo.CurrentCulture);
        }

        public string ToString(string format)
        {
            return ToString(format, CultureInfo.CurrentCulture);
        }

        public string ToString(IFormatProvider formatProvider)
        {
            return ToString("G", formatProvider);
        }

        public static byte Parse(string input)
        {
            return Parse(input, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.CurrentCulture);
        }

        public static byte Parse(string input, IFormatProvider formatProvider)
        {
            return Parse(input, NumberStyles.Integer, formatProvider);
        }
        
        public static byte Parse(string input, NumberStyles numberStyle)
        {
            return Parse(input, numberStyle, CultureInfo.CurrentCulture);
        }

        public static byte Parse(string input, NumberStyles numberStyle, IFormatProvider formatProvider)
        {
            // Resolves the provider to number format data, which the internal overload below
            // consumes.
            return Parse(input, numberStyle, System.Globalization.NumberFormatInfo.GetInstance(formatProvider));
        }

        public static bool TryParse(string input, out byte result)
        {
            return TryParse(input, NumberStyles.Integer, System.Globalization.CultureInfo.CurrentCulture, out result);
        }

        public static bool TryParse(string input, NumberStyles numberStyle, IFormatProvider provider, out byte result)
        {
            // Zero is the result on every failing path.
            result = 0;

            ulong resultAsULong = 0;
            Exception exc = null;
            // Parses into a ulong first; for "300" this yields 300, which the range check below
            // then rejects.
            if (false == NumberParser.ParseULong(input, numberStyle, NumberFormatInfo.GetInstance(provider), false, out resultAsULong, out exc))
                return false;
            // A parsed value above 255 is out of range and returns false.
            if (resultAsULong > MaxValue)
                return false;
            // Cannot overflow here, because the value was just checked to be at most 255.
            result = Convert.ToByte(resultAsULong);
            return true;
        }

        
        /// <summary>
        /// Throws the exception object that NumberParser reports on failure. Unlike TryParse, this
        /// overload has no explicit 255 check, so handling of larger values is left to
        /// Convert.ToByte.
        /// </summary>
        internal static byte Parse(string input, NumberStyles numberStyle, NumberFormatInfo formatInfo)
        {
            ulong result = 0;
            Exception exc = null;
            if (!NumberParser.ParseULong(input, numberStyle, formatInfo, false, out result, out exc))
            {
                throw exc;
            }
            return Convert.ToByte(result);
        }
        
        public TypeCode GetTypeCode()
        {
            return TypeCode.Byte;
        }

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
