/*
 * Implements Int32 formatting and parsing. Every ToString overload fills in "G" or the current
 * culture. Every Parse or TryParse overload without a style uses NumberStyles.Integer, resolves a
 * NumberFormatInfo, and calls NumberParser.ParseLong. Parsing is done in 64 bits and the result is
 * then narrowed to int.
 */
namespace System
{
	using System.Runtime.CompilerServices;
	using System.Globalization;

	public partial struct Int32 : IFormattable, IConvertible, IComparable, IComparable<int>, IEquatable<int>
	{
		private int m_value;

		public const int MaxValue = ((int)0x7fffffff); //  2,147,483,647 
		public const int MinValue = unchecked((int)0x80000000); // -2,147,483,648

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

		public static int Parse(String input)
		{
			return Parse(input,
				NumberStyles.Integer,
				CultureInfo.CurrentCulture);
		}

		public static int Parse(String input, IFormatProvider formatProvider)
		{
			return Parse(input, NumberStyles.Integer, formatProvider);
		}

		public static int Parse(String input, NumberStyles numberStyles)
		{
			return Parse(input, numberStyles, NumberFormatInfo.GetInstance(CultureInfo.CurrentCulture));
		}

		public static int Parse(String input, NumberStyles numberStyles, IFormatProvider formatProvider)
		{
			return Parse(input, numberStyles, NumberFormatInfo.GetInstance(formatProvider));
		}

		public static bool TryParse(String input, out int result)
		{
			return TryParse(input,
				NumberStyles.Integer,
				CultureInfo.CurrentCulture, out result);
		}

		public static bool TryParse(String input, NumberStyles numberStyle, IFormatProvider provider, out int result)
		{
			result = 0;

			long int64_result = 0;
			Exception exc = null;
		   
			// Parse success and the int range are tested in one condition. For example,
			// "3000000000" parses to a long above 2147483647, so the method returns false and
			// leaves result at 0.
			if(NumberParser.ParseLong(input, numberStyle, NumberFormatInfo.GetInstance(provider), false, out int64_result, out exc)
				&& int64_result >= MinValue && int64_result <= MaxValue)
			{
				result = Convert.ToInt32(int64_result);
				return true;
			}

			// TryParse is a Failure. Do not throw exceptions.
			return false;
		}

		/// <summary>
		/// Throws the parser's exception on failure. A parsed value outside the int range is not
		/// checked here; range handling is left to Convert.ToInt32.
		/// </summary>
		internal static int Parse(String input, NumberStyles numberStyle, NumberFormatInfo formatInfo)
		{
			long int64_result = 0;
			Exception exc = null;

			if(NumberParser.ParseLong(input, numberStyle, formatInfo, false, out int64_result, out exc))
			{
				return Convert.ToInt32(int64_result);
			}

			throw exc;
		}

		public TypeCode GetTypeCode()
		{
			return TypeCode.Int32;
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
