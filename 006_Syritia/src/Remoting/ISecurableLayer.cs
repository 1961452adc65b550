using Syritia.Security.Cryptography;

namespace Syritia.Remoting
{
	/// <summary>
	/// A layer of the connection that can sign and encrypt the traffic once both ends agreed on keys.
	/// </summary>
	public interface ISecurableLayer
	{
		/// <summary>
		/// Secures all traffic from the next message on; bufferSize bounds one secured message.
		/// </summary>
		void InitializeProtection(int bufferSize, DataProtectingProperties protectionProperties);

		/// <summary>
		/// Sends and receives in clear again.
		/// </summary>
		void ClearProtection();

		object SyncRoot { get; }
	}
}
