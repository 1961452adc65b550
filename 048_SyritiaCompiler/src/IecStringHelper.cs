using System.ComponentModel;
using System.Globalization;

namespace Syritia.Compiler
{
	/// <summary>
	/// Specifies helper methods for working with IEC 61131-3 strings.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public static class IecStringHelper
	{
		/// <summary>
		/// '$' is listed first so escaping it runs before the quote is turned into "$27"; the
		/// reverse order would escape that new '$' again.
		/// </summary>
		private static char[] charactersToEscape = new char[] { '$', '\'' };

		/// <summary>
		/// Escapes the given text so it is formated according to the rules of IEC 61131-3 strings.
		/// </summary>
		/// <param name="text">The text to escape.</param>
		/// <returns>The escape string.</returns>
		public static string Escape(string text)
		{
			// Each character becomes '$' plus its two hex digits, so "it's $5" becomes "it$27s
			// $245".
			string escapedValue = text;
			if (!string.IsNullOrEmpty(escapedValue))
			{
				for (int i = 0; i < charactersToEscape.Length; i++)
				{
					escapedValue = escapedValue.Replace(charactersToEscape[i].ToString(), string.Format(CultureInfo.InvariantCulture, "${0:X2}", (int) charactersToEscape[i]));
				}
			}
			return escapedValue;
		}

		/// <summary>
		/// Unescapes the given text to get the original plain text.
		/// </summary>
		/// <param name="text">The text to unescape.</param>
		/// <returns>The unescaped string.</returns>
		public static string Unescape(string text)
		{
			string unescapedValue = text;
			if (!string.IsNullOrEmpty(text))
			{
				// Runs in reverse order of Escape so "$27" is restored before "$24"; otherwise a
				// literal "$2427" would wrongly collapse to a quote.
				for (int i = charactersToEscape.Length - 1; i >= 0; i--)
				{
					unescapedValue = unescapedValue.Replace(string.Format(CultureInfo.InvariantCulture, "${0:X2}", (int) charactersToEscape[i]), charactersToEscape[i].ToString());
				}
			}
			return unescapedValue;
		}
	}
}
