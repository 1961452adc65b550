/*
 * Decoder base that keeps bytes left over between calls and a count of the bytes the Encoding
 * reports as consumed during one Convert. Convert zeroes the count, lets Encoding.GetChars update
 * it, and reports it as bytesUsed. Flush calls Reset, which clears both fields. Each
 * SetRemainingBytes overload copies pointer data into a new array, replacing any bytes held
 * before.
 */
namespace System.Text {

	abstract class DecoderBase: Decoder {
		// invariant:
		// (remainingBytes == null) OR (remainingBytes.Length > 0)
		byte[] remainingBytes;

		int convertedBytes;

		internal DecoderBase (Encoding encoding)
			: base(encoding)
		{
		}

		internal DecoderBase (Encoding encoding, string replacementString)
			: base(encoding, replacementString)
		{
		}

		internal byte[] RemainingBytes {
			get { return remainingBytes; }
		}

		internal bool HasRemainingBytes {
			// Reports false for both a null array and an empty one.
			get { return remainingBytes != null && 
                                     remainingBytes.Length != 0; }
		}

		internal int ConvertedBytes {
			get { return convertedBytes; }
			set { convertedBytes = value; }
		}

		public override void Reset ()
		{
			remainingBytes        = null;
			convertedBytes = 0;
			base.Reset();
		}

		public override unsafe void Convert (byte* bytes, int byteCount, 
			char* chars,  int charCount, bool flush, 
			out int bytesUsed, out int charsUsed, out bool completed)
		{

			if (chars == null || bytes == null) {
				throw new ArgumentNullException();
			}

			if (byteCount < 0 || charCount < 0) {
				throw new ArgumentOutOfRangeException();
			}

			// Zeroed first so that bytesUsed reflects only this call.
			convertedBytes = 0;
			charsUsed = Encoding.GetChars(bytes, byteCount, chars, charCount,
				this);
			bytesUsed = convertedBytes;
			// Completed only when the Encoding consumed every input byte.
			completed = bytesUsed == byteCount;

			if (flush) {
				Reset();
			}
		}

		internal void ResetRemainingBytes ()
		{
			remainingBytes = null;
		}

		internal unsafe void SetRemainingBytes (byte* bytes, int count)
		{
			if (count < 0) {
				throw new ArgumentOutOfRangeException();
			}
			if (bytes == null) {
				throw new ArgumentNullException();
			}

			remainingBytes = new byte[count];
			for (int i = 0; i < count; ++i) {
				remainingBytes[i] = *bytes;
				++bytes;
			}
		}

		/// <summary>
		/// With byte0 0xD8 and count 1, the array becomes [0xD8, bytes[0]].
		/// </summary>
		internal unsafe void SetRemainingBytes (byte byte0, byte* bytes, 
			int count)
		{

			if (count < 0) {
				throw new ArgumentOutOfRangeException();
			}
			if (bytes == null) {
				throw new ArgumentNullException();
			}

			remainingBytes = new byte[count + 1];
			remainingBytes[0] = byte0;
			for (int i = 0; i < count; ++i) {
				remainingBytes[i + 1] = *bytes;
				++bytes;
			}
		}

		/// <summary>
		/// Stores byte0 first, then bytes2, then bytes1. With byte0 A, bytes1 [B, C] and bytes2
		/// [D], the array becomes [A, D, B, C].
		/// </summary>
		internal unsafe void SetRemainingBytes (byte byte0, byte* bytes1, 
			int count1, byte* bytes2, int count2)
		{

			if (count1 < 0) {
				throw new ArgumentOutOfRangeException();
			}
			if (bytes1 == null) {
				throw new ArgumentNullException();
			}
			if (bytes2 == null) {
				throw new ArgumentNullException();
			}

			int totalCount = count1 + count2;
			remainingBytes = new byte[totalCount + 1];
			remainingBytes[0] = byte0;
			for (int i = 0; i < count2; ++i) {
				remainingBytes[i + 1] = bytes2[i];
			}
			for (int i = 0; i < count1; ++i) {
				remainingBytes[i + count2 + 1] = *bytes1;
				++bytes1;
			}
		}
	}
}
