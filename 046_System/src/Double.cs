/*
 * Implements the double value type's classification, formatting and parsing. IsNaN reads the raw
 * IEEE 754 bits, while the infinity checks compare against the constant infinities. Every ToString
 * overload and the IConvertible string conversion fill in "G" or the current culture and go to
 * ToString(format, provider). Parse overloads resolve a NumberFormatInfo and go through
 * ParseInternal, which throws whatever exception NumberParser.ParseDouble reports. TryParse calls
 * the same parser but drops that exception and returns only the success flag.
 */
namespace System
{
	using System.Globalization;

	public partial struct Double : IFormattable, IConvertible, IComparable, IComparable<double>, IEquatable<double>
	{
		private double m_value;

		public const double Epsilon = 4.9406564584124654e-324;
		public const double MaxValue = 1.7976931348623157e+308;
		public const double MinValue = -1.7976931348623157e+308;
		/// <summary>
		/// Floating-point division of a constant by zero is defined by IEEE 754, so these
		/// expressions produce the infinities and NaN rather than an error.
		/// </summary>
		public const double NegativeInfinity = -1.0 / 0.0;
		public const double PositiveInfinity = 1.0 / 0.0;
		public const double NaN = 0.0 / 0.0;

		/// <summary>
		/// Bit pattern of the default NaN, read as the raw 64 bits of the double.
		/// </summary>
		private const ulong NaNPattern = 0xFFF8000000000000;

		public unsafe static bool IsNaN(double value)
		{
			// NaN never compares equal, not even to itself, so the test works on the bits instead.
			// Clearing the sign bit with the mask and finding a value above the positive-infinity
			// pattern 0x7FF0000000000000 means the exponent is all ones and the fraction is
			// nonzero, which covers every NaN of either sign.
			return (*(ulong *)&value & 0x7FFFFFFFFFFFFFFF) > 0x7FF0000000000000;
		}

		public static bool IsInfinity(double value)
		{
			return IsNegativeInfinity(value) || IsPositiveInfinity(value);
		}

		public static bool IsNegativeInfinity(double value)
		{
			return value == Double.NegativeInfinity;
		}

		public static bool IsPositiveInfinity(double value)
		{
			return value == Double.PositiveInfinity;
		}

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

		public static double Parse(string input)
		{
			// This style set accepts surrounding whitespace, a leading sign, a decimal point,
			// group separators and an exponent, using the current culture's symbols.
			return ParseInternal(input,
				NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite |
					NumberStyles.AllowLeadingSign |
					NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands |
						NumberStyles.AllowExponent,
				NumberFormatInfo.GetInstance(CultureInfo.CurrentCulture));
		}

		public static double Parse(string input, IFormatProvider formatProvider)
		{
			return ParseInternal(input,
				NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite |
					NumberStyles.AllowLeadingSign |
					NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands |
						NumberStyles.AllowExponent,
				NumberFormatInfo.GetInstance(formatProvider));
		}

		public static double Parse(string input, NumberStyles numberStyle)
		{
			return ParseInternal(input, numberStyle, NumberFormatInfo.GetInstance(CultureInfo.CurrentCulture));
		}

		public static double Parse(string input, NumberStyles numberStyle, IFormatProvider formatProvider)
		{
			return ParseInternal(input, numberStyle, NumberFormatInfo.GetInstance(formatProvider));
		}

		public static bool TryParse(string input, out double result)
		{
			return TryParse(input, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite |
						NumberStyles.AllowLeadingSign |
						NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands |
						NumberStyles.AllowExponent,
				CultureInfo.CurrentCulture, out result);
		}

		public static bool TryParse(string input, NumberStyles numberStyle, IFormatProvider provider, out double result)
		{
			result = 0.0;

			Exception exc;

			// A failed parse comes back as false with the parser's exception discarded, so bad
			// input text is reported only through the return value.
			return NumberParser.ParseDouble(input, numberStyle, NumberFormatInfo.GetInstance(provider), false, out result, out exc);
		}

		private static double ParseInternal(string input, NumberStyles numberStyle, NumberFormatInfo formatInfo)
		{
			double result = 0.0;

			Exception exc;

			if(!NumberParser.ParseDouble(input, numberStyle, formatInfo, false, out result, out exc))
			{
				throw exc;
			}

			return result;
		}

		public TypeCode GetTypeCode()
		{
			return TypeCode.Double;
		}

		//
		// Interface implementation of IConvertible
		//

		char IConvertible.ToChar(IFormatProvider provider)
		{
			// Double has no char or DateTime conversion, so both of these IConvertible members
			// reject the call with InvalidCastException.
			throw new InvalidCastException();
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
