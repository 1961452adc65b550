using System.Runtime.Remoting.Messaging;

namespace Syritia.Internal.Remoting
{
	/// <summary>
	/// The formatter end of a proxy: looks services up and turns a call into a request and its reply.
	/// </summary>
	internal interface ISyritiaClientFormatterSink
	{
		IMessage SyncProcessMessage(IMessage msg, int serviceHandle);

		/// <summary>
		/// Returns the service handle, or 0 when the peer does not offer the service.
		/// </summary>
		int GetService(string serviceName);
	}
}
