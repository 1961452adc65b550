/*
 * Implements Int16 formatting and parsing. Every ToString overload fills in "G" or the current
 * culture. Every Parse or TryParse overload without a style uses NumberStyles.Integer, resolves a
 * NumberFormatInfo, and calls NumberParser.ParseLong. Parsing is done in 64 bits and the result is
 * then narrowed to short.
 */
namespace System
{
	using System.Runtime.CompilerServices;
	using System.Globalization;

	public partial struct Int16 : IFormattable, IConvertible, IComparable, IComparable<short>, IEquatable<short>
	{
		private Int16 m_value;

		public const short MaxValue = (short)0x7fff;		// Max value of Int16    - 32,767
		public const short MinValue = unchecked((short)0x8000);		// Min value of Int16    - -32,768

		public override String ToString()
		{
			return ToString("G", CultureInfo.CurrentCulture);
		}

		public String ToString(String format)
		{
			return ToString(format, CultureInfo.CurrentCulture);
		}

		public String ToString(IFormatProvider formatProvider)
		{
			return ToString("G", formatProvider);
		}

		public static short Parse(String input)
		{
			return Parse(input,
				NumberStyles.Integer,
				CultureInfo.CurrentCulture);
		}

		public static short Parse(String input, IFormatProvider formatProvider)
		{
			return Parse(input, NumberStyles.Integer, formatProvider);
		}

		public static short Parse(String input, NumberStyles numberStyles)
		{
			return Parse(input, numberStyles, NumberFormatInfo.GetInstance(CultureInfo.CurrentCulture));
		}

		public static short Parse(String input, NumberStyles numberStyles, IFormatProvider formatProvider)
		{
			return Parse(input, numberStyles, NumberFormatInfo.GetInstance(formatProvider));
		}

		public static bool TryParse(String input, out short result)
		{
			return TryParse(input,
				NumberStyles.Integer,
				CultureInfo.CurrentCulture, out result);
		}

		public static bool TryParse(String input, NumberStyles numberStyle, IFormatProvider provider, out short result)
		{
			result = 0;

			long int64_result = 0;
			Exception exc = null;
		   
			if(NumberParser.ParseLong(input, numberStyle, NumberFormatInfo.GetInstance(provider), false, out int64_result, out exc))
			{
				// The range is checked on the 64-bit result before narrowing, so "40000" parses to
				// 40000, exceeds 32767, and returns false instead of throwing.
				if(int64_result < MinValue || int64_result > MaxValue)
					return false;
				result = Convert.ToInt16(int64_result);
				return true;
			}

			// TryParse is a Failure. Do not throw exceptions.
			return false;
		}

		/// <summary>
		/// Throws the parser's exception on failure. A value that parses but lies outside
		/// -32768..32767 is not checked here; range handling is left to Convert.ToInt16.
		/// </summary>
		internal static short Parse(String input, NumberStyles numberStyle, NumberFormatInfo formatInfo)
		{
			long int64_result = 0;
			Exception exc = null;

			if(NumberParser.ParseLong(input, numberStyle, formatInfo, false, out int64_result, out exc))
			{
				return Convert.ToInt16(int64_result);
			}

			throw exc;
		}

		public TypeCode GetTypeCode()
		{
			return TypeCode.Int16;
		}

		//
		// Interface implementation of IConvertible
		//

		DateTime IConvertible.ToDateTime(IFormatProvider provider)
		{
			// There is no DateTime conversion for this integer type, so the call always throws
			// InvalidCastException.
			throw new InvalidCastException();
		}

		String IConvertible.ToString(IFormatProvider provider)
		{
			return ToString("G", provider);
		}
	}
}
