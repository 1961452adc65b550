/*
 * Implements Int64 formatting and parsing. Every ToString overload fills in "G" or the current
 * culture. Every Parse or TryParse overload without a style uses NumberStyles.Integer, resolves a
 * NumberFormatInfo, and calls NumberParser.ParseLong. That parser's long result is already the
 * target type, so no narrowing step follows.
 */
namespace System
{
	using System.Runtime.CompilerServices;
	using System.Globalization;

	public partial struct Int64 : IFormattable, IConvertible, IComparable, IComparable<long>, IEquatable<long>
	{
		private long m_value;

		public const long MaxValue = ((long)0x7fffffffffffffffL); // (9223372036854775807)
		public const long MinValue = unchecked((long)0x8000000000000000L); // -9223372036854775808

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

		public static long Parse(String input)
		{
			return Parse(input,
				NumberStyles.Integer,
				CultureInfo.CurrentCulture);
		}

		public static long Parse(String input, IFormatProvider formatProvider)
		{
			return Parse(input, NumberStyles.Integer, formatProvider);
		}

		public static long Parse(String input, NumberStyles numberStyles)
		{
			return Parse(input, numberStyles, NumberFormatInfo.GetInstance(CultureInfo.CurrentCulture));
		}

		public static long Parse(String input, NumberStyles numberStyles, IFormatProvider formatProvider)
		{
			return Parse(input, numberStyles, NumberFormatInfo.GetInstance(formatProvider));
		}

		public static bool TryParse(String input, out long result)
		{
			return TryParse(input,
				NumberStyles.Integer,
				CultureInfo.CurrentCulture, out result);
		}

		public static bool TryParse(String input, NumberStyles numberStyle, IFormatProvider provider, out long result)
		{
			result = 0;

			long int64_result = 0;
			Exception exc = null;
		   
			// No range check follows, because the parser's result is already a long; whatever
			// ParseLong accepts is returned as is.
			if(NumberParser.ParseLong(input, numberStyle, NumberFormatInfo.GetInstance(provider), false, out int64_result, out exc))
			{
				result = (long)int64_result;
				return true;
			}

			// TryParse is a Failure. Do not throw exceptions.
			return false;
		}

		/// <summary>
		/// Returns the parser's long unchanged, or throws the exception the parser reported.
		/// </summary>
		internal static long Parse(String input, NumberStyles numberStyle, NumberFormatInfo formatInfo)
		{
			long int64_result = 0;
			Exception exc = null;

			if(NumberParser.ParseLong(input, numberStyle, formatInfo, false, out int64_result, out exc))
			{
				return int64_result;
			}
			throw exc;
		}

		public TypeCode GetTypeCode()
		{
			return TypeCode.Int64;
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
