using Syritia.Internal.Remoting;
using Syritia.Security.Authentication;

namespace Syritia.Remoting.Services
{
	/// <summary>
	/// Opens a basic security handshake: who logs in, the protection asked for, and the client's
	/// random challenge.
	/// </summary>
	public struct BasicSecurityInitRequest
	{
		public CredentialsTypes CredentialsType;

		[SyritiaMarshalAs(SyritiaMarshalType.String)]
		public string UserName;

		public BasicProtectionAlgorithm Algorithm;
		public byte[] ClientNonce;
	}

	/// <summary>
	/// The device's random challenge. A WrongPasswordDelay above 0 refuses the handshake: the
	/// seconds to wait after earlier wrong passwords.
	/// </summary>
	public struct BasicSecurityInitResponse
	{
		public int WrongPasswordDelay;
		public byte[] ServerNonce;
	}

	/// <summary>
	/// The outcome of the client's proof: when accepted, the device's own proof; otherwise the
	/// seconds to wait before the next try.
	/// </summary>
	public struct BasicSecurityConfirmResponse
	{
		public bool Accepted;
		public int WrongPasswordDelay;
		public byte[] Hmac;
	}
}
