namespace Syritia.Security.Cryptography
{
	/// <summary>
	/// Algorithms and keys with which a securable layer signs, and optionally encrypts, its traffic.
	/// "Out" keys secure what this side sends, "In" keys check what it receives; the peer holds
	/// them the other way round.
	/// </summary>
	public class DataProtectingProperties
	{
		/// <summary>The HMAC algorithm; ResultBytes is the length of the code sent.</summary>
		public ProtectionAlgorithm AuthenticationAlgorithm { get; set; }

		public ProtectionKey AuthenticationKeyOut { get; set; }

		public ProtectionKey AuthenticationKeyIn { get; set; }

		/// <summary>The cipher, or null for signing only.</summary>
		public ProtectionAlgorithm EncryptionAlgorithm { get; set; }

		public ProtectionKey EncryptionKeyOut { get; set; }

		public ProtectionKey EncryptionKeyIn { get; set; }
	}

	/// <summary>
	/// An algorithm known to the crypto configuration by its name, e.g. "HMACSHA1" or "AES".
	/// </summary>
	public class ProtectionAlgorithm
	{
		public ProtectionAlgorithm(string name, int resultBytes, int blockSizeBytes)
		{
			Name = name;
			ResultBytes = resultBytes;
			BlockSizeBytes = blockSizeBytes;
		}

		public string Name { get; private set; }

		/// <summary>Bytes of the (possibly truncated) hash that are used.</summary>
		public int ResultBytes { get; private set; }

		public int BlockSizeBytes { get; private set; }
	}

	/// <summary>
	/// The bytes of a key, agreed by both ends for one connection.
	/// </summary>
	public class ProtectionKey
	{
		public ProtectionKey(byte[] data)
		{
			Data = data;
		}

		public byte[] Data { get; private set; }
	}
}
