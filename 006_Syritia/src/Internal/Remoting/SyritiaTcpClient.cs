using System.Net.Sockets;

namespace Syritia.Internal.Remoting
{
	/// <summary>
	/// The TCP client of a remoting connection. Requests are small, so they are sent without delay.
	/// </summary>
	internal class SyritiaTcpClient : TcpClient
	{
		public SyritiaTcpClient()
		{
			NoDelay = true;
		}

		public SyritiaTcpClient(string hostname, int port)
			: base(hostname, port)
		{
			NoDelay = true;
		}
	}
}
