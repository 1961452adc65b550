using System.Text.RegularExpressions;
using System.Globalization;

namespace Syritia.Compiler
{
	/// <summary>
	/// This class contains methods for handling identifier.
	/// </summary>
	public static class IdentifierHelper
	{
		/// <summary>
		/// An identifier starts with a letter or with an underscore followed by a letter or digit,
		/// and never contains two underscores in a row or ends with one; "_a1_b" matches, "a__b"
		/// and "a_" do not.
		/// </summary>
		private const string IecIdentifierPatternFormat = @"([{0}]|_[0-9{0}])(_?[0-9{0}])*";

		private const string DinIdentifierPatternFormat =
			@"(?!((?i)((SAFE)?(BOOL|BYTE|((D|L)?WORD)|(U?(S|D|L)?INT)|(L?(REAL|TIME|T|DATE|D" +
			@"|DATE_AND_TIME|DT|TIME_OF_DAY|TOD))|(W?(STRING|CHAR))|ANALOG))\#))(?!([\+\-<>]|\/\/|\/\*))_?([\/\*\#\+\-<>0-9]_?)" +
			@"*[{0}](_?[\/\*\#\+\-<>0-9{0}])*";

		private static readonly Regex iecIdentifierRegex;
		private static readonly Regex dinIdentifierRegex;
		private static readonly Regex extendedIecIdentifierRegex;
		private static readonly Regex extendedDinIdentifierRegex;

		/// <summary>
		/// Each pattern is built twice, once with ASCII letters only and once adding Unicode
		/// letters and combining marks, and anchored with ^ and $ so the whole string must match.
		/// </summary>
		static IdentifierHelper()
		{
			string letters = "a-zA-Z";
			string pattern = string.Format(CultureInfo.InvariantCulture, IecIdentifierPatternFormat, letters);
			iecIdentifierRegex = new Regex("^" + pattern + "$", RegexOptions.Compiled);
			pattern = string.Format(CultureInfo.InvariantCulture, DinIdentifierPatternFormat, letters);
			dinIdentifierRegex = new Regex("^" + pattern + "$", RegexOptions.Compiled);

			letters = @"a-zA-Z\p{L}\p{M}";
			pattern = string.Format(CultureInfo.InvariantCulture, IecIdentifierPatternFormat, letters);
			extendedIecIdentifierRegex = new Regex("^" + pattern + "$", RegexOptions.Compiled);
			pattern = string.Format(CultureInfo.InvariantCulture, DinIdentifierPatternFormat, letters);
			extendedDinIdentifierRegex = new Regex("^" + pattern + "$", RegexOptions.Compiled);
		}

		/// <summary>
		/// Gets a value indicating whether the specified string is a valid IEC 61131 identifier.
		/// </summary>
		/// <param name="value">The value to test</param>
		/// <returns>True if the given value is a valid identifier, false otherwise.</returns>
		public static bool IsIdentifier(string value)
		{
			return IsIdentifier(value, IdentifierType.Iec);
		}

		/// <summary>
		/// Gets a value indicating whether the specified string is a valid IEC 61131 identifier.
		/// </summary>
		/// <param name="value">The value to test</param>
		/// <param name="identifierType">The type of identifier to check.</param>
		/// <returns>True if the given value is a valid identifier, false otherwise.</returns>
		public static bool IsIdentifier(string value, IdentifierType identifierType)
		{
			Regex regex;
			// Both flags combine freely: AllowExtendedIdentifiers picks the pattern family and
			// AllowUnicodeLetters picks the letter set within it.
			if (identifierType.HasFlag(IdentifierType.AllowExtendedIdentifiers))
			{
				regex = dinIdentifierRegex;
				if (identifierType.HasFlag(IdentifierType.AllowUnicodeLetters))
					regex = extendedDinIdentifierRegex;
			}
			else
			{
				regex = iecIdentifierRegex;
				if (identifierType.HasFlag(IdentifierType.AllowUnicodeLetters))
					regex = extendedIecIdentifierRegex;
			}
			// A null value makes Regex.Match throw ArgumentNullException.
			var match = regex.Match(value);
			return match.Success;
		}
	}
}
