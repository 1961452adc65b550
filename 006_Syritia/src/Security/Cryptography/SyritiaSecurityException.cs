/*
 * A serializable SyritiaException subtype whose constructors add no state and only pass their
 * arguments on to the base constructors.
 */
using System;
using System.Runtime.Serialization;
using Syritia.Components;

namespace Syritia.Security.Cryptography
{
	/// <summary>A security error: a message that cannot be authenticated or decrypted.</summary>
	[Serializable]
	public class SyritiaSecurityException : SyritiaException
	{
		public SyritiaSecurityException() { }

		public SyritiaSecurityException(string message) : base(message) { }

		public SyritiaSecurityException(string message, Exception inner) : base(message, inner) { }

		/// <summary>
		/// Deserialization calls this constructor to rebuild a serialized instance; with no fields
		/// of its own, the base restores everything.
		/// </summary>
		protected SyritiaSecurityException(SerializationInfo info, StreamingContext context) : base(info, context) { }
	}
}
