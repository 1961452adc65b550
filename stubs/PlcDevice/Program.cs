// Stand-in for a PLC device (outside code: the controller's firmware). It speaks the remoting
// protocol of Syritia.Remoting on a loopback port and serves the Syritia.RemotingServices
// contracts from its own state (see Device.cs). One connection is served at a time.
using System;
using System.Globalization;
using System.Net;
using System.Net.Sockets;

namespace PlcDevice
{
	internal static class Program
	{
		/// <summary>
		/// PlcDevice.exe port [password]: port 0 takes a free port; the port in use is printed.
		/// With a password the device asks for the basic security login.
		/// </summary>
		private static int Main(string[] args)
		{
			if (args.Length < 1)
			{
				Console.Error.WriteLine("usage: PlcDevice.exe port [password]");
				return 1;
			}

			TcpListener listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0], CultureInfo.InvariantCulture));
			listener.Start();
			Device device = new Device(args.Length > 1 ? args[1] : null);
			Console.WriteLine("PLC stand-in listening on 127.0.0.1:{0}", ((IPEndPoint)listener.LocalEndpoint).Port);

			while (true)
			{
				using (TcpClient client = listener.AcceptTcpClient())
				{
					try
					{
						new Connection(client.GetStream(), device).Serve();
					}
					catch (Exception ex)
					{
						Console.WriteLine("connection ended: {0}", ex.Message);
					}
				}
			}
		}
	}
}
