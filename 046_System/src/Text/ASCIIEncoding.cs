/*
 * Implements a 7-bit encoding with exactly one byte per char. Counts equal the input length, and
 * each value below 0x80 is copied unchanged while any other value becomes a replacement character.
 * The internal pointer overrides of GetBytes and GetChars forward to private loops, and those
 * loops write one element per step. GetDecoder returns an ASCIIDecoder, so a decoder passed back
 * into GetChars can supply the replacement character.
 */
namespace System.Text {

	public class ASCIIEncoding : Encoding {
		/// <summary>
		/// Code page handed to the base and recorded in Info.
		/// </summary>
		const int ASCII_CODE_PAGE = 20127;

		static EncodingInfo info;

		public ASCIIEncoding ()
			: base (ASCII_CODE_PAGE)
		{
		}

		private ASCIIEncoding (ASCIIEncoding arg)
			: base (ASCII_CODE_PAGE)
		{
		}

		internal static EncodingInfo Info {
			get {
				// Built on the first access and reused on every later call.
				if (info == null)
					info = new EncodingInfo(ASCII_CODE_PAGE, 
								"US-ASCII", "us-ascii");
				return info;
			}
		}
		
		public override bool IsSingleByte {
			get { return true; }
		}


		public override int GetMaxByteCount (int charCount)
		{
			if (charCount < 0) {
				throw new ArgumentOutOfRangeException ();
			}
			// One byte per char, so 10 chars need at most 10 bytes.
			return charCount;
		}


		public override int GetMaxCharCount (int byteCount)
		{
			if (byteCount < 0) {
				throw new ArgumentOutOfRangeException ();
			}
			return byteCount;
		}

		public override Encoder GetEncoder ()
		{
			return new DefaultEncoder(this);
		}

		public override Decoder GetDecoder ()
		{
			return new ASCIIDecoder(this);
		}

		public override object Clone ()
		{
			return new ASCIIEncoding(this);
		}

		internal override unsafe int GetByteCount (char* chars, int index, 
			int count, Encoder encoder)
		{
			// The result comes from the count alone, because every char maps to exactly one byte.
			return count;
		}

		internal override unsafe int GetCharCount (byte* bytes, int index, 
			int count, Decoder decoder)
		{
			return count;
		}

		internal override unsafe int GetBytes (char* chars, int charCount, 
 			byte* bytes, int byteCount, Encoder encoder)
		{
			return GetBytesInternal(chars, charCount, bytes, byteCount, 
				encoder);
		}

		internal override unsafe int GetChars (byte* bytes, int byteCount, 
			char* chars, int charCount, Decoder decoder)
		{
			return GetCharsInternal(bytes, byteCount, chars, charCount, 
				decoder);
		}

		unsafe int GetBytesInternal (char* chars, int charCount, byte* bytes, 
			int byteCount, Encoder encoder)
		{

			if (bytes == null) {
				throw new ArgumentNullException ();
			}
			if (charCount < 0) {
				throw new ArgumentOutOfRangeException ();
			}
			if (byteCount < 0) {
				throw new ArgumentOutOfRangeException ();
			}

			// Writes only as many bytes as fit. With 5 chars and 3 bytes, it writes 3 bytes,
			// returns 3 and ignores the remaining 2 chars.
			int iterations = charCount < byteCount ? charCount : byteCount;

			for (int i = 0; i < iterations; i++) {
				char thisChar = *chars;
				// Chars 0x00 to 0x7F keep their value; a char such as 0xE9 is written as '?'.
				if(thisChar < 0x80)
				{
					*bytes = (byte) thisChar;
				} else {
					*bytes = (byte)'?';
				}
				chars++;
				bytes++;
			}

			return iterations;
		}

		unsafe int GetCharsInternal (byte* bytes, int byteCount, char* chars, 
			int charCount, Decoder decoder)
		{

			if (bytes == null) {
				throw new ArgumentNullException ();
			}
			if (chars == null) {
				throw new ArgumentNullException ();
			}
			if (charCount < 0) {
				throw new ArgumentOutOfRangeException ();
			}
			// Rejects an output shorter than the input, so every input byte gets a char.
			if (byteCount < 0 || byteCount > charCount) {
				throw new ArgumentOutOfRangeException ();
			}

			// Takes the first char of the decoder's replacement string when the decoder has one,
			// and '?' when there is no decoder or no replacement string.
			char replacementChar = decoder != null && 
				decoder.HasReplacementString ? 
				decoder.ReplacementString[0] : '?';

			// After the check above, this always equals byteCount.
			int iterations = charCount < byteCount ? charCount : byteCount; 
			for (int i = 0; i < iterations; i++) {
				char thisChar = (char)*bytes;
				// A byte such as 0xC3 is at or above 0x80 and becomes replacementChar.
				if(thisChar < 0x80)
				{
					*chars = thisChar;
				} else {
					*chars = replacementChar;
				}
				bytes++;
				chars++;
			}

			return iterations;
		}
	}
}
