/*
 * Frames outgoing bytes into authenticated and optionally encrypted messages on a transport
 * stream, and unframes and verifies incoming ones. Until InitializeProtection runs, data passes
 * straight through to the transport. Write collects payload in outBuf, and WriteBacklogSecured
 * sends it as one message: an 8-byte header with length and sequence number, then (when
 * encrypting) an IV and a 4-byte encrypted length header, then padded payload and a truncated
 * HMAC. Read asks ReadSecured for one whole message, which is checked, decrypted and left in inBuf
 * for copying out. Public members lock SyncRoot, and the private helpers rely on callers holding
 * it.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.ComponentModel;
using Syritia.Security.Cryptography;
using Syritia.Online;
using Syritia.Remoting;
using System.Diagnostics.CodeAnalysis;

namespace Syritia.Internal.Remoting
{
	/// <summary>
	/// Implements a Stream wrapping a another Stream to provide security
	/// mechanisms on top
	/// </summary>
	/// <remarks>
	/// Note that when dealing with various Stream implementations in order
	/// to wrap them up securely, try to satisfy the following conventions:
	///
	/// - if an implementation can support operations Read and Write in parallel
	///   then it must share the instance field syncRoot between the operations
	///   and define another syncRoot within the wrapping stream
	/// - if an intra-operation synchronization is needed then syncRoot must
	///   be defined
	/// </remarks>
	[EditorBrowsable(EditorBrowsableState.Never)] // NB: Internal class
	internal class RemotingSecurityLayer : Stream, ISecurableLayer
	{
		/// <summary>
		/// The lock object belongs to this layer alone, so a Read blocked on the transport holds up
		/// neither other streams nor the proxy's calls.
		/// </summary>
		public RemotingSecurityLayer(Stream transportStream)
		{
			if (transportStream == null) { throw new ArgumentNullException("transportStream"); }

			SyncRoot = new object();
			this.transportStream = transportStream;
		}

		/// <summary>
		/// Takes the lock so a close cannot interleave with a Read or Write in progress.
		/// </summary>
		public override void Close()
		{
			lock (SyncRoot)
			{
				Dispose(true);
			}
		}

		/// <summary>
		/// Flush runs before the transport is closed, so a partly filled outBuf still goes out as a
		/// final message. The algorithm objects are cleared so their key material does not outlive
		/// the layer. The references are dropped even when disposing is false.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (transportStream != null)
				{
					Flush();

					transportStream.Close();
				}

				if (macOut != null) { macOut.Clear(); }
				if (macIn != null) { macIn.Clear(); }
				if (cipherOut != null) { cipherOut.Clear(); }
				if (cipherIn != null) { cipherIn.Clear(); }
			}

			transportStream = null;
			macOut = null;
			macIn = null;
			inBuf = null;
			outBuf = null;
			cipherOut = null;
			cipherIn = null;
			randomNumberGenerator = null;
			
			base.Dispose (disposing);
		}

		/// <summary>
		/// Turns protection on, or re-keys it. Pending output is first sent under the old settings,
		/// then all state is reset. Each direction gets its own HMAC and cipher, and the frame
		/// sizes are derived from bufferSize. Both sequence counters restart at 1, so the peer must
		/// initialize at the same point in the byte stream. isSecure is set last: if any check
		/// throws, the layer stays cleared and Read and Write pass bytes straight through.
		/// </summary>
		public void InitializeProtection(int bufferSize, DataProtectingProperties protectionProperties)
		{
			if (protectionProperties == null) { throw new ArgumentNullException("protectionProperties"); }

			lock (SyncRoot)
			{
				if (isSecure && CanWrite)
				{
					Flush();
				}

				_ClearProtection();

				#region check and set security algorithm info

				// One instance per direction, since the outgoing and incoming keys differ and each
				// HMAC keeps its own state.
				macOut = HMAC.Create(protectionProperties.AuthenticationAlgorithm.Name);
				macIn = HMAC.Create(protectionProperties.AuthenticationAlgorithm.Name);

				if (macOut == null || macIn == null)
				{
					throw new ArgumentOutOfRangeException("protectionProperties", protectionProperties, "the algorithm referenced by the property AuthenticationAlgorithm.Name is not supported");
				}

				if (protectionProperties.AuthenticationKeyOut.Data == null)
				{
					throw new ArgumentOutOfRangeException("protectionProperties", protectionProperties, "property AuthenticationKeyOut.Data must not be null");
				}

				if (protectionProperties.AuthenticationKeyIn.Data == null)
				{
					throw new ArgumentOutOfRangeException("protectionProperties", protectionProperties, "property AuthenticationKeyIn.Data must not be null");
				}

				macOut.Key = protectionProperties.AuthenticationKeyOut.Data;
				macIn.Key = protectionProperties.AuthenticationKeyIn.Data;

				// ResultBytes may be shorter than the HMAC output, in which case the ICV is the
				// hash cut to that many bytes; it may not be longer.
				if (protectionProperties.AuthenticationAlgorithm.ResultBytes > macOut.HashSize / 8 || protectionProperties.AuthenticationAlgorithm.ResultBytes > macIn.HashSize / 8)
				{
					throw new ArgumentOutOfRangeException("protectionProperties", protectionProperties, "property AuthenticationAlgorithm.ResultBytes does not match the actual output size of the algorithm");
				}

				if (protectionProperties.EncryptionAlgorithm == null)
				{
					cipherOut = null;
					cipherIn = null;
				}
				else
				{	// encryption requested
					cipherOut = SymmetricAlgorithm.Create(protectionProperties.EncryptionAlgorithm.Name);
					cipherIn = SymmetricAlgorithm.Create(protectionProperties.EncryptionAlgorithm.Name);

					if (cipherIn == null || cipherOut == null)
					{
						throw new ArgumentOutOfRangeException("protectionProperties", protectionProperties, "the algorithm referenced by the property EncryptionAlgorithm.Name is not supported");
					}

					if (protectionProperties.EncryptionKeyOut == null || protectionProperties.EncryptionKeyOut.Data == null)
					{
						throw new ArgumentOutOfRangeException("protectionProperties", protectionProperties, "property EncryptionKeyOut.Data must not be null");
					}

					if (protectionProperties.EncryptionKeyIn == null || protectionProperties.EncryptionKeyIn.Data == null)
					{
						throw new ArgumentOutOfRangeException("protectionProperties", protectionProperties, "property EncryptionKeyIn.Data must not be null");
					}

					// Setting CBC here also makes InitializationVectorIsNeeded true, so every
					// encrypted message carries its own random IV.
					cipherOut.Mode = System.Security.Cryptography.CipherMode.CBC; // CBC by default
					cipherIn.Mode = System.Security.Cryptography.CipherMode.CBC;

					if (!cipherOut.ValidKeySize(protectionProperties.EncryptionKeyOut.Data.Length * 8))
					{
						throw new ArgumentOutOfRangeException("protectionProperties", protectionProperties, "property EncryptionkeyOut.Data is of invalid size");
					}
					if (!cipherIn.ValidKeySize(protectionProperties.EncryptionKeyIn.Data.Length * 8))
					{
						throw new ArgumentOutOfRangeException("protectionProperties", protectionProperties, "property EncryptionkeyIn.Data is of invalid size");
					}

					cipherOut.Key = protectionProperties.EncryptionKeyOut.Data;
					// No padding mode is set: WriteBacklogSecured pads to whole blocks itself, and
					// the true payload length travels in the encrypted header.
					cipherOut.Padding = PaddingMode.None;

					cipherIn.Key = protectionProperties.EncryptionKeyIn.Data;
					cipherIn.Padding = PaddingMode.None;

					if (protectionProperties.EncryptionAlgorithm.BlockSizeBytes != cipherOut.BlockSize / 8 ||
						protectionProperties.EncryptionAlgorithm.BlockSizeBytes != cipherIn.BlockSize / 8)
					{
						throw new ArgumentOutOfRangeException("protectionProperties", protectionProperties, "property EncryptionAlgorithm.BlockSizeBytes does not match the actual input / output size of the algorithm");
					}
				}

				#endregion

				// Number of HMAC bytes appended to every message.
				this.icvBytes = protectionProperties.AuthenticationAlgorithm.ResultBytes;

				if (protectionProperties.EncryptionAlgorithm == null)
				{	// no encryption
					// A block size of 1 makes the modulo arithmetic below and in
					// WriteBacklogSecured a no-op when nothing is encrypted.
					blockSize = 1;
					this.encryptionHeaderLength = 0;
					this.encryptedHeaderPortionLength = 0;
				}
				else
				{	// encryption applied
					blockSize = protectionProperties.EncryptionAlgorithm.BlockSizeBytes;
					// Two zero bytes plus the two-byte payload length; these four bytes are
					// encrypted together with the payload.
					this.encryptionHeaderLength = 2 + 2;
					this.encryptedHeaderPortionLength = this.encryptionHeaderLength;
					if (InitializationVectorIsNeeded)
					{
						// include room for agreed initialization vector
						this.encryptionHeaderLength += this.blockSize;
					}
				}

				// Payload room per message after the 8-byte clear header, the encryption header
				// and the ICV. Example: bufferSize 1024, 16-byte blocks with an IV (header 4 + 16
				// = 20) and a 20-byte ICV give 1024 - 8 - 20 - 20 = 976.
				netBufferSize = (bufferSize - 8 - this.encryptionHeaderLength - icvBytes);

				if (netBufferSize < 1 || netBufferSize > UInt16.MaxValue)
				{
					throw new ArgumentOutOfRangeException("bufferSize");
				}

				// Ensures the encrypted header plus payload spans at least one block, so the
				// rounding below cannot make netBufferSize negative.
				if (netBufferSize < this.blockSize - this.encryptedHeaderPortionLength)
				{
					throw new ArgumentOutOfRangeException("bufferSize");
				}

				// Rounds down so that a full message needs no padding. Continuing the example,
				// (976 + 4) % 16 = 4, leaving 972 payload bytes, and 972 + 4 = 976 is exactly 61
				// blocks.
				netBufferSize -= ((netBufferSize + this.encryptedHeaderPortionLength) % this.blockSize);

				if (CanRead)
				{
					inBuf = new byte[bufferSize];
				}

				if (CanWrite)
				{
					outBuf = new byte[bufferSize];
					// isSecure is still false at this point, so this only flushes the transport.
					Flush(); // start clean
				}

				nextInputSequence = 1;
				nextOutputSequence = 1;

				if (this.InitializationVectorIsNeeded)
				{
					this.randomNumberGenerator = new RNGCryptoServiceProvider();
				}
				else
				{
					this.randomNumberGenerator = null;
				}

				isSecure = true;
			}
		}

		/// <summary>
		/// Sends any buffered output as a last secured message before dropping the keys, so bytes
		/// written while protection was on are not sent later in the clear.
		/// </summary>
		public void ClearProtection()
		{
			lock (SyncRoot)
			{
				if (isSecure && CanWrite)
				{
					Flush();
				}

				_ClearProtection();
			}
		}

		/// <summary>
		/// Resets every buffer, counter and frame size and clears the algorithm objects, without
		/// flushing; callers flush first when output may be pending. Received bytes not yet read
		/// are discarded.
		/// </summary>
		private void _ClearProtection()
		{
			lock (SyncRoot)
			{
				isSecure = false;
				inBuf = null;
				outBuf = null;
				outBacklog = 0;
				inAvailSecured = 0;
				inPosSecured = 0;
				inAvailInsecure = 0;
				inReadPosInsecure = 0;
				netBufferSize = 0;
				icvBytes = 0;
				blockSize = 0;
				encryptionHeaderLength = 0;
				encryptedHeaderPortionLength = 0;
				if (macOut != null) { macOut.Clear(); macOut = null; }
				if (macIn != null) { macIn.Clear(); macIn = null; }
				if (cipherOut != null) { cipherOut.Clear(); cipherOut = null; }
				if (cipherIn != null) { cipherIn.Clear(); cipherIn = null; }
				if (randomNumberGenerator != null) { randomNumberGenerator = null; }
			}
		}

		#region Timeout Properties

		public override bool CanRead
		{
			get { return transportStream.CanRead; }
		}

		public override bool CanSeek
		{
			get { return transportStream.CanSeek; }
		}

		public override bool CanWrite
		{
			get { return transportStream.CanWrite; }
		}

		public override bool CanTimeout
		{
			get { return transportStream.CanTimeout; }
		}

		/// <summary>
		/// The timeouts go straight to the transport, so they bound each underlying transport call,
		/// not a whole secured message, which ReadSecured may gather over several reads.
		/// </summary>
		public override int ReadTimeout
		{
			get
			{
				lock(SyncRoot)
				{
					return transportStream.ReadTimeout;
				}
			}
			set
			{
				lock(SyncRoot)
				{
					transportStream.ReadTimeout = value;
				}
			}
		}

		public override int WriteTimeout
		{
			get
			{
				lock(SyncRoot)
				{
					return transportStream.WriteTimeout;
				}
			}
			set
			{
				lock(SyncRoot)
				{
					transportStream.WriteTimeout = value;
				}
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// In secured mode the base Stream implementation is used, which goes through Read with a
		/// one-byte buffer. The lock is re-entrant, so the nested lock in Read does not block.
		/// </summary>
		public override int ReadByte()
		{
			lock (SyncRoot)
			{
				if (!isSecure)
				{
					return transportStream.ReadByte();
				}
				else
				{
					return base.ReadByte();
				}
			}
		}

		public override void WriteByte(byte value)
		{
			lock (SyncRoot)
			{
				if (!isSecure)
				{
					transportStream.WriteByte(value);
				}
				else
				{
					base.WriteByte(value);
				}
			}
		}

		public override void Flush()
		{
			lock (SyncRoot)
			{
				if (!isSecure)
				{
					transportStream.Flush();
				}
				else
				{	// write buffered, securing it first
					// A partly filled outBuf is sent as a message that may be shorter than
					// netBufferSize.
					if (outBacklog > 0)
					{
						WriteBacklogSecured();
					}
					transportStream.Flush();
				}
			}
		}

		private void WriteBacklogSecured()
		{
			// NB: No synchronization.

			if (nextOutputSequence == 0)
			{
				throw new SyritiaRemotingSequenceOverflowException("output sequence numbers are exhausted");
			}

			// Compute need for padding

			int paddingLen = (encryptedHeaderPortionLength + outBacklog) % blockSize;
			// Padding makes the encrypted header plus payload a whole number of blocks. Example:
			// 16-byte blocks, a 4-byte encrypted header and 10 payload bytes give (4 + 10) % 16 =
			// 14, so 2 bytes of padding.
			if (paddingLen != 0)
			{
				paddingLen = blockSize - paddingLen;
			}

			// Compute the total length of the message

			int msgLen = 8 + encryptionHeaderLength + outBacklog + paddingLen + icvBytes;

			// Fill the message header

			outBuf[0] = 0;
			outBuf[1] = 0;
			// Total message length, little-endian in bytes 2 and 3. With a 16-byte IV and a
			// 20-byte ICV, the example gives 8 + 20 + 10 + 2 + 20 = 60.
			outBuf[2] = (byte) msgLen;
			outBuf[3] = (byte) (msgLen >> 8);
			// Sequence number, little-endian in bytes 4 to 7; ReadSecured rejects any message
			// whose number is not the next one it expects.
			outBuf[4] = (byte) nextOutputSequence;
			outBuf[5] = (byte) (nextOutputSequence >> 8);
			outBuf[6] = (byte) (nextOutputSequence >> 16);
			outBuf[7] = (byte) (nextOutputSequence >> 24);

			if (this.EncryptionIsApplied)
			{
				int i = 8;
				
				// Create a random initialization vector (IV), if needed

				if (InitializationVectorIsNeeded)
				{
					// A fresh random IV for each message is written in the clear right after the
					// header and also set on cipherOut for this encryption.
					byte[] randomIV = new byte[blockSize];
					randomNumberGenerator.GetBytes(randomIV);
					Buffer.BlockCopy(randomIV, 0, outBuf, i, blockSize);
					i += blockSize;
					cipherOut.IV = randomIV;
				}

				// Encrypted header: two zero bytes, then the payload length little-endian, which
				// the receiver uses to drop the padding.
				outBuf[i++] = 0;
				outBuf[i++] = 0;
				outBuf[i++] = (byte) outBacklog;
				outBuf[i++] = (byte) (outBacklog >> 8);
			}

			// Zeroing the padding keeps bytes left over from an earlier message out of the frame.
			if (paddingLen > 0)
			{
				// clear the padding area before encrypting
				Array.Clear(outBuf, 8 + encryptionHeaderLength + outBacklog, paddingLen);
			}

			if (this.EncryptionIsApplied)
			{
				// Encrypt message

				using (ICryptoTransform encryptor = cipherOut.CreateEncryptor())
				{
					// Encrypts in place, starting just after the IV and covering the encrypted
					// header, payload and padding. In the example that is offset 24 for 16 bytes.
					TransformBuffer(encryptor, outBuf, 8 + this.encryptionHeaderLength - this.encryptedHeaderPortionLength, this.encryptedHeaderPortionLength + outBacklog + paddingLen);
				}
			}

			// The ICV slot is zeroed before hashing so that the receiver, zeroing the same slot in
			// its copy, hashes identical bytes. The MAC covers the clear header, the IV and the
			// ciphertext.
			Array.Clear(outBuf, msgLen - icvBytes, icvBytes);

			// Compute an ICV (hashed output) for the entire message

			byte[] computedICV = macOut.ComputeHash(outBuf, 0, msgLen);

			// Copy the ICV to the message

			Buffer.BlockCopy(computedICV, 0, outBuf, (msgLen - icvBytes), icvBytes);

			// Send the message and clean up

			try
			{
				// The finally advances the sequence number and empties the backlog even when the
				// transport write throws.
				transportStream.Write(outBuf, 0, msgLen);
			}
			finally
			{
				nextOutputSequence++;
				outBacklog = 0;
			}
		}

		/// <summary>
		/// Transforms the range in place, one block at a time if the transform cannot handle
		/// several. With padding off, length is a whole number of blocks.
		/// </summary>
		private void TransformBuffer(ICryptoTransform transform, byte[] buffer, int offset, int length)
		{
			int todo = 0;
			while (todo < length)
			{
				int blkLen = length - todo;
				if (blkLen > this.blockSize)
				{
					if (!transform.CanTransformMultipleBlocks)
					{
						blkLen = this.blockSize;
					}
				}

				int len = transform.TransformBlock(buffer, offset + todo, blkLen, buffer, offset + todo);

				// Advances by the count the transform reports, not by the requested length.
				todo += len;
			}
		}

		#endregion

		#region ISecureTransport Properties

		public override long Length
		{
			get { throw new NotImplementedException(); }
		}

		public override void SetLength(long value)
		{
			throw new NotImplementedException();
		}

		public override long Position
		{
			get { throw new NotImplementedException(); }
			set { throw new NotImplementedException(); }
		}

		#endregion

		#region ISecureTransport Methods

		public override int Read(byte[] buffer, int offset, int count)
		{
			lock(SyncRoot)
			{
				if (!isSecure)
				{
					return transportStream.Read(buffer, offset, count);
				}

				// Ensure we have a clear buffered output to keep the stream behavior well-defined

				if (outBacklog > 0)
				{
					// Pending output goes out first, so bytes written before a read are not held
					// back while this call waits on the transport.
					Flush();
				}

				if (buffer == null) { throw new ArgumentNullException("buffer"); }
				if (count < 0) { throw new ArgumentOutOfRangeException("count", "is negative"); }
				if (offset < 0) { throw new ArgumentOutOfRangeException("offset", "is negative"); }
				if ((offset + count) > buffer.Length) { throw new ArgumentOutOfRangeException("offset", "plus count exceed buffer length"); }

				if (count < 1)
				{
					return 0;
				}

				// A new message is read only when the plaintext of the previous one is used up. A
				// false result from ReadSecured means the transport ended, and Read reports that
				// as 0.
				if (inAvailSecured < 1 && !ReadSecured(count))
				{	// EOF
					return 0;
				}

				// Transfer from inBuf at inPosSecured of already secured bytes

				int batchRead = 0;

				// Copies at most what remains of the current message, so one call never spans two
				// messages and may return fewer than count bytes.
				while (inAvailSecured > 0 && count > 0)
				{
					buffer[offset++] = inBuf[inPosSecured++];
					inAvailSecured--;
					count--;
					batchRead++;
				}

				return batchRead;
			}
		}
		
		/// <summary>
		/// Reads exactly one message, authenticates it and leaves its plaintext at
		/// inBuf[inPosSecured] for inAvailSecured bytes; count plays no part in how much is read.
		/// The previous plaintext must already be consumed, because the new message is placed at
		/// the start of inBuf.
		/// </summary>
		private bool ReadSecured([SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "0", Justification="FxCop 1.32 bug")] int count)
		{
			if (nextInputSequence == 0)
			{
				throw new SyritiaRemotingSequenceOverflowException("input sequence numbers are exhausted");
			}

			// NB: Caller owns locking of syncRoot.
			int len = inAvailInsecure;

			// Moves any received bytes beyond the last message to the front, so the next header
			// starts at index 0.
			if (len > 0 && inReadPosInsecure > 0)
			{	// left shift inBuf of inAvailInsecure at inReadPosInsecure to start of buffer
				Buffer.BlockCopy(inBuf, inReadPosInsecure, inBuf, 0, len);
				inReadPosInsecure = 0;
			}

			int todo;
			// Requests first the 4 bytes that hold the length, then only the rest of that message,
			// so reads never run past the current message.
			while ((todo = ComputeBytesToRead(count)) > 0)
			{
				int batchRead = transportStream.Read(inBuf, len, todo);
				if (batchRead < 1)
				{
					return false; // EOF
				}

				len += batchRead;
				inAvailInsecure = len;
			}

			int msgLen = ComputeInMessageLength();

			// The message is marked consumed here, before it is verified; if a check below throws,
			// its bytes are already used up.
			inAvailInsecure -= msgLen;
			inReadPosInsecure = msgLen;

			int sequence = inBuf[4] | (inBuf[5] << 8) | (inBuf[6] << 16) | (inBuf[7] << 24);
			// Only exactly nextInputSequence is accepted, so any gap, repeat or reordering fails.
			if (sequence != this.nextInputSequence)
			{
				throw new SyritiaRemotingSecurityException("mismatching sequence number: got " + sequence + " expected " + this.nextInputSequence);
			}

			// recompute the message origin by clearing off ICV

			byte[] bufferOrigin = new byte[msgLen];
			// The HMAC is recomputed over a copy with the ICV slot zeroed, as in
			// WriteBacklogSecured; the received ICV stays in inBuf for the comparison.
			Buffer.BlockCopy(inBuf, 0, bufferOrigin, 0, (msgLen - icvBytes));

			//NB: Clears a buffer copy, not the original that is encrypted.
			Array.Clear(bufferOrigin, msgLen - icvBytes, icvBytes);

			// compute an ICV (hashed output) for the entire message origin

			byte[] computedICV = this.macIn.ComputeHash(bufferOrigin, 0, msgLen);

			// then compare the hashed value from the protected message and our computed hash: if there is a mismatch, either
			//		the message was tampered with (malice or good ol' communications errors) or the keys were different or the
			//		algorithm was different.

			for (int i = 0; i < icvBytes; i++)
			{
				// Only the first icvBytes of the hash are compared, matching the shortened ICV the
				// sender appended.
				if (computedICV[i] != inBuf[msgLen - icvBytes + i])
				{
					throw new SyritiaRemotingSecurityException("message cannot be authenticated");
				}
			}

			nextInputSequence++;

			// Covers everything between the 8-byte header and the ICV: IV, encrypted header,
			// payload and padding, or just the payload without encryption.
			inAvailSecured = msgLen - icvBytes - 8; // strips off msg integrity code
			inPosSecured = 8;

			if (this.EncryptionIsApplied)
			{
				// The IV is one block long, so this check also holds for the ciphertext that
				// follows it.
				if (inAvailSecured % this.blockSize != 0)
				{
					throw new SyritiaRemotingSecurityException("encrypted message is not a multiple of the negotiated block size");
				}

				if (InitializationVectorIsNeeded)
				{
					byte[] iv = new byte[this.blockSize];
					Buffer.BlockCopy(inBuf, inPosSecured, iv, 0, blockSize);
					this.cipherIn.IV = iv;

					inPosSecured += this.blockSize;
					inAvailSecured -= this.blockSize;
				}

				using (ICryptoTransform decryptor = this.cipherIn.CreateDecryptor())
				{
					TransformBuffer(decryptor, inBuf, inPosSecured, inAvailSecured);
				}

				// After decryption, bytes 2 and 3 of the encrypted header give the true payload
				// length, and anything beyond it is padding. Example: 16 decrypted bytes holding
				// 10 payload bytes pass, since 10 <= 16 - 4.
				int originalLen = (inBuf[inPosSecured + 2]) + (inBuf[inPosSecured + 3] << 8);
				if (originalLen > inAvailSecured - this.encryptedHeaderPortionLength)
				{
					throw new SyritiaRemotingSecurityException("decrypted message is authentic but its original length exceeds the security frame");
				}

				inPosSecured += 4;

				inAvailSecured = originalLen;
			}

			return true;
		}

		private bool EncryptionIsApplied
		{
			get
			{
				return cipherOut != null;
			}
		}

		private bool InitializationVectorIsNeeded
		{
			get
			{
				return this.EncryptionIsApplied && this.cipherOut.Mode == CipherMode.CBC;
			}
		}

		/// <summary>
		/// Returns how many more bytes the current message needs: first up to 4 for the length
		/// field, then the rest of the declared length, and 0 once it is complete.
		/// </summary>
		private int ComputeBytesToRead(int count)
		{
			if (inAvailInsecure < 4)
			{
				return 4 - inAvailInsecure;
			}

			int msgLen = ComputeInMessageLength();

			if (msgLen <= inAvailInsecure)
			{
				return 0;
			}

			return msgLen - inAvailInsecure;
		}

		/// <summary>
		/// Decodes the little-endian length in bytes 2 and 3 and bounds it. A length over inBuf's
		/// size cannot fit, so a peer framing with a larger bufferSize is rejected here; a length
		/// below header plus ICV cannot be a valid frame.
		/// </summary>
		private int ComputeInMessageLength()
		{
			int msgLen = (inBuf[3] << 8) + inBuf[2];
			if (msgLen > inBuf.Length)
			{
				throw new SyritiaRemotingSecurityException("message too large");
			}
			if (msgLen < 8 + encryptionHeaderLength + icvBytes)
			{
				throw new SyritiaRemotingSecurityException("message too short");
			}
			return msgLen;
		}

		public override long Seek(long offset, SeekOrigin origin)
		{
			throw new NotImplementedException();
		}

		public override void Write(byte[] buffer, int offset, int count)
		{
			lock(SyncRoot)
			{
				if (!isSecure)
				{
					transportStream.Write(buffer, offset, count);
					return;
				}

				if (buffer == null) { throw new ArgumentNullException("buffer"); }
				if (count < 0) { throw new ArgumentOutOfRangeException("count", "is negative"); }
				if (offset < 0) { throw new ArgumentOutOfRangeException("offset", "is negative"); }
				if ((offset + count) > buffer.Length) { throw new ArgumentOutOfRangeException("count", "plus offset exceeds buffer length"); }

				while (count > 0)
				{	// try and fill the outBuf as much as possible
					int batchSend = netBufferSize - outBacklog;
					if (batchSend > count) { batchSend = count; }

					// Payload is placed behind the clear and encryption headers, up to
					// netBufferSize bytes per message.
					Buffer.BlockCopy(buffer, offset, outBuf, 8 + encryptionHeaderLength + this.outBacklog, batchSend);
					offset += batchSend;
					count -= batchSend;
					outBacklog += batchSend;

					// count > 0 here means outBuf was just filled, so only full buffers are sent.
					// A shorter tail stays buffered until the next Write, Flush, Read,
					// ClearProtection, InitializeProtection or Close.
					if (count > 0 || outBacklog >= netBufferSize)
					{	// finished writting the outBuf or full, send out
						this.WriteBacklogSecured();
					}
				}
			}
		}

		#endregion

		#region ISecurableLayer Members

		/// <summary>
		/// A lock for this instance only, taken by every public member. Monitor locks are
		/// re-entrant, so nested calls such as Flush from Read do not deadlock.
		/// </summary>
		public object SyncRoot { get; private set; }

		#endregion

		private const int HEADER_LENGTH = 8;

		private Stream transportStream;

		private bool isSecure;
		/// <summary>
		/// Largest payload per message; once the encrypted header is added it fills a whole number
		/// of blocks.
		/// </summary>
		private int netBufferSize;
		private HMAC macOut;
		private HMAC macIn;
		private SymmetricAlgorithm cipherOut;
		private SymmetricAlgorithm cipherIn;
		private int icvBytes;
		private int blockSize;
		/// <summary>
		/// IV plus the 4-byte encrypted header, or 0 without encryption; it follows the 8-byte
		/// clear header.
		/// </summary>
		private int encryptionHeaderLength;
		/// <summary>
		/// The encrypted part of encryptionHeaderLength: 4 bytes, or 0.
		/// </summary>
		private int encryptedHeaderPortionLength;

		/// <summary>
		/// Holds raw received bytes. After verification, inPosSecured and inAvailSecured mark the
		/// plaintext still to be returned, while inReadPosInsecure and inAvailInsecure mark raw
		/// bytes beyond the current message.
		/// </summary>
		private byte[] inBuf;
		private int inAvailSecured;
		private int inPosSecured;
		private int inAvailInsecure;
		private int inReadPosInsecure;

		/// <summary>
		/// Holds the frame being built; outBacklog counts the payload bytes placed after the
		/// headers.
		/// </summary>
		private byte[] outBuf;
		private int outBacklog;

		/// <summary>
		/// Next sequence numbers to expect and to send; both restart at 1 on each
		/// InitializeProtection.
		/// </summary>
		private int nextInputSequence;
		private int nextOutputSequence;

		private RNGCryptoServiceProvider randomNumberGenerator;
	}
}
