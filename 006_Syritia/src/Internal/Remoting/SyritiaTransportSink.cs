using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics;
using System.Globalization;
using System.Security;
using System.Text.RegularExpressions;
using Syritia.Online;
using Syritia.Remoting;

namespace Syritia.Internal.Remoting
{
	/// <summary>
	/// Transport sink we use for our communcations. This is similir to the .Net HttpClientChannel,
	/// but does the communication over TCP, not the Http protocol.
	/// </summary>
	#pragma warning disable 1591	// Missing XML comment for publicly visible type or member
	[Switch("Syritia.Remoting", typeof(SourceSwitch))]
	internal class SyritiaTransportSink : IDisposable
	{
		/// <summary>
		/// client is set only on the TCP path and dllStream only on the module path, so
		/// IsPrologueNecessary can be true only after Connect(binding) picked a module.
		/// </summary>
		SyritiaTcpClient        client;
		Stream              stream;
		ISecurableLayer     securityLayer;
		DllCommunicationStream dllStream;

		/// <summary>
		/// Create a client sink channel that others can chain themselvs to.
		/// </summary>
		public SyritiaTransportSink()
		{
		}

		public void Connect(string server, int port)
		{
			// Without an explicit value, send and receive timeouts default to 5000 ms.
			Connect(server, port, 5000);
		}

		public void Connect(string server, int port, int timeout)
		{
			// Reconnecting on a live sink closes the old connection first.
			if (IsConnected)
				Disconnect();

			try
			{
				IPAddress ip = null;

				// A literal IP address goes through an explicit endpoint; any other server string
				// goes to the SyritiaTcpClient(server, port) constructor.
				if (IPAddress.TryParse(server, out ip) == true)
				{
					IPEndPoint ipEP = new IPEndPoint(ip, port);
					client = new SyritiaTcpClient();

					// [Mono][Bug 50268] Socket.Connect function (.NET framework) when Timeout is expired
					// Under OSX platform, control is not returned to the application after receiving 
					// a response from the server.

					// This is a conditional linux fix border. Here we merge the Connect function so that 
					// it works under Mac OSX.

					bool bIsTestPlatformLinuxWindows = (Environment.OSVersion.Platform == PlatformID.Unix) || (Environment.OSVersion.Platform == PlatformID.MacOSX);
					// Windows uses a blocking Connect. Unix and MacOSX start BeginConnect and poll
					// its outcome instead.
					if (!bIsTestPlatformLinuxWindows)
					{
						client.Connect(ipEP);   // for Windows
					}
					else
					{
						// for Linux and OSX
						DateTime aConnectStartTime = DateTime.Now;
						bool isConnected = false;
						Exception cnnException = null;

                #pragma warning disable 219
						// The callback only raises flags. The loop below polls them every 100 ms
						// for a fixed 2000 ms, independent of the timeout argument.
						SyritiaTcpClient connectingClient = client;
						connectingClient.BeginConnect(ipEP.Address, port, new AsyncCallback((ar) =>
						{
							try
							{
								connectingClient.EndConnect(ar);
								isConnected = true;
							}
							catch (SocketException ex)
							{
								// Only the first SocketException is kept and rethrown.
								if (cnnException == null)   // save the first exception
									cnnException = ex;
							}
							catch (Exception)
							{
								// Any other failure (e.g. the client was closed meanwhile) must not
								// go unhandled on the pool thread; the wait below then times out.
							}
						}), null);
                #pragma warning restore 219

						// Wait until we are connected or the timeout expired
						do
						{
							if (isConnected == true)
								break;
							if (cnnException != null)
								break;
							// sleep for a while to not hog the CPU
							System.Threading.Thread.Sleep(100);
						} while ((DateTime.Now - aConnectStartTime).TotalMilliseconds < 2000);

						// Test for connecting timeout
						if ((isConnected != true) && (cnnException == null))
							cnnException = new SocketException((int)SocketError.TimedOut);

						// A TimedOut SocketException is raised on expiry so the catch below wraps
						// it the same way as a refused connection.
						if (cnnException != null)
							throw cnnException;
					}
				}
				else
				{
					client = new SyritiaTcpClient(server, port);
				}

				// timeout is in milliseconds and applies to every later send and receive.
				client.SendTimeout = timeout;
				client.ReceiveTimeout = timeout;
				stream = client.GetStream();

				// The order is network stream, then security layer, then buffer, then remoting
				// stream. securityLayer keeps a reference to the inner layer after stream is
				// replaced by the outer wrappers.
				this.securityLayer = new RemotingSecurityLayer(stream);
				this.stream = (Stream)this.securityLayer;

				// to increase performance we pack our 'small' communication blocks into a larger buffer and send it.
				stream = new RemotingStream(
					new BufferedStream(stream));
			}
			catch (SocketException ex)
			{
				// Only SocketException is wrapped. After it, IsConnected reports false.
				stream = null;
				throw new SyritiaFatalCommunicationException(
					string.Format(CultureInfo.InvariantCulture, "Cannot connect to {0}:{1}", server, port), ex);
			}
		}

		public void Connect(string binding)
		{
			if (IsConnected)
				Disconnect();

			// The binding must start with "DLL" or "SIM", case-insensitively, followed by one
			// separator character.
			if((binding.StartsWith("DLL", StringComparison.OrdinalIgnoreCase)==false)
				&&(binding.StartsWith("SIM", StringComparison.OrdinalIgnoreCase)==false))
				throw new ArgumentOutOfRangeException("binding", "Unknown binding Information.");

			// The first ".DLL" marks the end of the module name.
			int iEndOfDllPos = binding.IndexOf(".DLL", StringComparison.OrdinalIgnoreCase);
			if (iEndOfDllPos == -1)
				throw new ArgumentOutOfRangeException("binding", "Invalid DLL file name.");

			// The second argument is a length. Because the prefix and ".DLL" both span 4
			// characters, the extension is kept. For "DLL SoComm.dll -to5", the position is 10,
			// fileName is "SoComm.dll" and parameters is "-to5".
			string fileName   = binding.Substring(4, iEndOfDllPos).Trim();
			string parameters = binding.Substring(iEndOfDllPos + 4).Trim();

			// SOCOMM.DLL is never loaded; its parameters are turned into a plain TCP connection.
			if( fileName.ToUpper(CultureInfo.InvariantCulture)=="SOCOMM.DLL")
			{
				// "-ip", "-p" and "-to" must appear in this order, each separated by one
				// whitespace character.
				Match match = Regex.Match(parameters, @"\-ip(?<ip>\S+)\s\-p(?<port>\d+)\s\-to(?<timeout>\d+)",RegexOptions.IgnoreCase);
				if(match.Success==false)
					throw new ArgumentOutOfRangeException("binding", string.Format(CultureInfo.InvariantCulture, "invalide binding information: '{0}'", binding));

				// Named groups are numbered 1, 2 and 3 in pattern order. A digit string too large
				// for int throws OverflowException.
				int port    = int.Parse(match.Groups[2].Value, CultureInfo.InvariantCulture);
				int timeout = int.Parse(match.Groups[3].Value, CultureInfo.InvariantCulture);
				Connect(match.Groups[1].Value, port, timeout);
			}
			else
			{
				// Module streams get the security layer but no buffering or remoting stream
				// wrapper.
				dllStream = new DllCommunicationStream();
				stream = dllStream;
				dllStream.Connect(fileName, parameters);

				this.securityLayer = new RemotingSecurityLayer(stream);
				this.stream = (Stream)this.securityLayer;
			}
		}

		public void Disconnect()
		{
			try
			{
				if (client != null)
				{
					client.Close();
					client = null;
				}

				if (stream != null)
				{
					stream.Close();
					stream = null;
				}
			}
			catch(SyritiaFatalCommunicationException)
			{
				// it's okay, we want to disconnect so it's okay if the connection is already lost!!!!
				client=null;
				stream=null;
			}
			catch(SocketException)
			{
				// ignore errors that come from closing the connection, it's possible we haven't connected yet, etc.
			}
		}

		/// <summary>
		/// Only a loaded communication module can require a sign-in prologue.
		/// </summary>
		public bool IsPrologueNecessary
		{
			get
			{
				return dllStream!=null && dllStream.IsPrologueNecessary;
			}
		}

		public bool Prologue(string user, SecureString password, out SecureString password2, out int wrongPasswordDelay)
		{
			if (!IsPrologueNecessary)
				throw new InvalidOperationException("Syritia.Internal.Remoting.SyritiaTransportSink.Prologue");

			return dllStream.Prologue(user, password, out password2, out wrongPasswordDelay);
		}

		public Stream GetRequestStream()
		{
			return stream;
		}

		public ISecurableLayer SecurityLayer
		{
			get { return securityLayer; }
		}

		/// <summary>
		/// Requests and responses share one stream.
		/// </summary>
		public void ProcessMessage(IMessage msg, Stream requestStream, out Stream responseStream)
		{
			responseStream = requestStream;
		}

		public bool IsConnected
		{
			get
			{
				// Only the presence of a stream is checked, not the state of the socket.
				return stream != null;
			}
		}

		#region IDisposable Members

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (client != null)
					client.Close();
				if (stream != null)
					stream.Close();
				
				client = null;
				stream = null;
			}
		}

		[SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly", Justification = "Not a finalizer pattern. ignore this warning, see http://community.connect.microsoft.com/VisualStudio/feedback/details/470870/ca1063")]
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		#endregion
	}
	#pragma warning restore 1591
}
