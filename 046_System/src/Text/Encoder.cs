/*
 * Converts chars to bytes by delegating each count and conversion to the Encoding it holds. It
 * passes itself to the Encoding only when it is an EncoderBase; otherwise the `as` cast yields
 * null. The array overloads pin their arrays and forward pointer ranges. The count and conversion
 * overloads call Reset in a finally block when flush is set, so state is cleared even if the
 * Encoding throws. Convert searches for the largest prefix whose byte count fits the output,
 * halving the length from the full input.
 */
using System;
using System.Text;

namespace System.Text {
	public abstract class Encoder {
		/// <summary>
		/// Never null; the constructor rejects null.
		/// </summary>
		Encoding encoding;

		internal Encoder (Encoding encoding)
		{
			if (encoding == null) {
				throw new ArgumentNullException();
			}
			this.encoding = encoding;
		}

		internal Encoding Encoding {
			get { return encoding; }
		}


		/// <summary>
		/// Does nothing here; EncoderBase overrides it to clear its carried state.
		/// </summary>
		public virtual void Reset ()
		{
		}

		public virtual unsafe int GetByteCount (char *chars,
							int count, bool flush)
		{
			try {
				return encoding.GetByteCount (chars, 0, 
					count, this as EncoderBase);
			} finally {
				if (flush)
					Reset ();
			}
		}
	   
		public virtual unsafe int GetByteCount (char []chars,
							int index,
							int count,
							bool flush)
		{
			try {
				fixed (char *cp = chars)
				{
					return encoding.GetByteCount (cp,
						index, count, this as EncoderBase);
				}
			} finally {
				if (flush)
					Reset ();
			}
		}

		public virtual unsafe int GetBytes (char [] chars, int charIndex, 
			int charCount, byte [] bytes, int byteIndex, bool flush)
		{
			try {
				// Checks only the char range; the byte capacity is passed as the space left after
				// byteIndex.
				if (charIndex < 0 || charCount < 0 || chars.Length - charIndex < charCount || byteIndex < 0)
					throw new ArgumentOutOfRangeException ();
				fixed (char* cp = chars) {
					fixed (byte *bp = bytes) {
						// For a 10-byte array with byteIndex 4, the Encoding is given a capacity
						// of 6 bytes.
						return encoding.GetBytes(cp + charIndex, 
							charCount, bp + byteIndex, 
							bytes.Length - byteIndex, 
							this as EncoderBase);
					}
				}
			} finally {
				if (flush)
					Reset();
			}
		}

		public virtual unsafe int GetBytes (char *chars, int charCount, 
			byte *bytes, int byteCount, bool flush)
		{
			try {
				return encoding.GetBytes(chars, charCount, bytes, 
					byteCount, this as EncoderBase);
			} finally {
				if (flush)
					Reset();
			}
		}

		public virtual unsafe void Convert (char[] chars, int charIndex, 
			int charCount, byte[] bytes, int byteIndex, int byteCount, 
			bool flush, out int charsUsed, out int bytesUsed, 
			out bool completed)
		{

			if (chars == null || bytes == null) {
				throw new ArgumentNullException();
			}

			if (charIndex < 0 || charCount < 0) {
				throw new ArgumentOutOfRangeException();
			}

			if (byteIndex < 0 || byteCount < 0) {
				throw new ArgumentOutOfRangeException();
			}

			if (chars.Length - charIndex < charCount) {
				throw new ArgumentOutOfRangeException();
			}

			if (bytes.Length - byteIndex < byteCount) {
				throw new ArgumentOutOfRangeException();
			}

			fixed (byte* bp = bytes) {
				fixed(char* cp = chars) {
					Convert(cp + charIndex, charCount, bp + byteIndex, 
						byteCount, flush, out charsUsed, out bytesUsed, 
						out completed);
				}
			}
		}

		public virtual unsafe void Convert (char* chars, int charCount, 
			byte* bytes, int byteCount, bool flush, out int charsUsed, 
			out int bytesUsed, out bool completed)
		{

			if (bytes == null || chars == null) {
				throw new ArgumentNullException();
			}

			if (charCount < 0 || byteCount < 0) {
				throw new ArgumentOutOfRangeException();
			}

			charsUsed = 0;
			bytesUsed = 0;
			// An empty input counts as completed, because the loop below does not run.
			completed = charCount == 0;

			charsUsed = charCount;
			// Trace with one byte per char, 10 chars and byteCount 6: 10 needs 10 bytes and is
			// skipped; 5 fits, so 5 bytes are written and completed is false.
			for (; charsUsed > 0; charsUsed /= 2) {

				int actualByteCount = GetByteCount (chars, charsUsed, false);
				if (actualByteCount > byteCount) {
					continue; 
				}

				// Passes flush false so that Reset runs only once, after the loop.
				bytesUsed = GetBytes (chars, charsUsed, bytes, 
					byteCount, false);
				completed = charsUsed == charCount;

				break;
			}
			
			if (flush) {
				Reset ();
			}

			// Throws when nothing was written for a non-empty input. The flush reset has
			// already happened by then.
			if (bytesUsed == 0 && charCount > 0) {
				throw new ArgumentException ();
			}
		}
	}
}
