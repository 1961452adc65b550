/*
 * Encoder that carries state across calls to the Encoding: a pending char, where zero means none,
 * and a count of chars the Encoding reports as consumed. Convert zeroes the count, lets
 * Encoding.GetBytes update it, and reports it as charsUsed. Reset clears both fields.
 */
namespace System.Text {

	abstract class EncoderBase: Encoder {
		char remainingChar;
		int convertedCharsCount;

		internal EncoderBase (Encoding encoding)
			: base(encoding)
		{
		}

		internal char RemainingChar {
			get { return remainingChar; }
			set { remainingChar = value; }
		}

		internal bool HasRemainingChar {
			get { return remainingChar != '\x0000'; }
		}

		internal int ConvertedCharsCount {
			get { return convertedCharsCount; }
			set { convertedCharsCount = value; }
		}

		public override void Reset ()
		{
			remainingChar = '\x0000';
			convertedCharsCount = 0;
			base.Reset();
		}

		public override unsafe void Convert (char* chars, int charCount, 
			byte* bytes, int byteCount, bool flush, out int charsUsed, 
			out int bytesUsed, out bool completed)
		{

			if (bytes == null || chars == null) {
				throw new ArgumentNullException();
			}

			if (charCount < 0 || byteCount < 0) {
				throw new ArgumentOutOfRangeException();
			}

			// Zeroed first so that charsUsed reflects only this call.
			convertedCharsCount = 0;
			bytesUsed = Encoding.GetBytes(chars, charCount, bytes, byteCount,
				this);
			charsUsed = convertedCharsCount;
			completed = charsUsed == charCount;

			if (flush) {
				Reset();
			}
		}

		internal void ResetRemainingChar () 
		{
			remainingChar = '\x0000';
		}
	}
}
