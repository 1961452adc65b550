/*
 * Classifies single characters as letters, digits or space separators. By default it tests fixed
 * ASCII ranges, and when onlyAscii is false it also checks the Unicode category of characters
 * outside those ranges.
 */
using System.Globalization;

namespace Syritia.Compiler
{
	/// <summary>
	/// This class contains methods for scanning identifier.
	/// </summary>
	public static class ScannerHelper
	{
		public static bool IsLetter(char character)
		{
			return IsLetter(character, true);
		}

		public static bool IsLetter(char character, bool onlyAscii)
		{
			var isLetter = false;
			if (character <= 127)
			{
				// Setting bit 5 folds A-Z onto a-z, so one range test covers both cases; for
				// example 'Q' (81) becomes 'q' (113), while '@' (64) becomes '`' (96) and stays
				// outside the range.
				character |= (char) 32;
				isLetter = (character >= 'a') && (character <= 'z');
			}
			else if (!onlyAscii)
			{
				// Besides the letter categories, combining marks are accepted too, so marks stored
				// as separate characters count as letters.
				switch (char.GetUnicodeCategory(character))
				{
					case UnicodeCategory.UppercaseLetter:
					case UnicodeCategory.LowercaseLetter:
					case UnicodeCategory.TitlecaseLetter:
					case UnicodeCategory.ModifierLetter:
					case UnicodeCategory.OtherLetter:
					case UnicodeCategory.NonSpacingMark:
					case UnicodeCategory.SpacingCombiningMark:
					case UnicodeCategory.EnclosingMark:
						isLetter = true;
						break;
				}
			}
			return isLetter;
		}

		public static bool IsDigit(char character)
		{
			return IsDigit(character, true);
		}

		public static bool IsDigit(char character, bool onlyAscii)
		{
			var isDigit = (character >= '0') && (character <= '9');
			if (!isDigit && !onlyAscii)
			{
				var category = char.GetUnicodeCategory(character);
				isDigit = category == UnicodeCategory.DecimalDigitNumber;
			}
			return isDigit;
		}

		public static bool IsSpaceSeparator(char character)
		{
			return IsSpaceSeparator(character, true);
		}

		public static bool IsSpaceSeparator(char character, bool onlyAscii)
		{
			var isSpace = character == ' ';
			if (!isSpace && !onlyAscii)
			{
				var category = char.GetUnicodeCategory(character);
				isSpace = category == UnicodeCategory.SpaceSeparator;
			}
			return isSpace;
		}
	}
}
