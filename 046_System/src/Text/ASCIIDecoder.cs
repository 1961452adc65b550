/*
 * Decoder bound to an ASCIIEncoding whose replacement string is "?".
 */
namespace System.Text {

	sealed class ASCIIDecoder: Decoder {
		const string replacementString = "?";

		internal ASCIIDecoder (ASCIIEncoding encoding)
			: base(encoding, replacementString)
		{
		}

	}
}
