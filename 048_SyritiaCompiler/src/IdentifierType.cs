using System;

namespace Syritia.Compiler
{
	/// <summary>
	/// The kind of identifier that IdentifierHelper checks for; the flags combine.
	/// </summary>
	[Flags]
	public enum IdentifierType
	{
		/// <summary>
		/// Plain IEC 61131-3 identifiers of ASCII letters, digits and single underscores.
		/// </summary>
		Iec = 0,

		/// <summary>
		/// Extended (DIN) identifiers that may also hold the characters / * # + - &lt; &gt;.
		/// </summary>
		AllowExtendedIdentifiers = 1,

		/// <summary>
		/// Letters of any alphabet.
		/// </summary>
		AllowUnicodeLetters = 2,
	}
}
