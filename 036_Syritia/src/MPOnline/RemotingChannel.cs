using System;
using System.Collections.Generic;
using System.Runtime.Remoting.Messaging;
using System.Security;
using Syritia.Online;
using Syritia.Online.Services;
using Syritia.Remoting;

namespace Syritia.MPOnline
{
	/// <summary>
	/// An online channel to a solvaDor device over the remoting library. The binding is the
	/// communication parameter of the resource, e.g. "DLL SOCOMM.DLL -ip127.0.0.1 -p41100 -to5000".
	/// </summary>
	/// <remarks>
	/// GetService hands out the online services (IDeviceInfoService, IDataAccessService2,
	/// IForceService, IPlcControlService, IBasicSecurityService), which call the device's remoting
	/// services; any other type is looked up on the device directly.
	/// </remarks>
	public class RemotingChannel : IOnlineChannel
	{
		private readonly string binding;
		private readonly SyritiaRemotingAdapter adapter = new SyritiaRemotingAdapter();
		private readonly Dictionary<Type, object> services = new Dictionary<Type, object>();

		public RemotingChannel(string binding)
		{
			this.binding = binding;
		}

		/// <summary>
		/// The time a call waits for the device's reply; set it before connecting.
		/// </summary>
		public TimeSpan Timeout
		{
			get { return adapter.Timeout; }
			set { adapter.Timeout = value; }
		}

		public bool IsConnected
		{
			get { return adapter.IsConnected; }
		}

		internal ISecurableLayer SecurityLayer
		{
			get { return adapter.SecurityLayer; }
		}

		public void Connect()
		{
			lock (services)
			{
				services.Clear();
			}
			adapter.Connect(binding);
		}

		public IAsyncResult BeginConnect(AsyncCallback callback, object state)
		{
			Action connect = Connect;
			return connect.BeginInvoke(callback, state);
		}

		public void EndConnect(IAsyncResult asyncResult)
		{
			((Action)((AsyncResult)asyncResult).AsyncDelegate).EndInvoke(asyncResult);
		}

		public void Disconnect()
		{
			adapter.Disconnect();
			lock (services)
			{
				services.Clear();
			}
		}

		public bool IsPrologueNecessary
		{
			get { return adapter.IsPrologueNecessary; }
		}

		public bool Prologue(string user, SecureString password, out SecureString password2, out int wrongPasswordDelay)
		{
			return adapter.Prologue(user, password, out password2, out wrongPasswordDelay);
		}

		/// <summary>
		/// The online service of the given type, or null when the device does not offer what it needs.
		/// </summary>
		public object GetService(Type serviceType)
		{
			lock (services)
			{
				object service;
				if (!services.TryGetValue(serviceType, out service))
				{
					if (serviceType == typeof(IDeviceInfoService))
						service = new DeviceInfoClient(this);
					else if (serviceType == typeof(IDataAccessService2))
						service = new DataAccessClient(this);
					else if (serviceType == typeof(IForceService))
						service = new ForceClient(this);
					else if (serviceType == typeof(IPlcControlService))
						service = new PlcControlClient(this);
					else if (serviceType == typeof(IBasicSecurityService))
						service = Wire<Syritia.Remoting.Services.IBasicSecurityService>() == null ? null : new BasicSecurityClient(this);
					else
						service = adapter.GetService(serviceType);
					services[serviceType] = service;
				}
				return service;
			}
		}

		/// <summary>
		/// A remoting service of the device, looked up once per connection.
		/// </summary>
		internal T Wire<T>() where T : class
		{
			return (T)GetService(typeof(T));
		}
	}
}
