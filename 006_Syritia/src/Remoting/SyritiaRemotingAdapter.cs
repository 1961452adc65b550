using System;
using System.Linq;
using System.Security;
using System.Runtime.Remoting.Proxies;
using System.Reflection;
using System.Threading;
using System.Runtime.Remoting.Messaging;
using System.Diagnostics.CodeAnalysis;
using Syritia.Internal.Remoting;
using System.Security.Cryptography;

namespace Syritia.Remoting
{
	/// <summary>
	/// Connect to Syritia Remote Service, and provide a channel manager to exchange data between the remote services.
	/// </summary>
	/// <example>
	/// <code>
	/// using System.Runtime.Serialization;
	/// 
	/// // a remote hello interface, you must inherit from MarshalByRefObject.
	/// // you can use this also for external DLLs and interfaces as well.
	/// // in this case it's a simple sample, return the sum of two double values.
	/// // it's neccessary that your data is fully marshalable between the client and server.
	/// // the server will deval exceptions between 0-255, it will return an unknown error.
	/// // this code should run on both the client and server.
	/// [ServiceCode(201, 64730)]
	/// [Endpoint("syritia.remote.sample.iecho",64730)]
	/// public interface IEchoService
	/// {
	///		string Echo(string msg);
	/// }
	/// 
	/// SyritiaRemotingAdapter remoteSys = new SyritiaRemotingAdapter();
	/// // connect to a remote service on ip address 192.168.1.42 connecting a port of 10012
	/// remoteSys.Connect("192.168.1.42", 10012);
	/// 
	/// // derive the interface we'd like to call through SYRITIA Datalink
	/// IEchoService sample = (IEchoService)remoteSys.GetService(typeof(IEchoService));
	/// 
	/// string ret = sample.Echo("hello world!");
	/// </code>
	/// </example>
	#pragma warning disable 1591	// Missing XML comment for publicly visible type or member
	public class SyritiaRemotingAdapter : IServiceProvider, IDisposable
	{
		private Syritia.Internal.Remoting.SyritiaTransportSink transport;
		/// <summary>
		/// The default is 10 seconds. The value is copied into each proxy at GetService time, so
		/// changing it later does not affect proxies that already exist.
		/// </summary>
		private TimeSpan timeout = new TimeSpan(0, 0, 10);

		public TimeSpan Timeout
		{
            get { return timeout; }
			set { timeout = value; }
		}

		/// <summary>
		/// Connect to a Remoting TCP Service.
		/// </summary>
		/// <param name="server">Ipaddress of the server to connect to.</param>
		/// <param name="port">Port of the remoting server to connect to.</param>
		public void Connect(string server, int port)
		{
			// Every member that touches transport locks this instance, except SecurityLayer,
			// IsPrologueNecessary and Prologue.
			lock (this)
			{
				// Each Connect creates a new sink and replaces the field.
				transport = new Syritia.Internal.Remoting.SyritiaTransportSink();
				transport.Connect(server, port);
			}
		}

		/// <summary>
		/// Connect to a Remoting DLL Service
		/// </summary>
		/// <param name="binding">DLL Name.</param>
		public void Connect(string binding)
		{
			lock (this)
			{
				transport = new Syritia.Internal.Remoting.SyritiaTransportSink();
				transport.Connect(binding);
			}
		}

		/// <summary>
		/// disconnect from the Syritia remote service.
		/// </summary>
		public void Disconnect()
		{
			lock (this)
			{
				if (transport != null)
				{
					// Disconnect closes and clears the client and stream, so Dispose finds nothing
					// further to close.
					transport.Disconnect();
					transport.Dispose();
					transport = null;
				}
			}
		}

		public bool IsPrologueNecessary
		{
			get
			{
				// Requires a prior Connect, because transport is null before that and after
				// Disconnect.
				return transport.IsPrologueNecessary;
			}
		}

		public bool Prologue(string user, SecureString password, out SecureString password2, out int wrongPasswordDelay)
		{
			return transport.Prologue(user, password, out password2, out wrongPasswordDelay);
		}

		/// <summary>
		/// Dispose this instance.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
				Disconnect();
		}

		/// <summary>
		/// Dispose this instance.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly", Justification = "Not a finalizer pattern. ignore this warning, see http://community.connect.microsoft.com/VisualStudio/feedback/details/470870/ca1063")]
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		#region IServiceProvider Members

		/// <summary>
		/// Get an object by type only.
		/// </summary>
		/// <param name="serviceType">Type of the object we want to retrieve.</param>
		/// <returns>an object which represents a remote .Net Service</returns>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303", Justification = "Message is not displayed in any ui.")]
		[SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "0", Justification = "Message is not displayed in any ui.")]
		public object GetService(Type serviceType)
		{
			// The argument is checked before taking the lock.
			if (serviceType == null)
				throw new ArgumentNullException("serviceType");

			lock (this)
			{
				if (transport == null)
					throw new InvalidOperationException("GetService() cannot be used on an unconnected SyritiaRemotingAdapter. Call Connect() first.");

				// The proxy captures the current timeout and the current transport.
				Syritia.Internal.Remoting.SyritiaRemotingProxy proxy = new Syritia.Internal.Remoting.SyritiaRemotingProxy(serviceType, transport, timeout);
				// A result of 0 means the remote side did not provide the service, and the caller
				// gets null instead of a proxy.
				int success = proxy.GetService();

				// if it's invalid return null, or return the transparent proxy
				if (success == 0)
					return null;

				return proxy.GetTransparentProxy();
			}
		}

		#endregion

		/// <summary>
		/// Get the security layer used to secure communication with a remote client.
		/// </summary>
		/// <value>the security layer which can be used to disable encryption.</value>
		public ISecurableLayer SecurityLayer
		{
			get
			{
				// Returns null when no transport exists, so callers must check the result before
				// disabling encryption.
				if (transport != null)
					return transport.SecurityLayer;
				else
					return null;
			}
		}

		public bool IsConnected
		{
			get
			{
				lock (this)
				{
					if (transport == null)
						return false;

					return transport.IsConnected;
				}
			}
		}
	}
	#pragma warning restore 1591
}
