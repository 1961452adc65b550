/*
 * Keeps one process-wide remoting backend, created by reflection from a subclass type, and routes
 * channel setup, teardown and object lookup through its abstract hooks. Setup must run before
 * Instance, GetObjectStore or any lookup, since these read the shared instance. In the server
 * role, Setup also publishes remote types as singleton well-known services.
 */
using System;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Threading;

namespace Syritia.ObjectStore.DomainObjects.Remoting
{
	public abstract class ChannelRemoting
	{
		/// <summary>
		/// Stays null until the first Setup call; after that the first created instance is reused,
		/// even when a later Setup call passes a different type.
		/// </summary>
		private static ChannelRemoting instance;

		protected abstract void SetupClient(string portName);
		protected abstract void SetupServer(string portName);
		protected abstract string GetObjectUri(Type objectType);
		protected abstract string GetObjectUrl(Type objectType);
		protected abstract void TearDownClient();
		protected abstract void TearDownServer();

		public static ChannelRemoting Instance
		{
			get
			{
				if(instance == null)
				{
					throw new InvalidOperationException();
				}

				return instance;
			}
		}

		public static void Setup(Type remoteType, RemoteRole role, string portName)
		{
			if(instance == null)
			{
				// The second null check inside the lock stops two threads that both saw null from
				// each creating an instance.
				lock(remoteType)
				{
					if(instance == null)
					{
						instance = (ChannelRemoting)Activator.CreateInstance(remoteType);
					}
				}
			}

			// A role other than Client or Server only creates the instance and opens no channel.
			if(role == RemoteRole.Client)
			{
				instance.SetupClient(portName);

			} else if(role == RemoteRole.Server)
			{
				instance.SetupServer(portName);

				RegisterServerType(typeof(RObjectStore));
				RegisterServerType(typeof(RSolution));
				RegisterServerType(typeof(RGlobalStringPool));
				RegisterServerType(typeof(RObjectStore));
				RegisterServerType(typeof(RDomainProject));
				RegisterServerType(typeof(RDomainCatalog));
				RegisterServerType(typeof(RDomainCatalogFolder));
				RegisterServerType(typeof(RDomainModuleType));
				RegisterServerType(typeof(RDomainModule));
			}
		}

		public static void TearDown(RemoteRole role)
		{
			if(instance != null)
			{
				lock(instance)
				{
					if(instance != null)
					{
						if(role == RemoteRole.Client)
						{
							instance.TearDownClient();

						} else if(role == RemoteRole.Server)
						{
							instance.TearDownServer();
						}
					}
				}
			}
		}

		public static RObjectStore GetObjectStore()
		{
			RObjectStore server = GetObject<RObjectStore>();

			bool retry;

		    // Retries without limit until Ping succeeds, waiting 250 ms between attempts;
		    // exception types other than RemotingException propagate.
		    do
			{
		        retry = false;
			    try
			    {
			        server.Ping();
			    }
			    catch (RemotingException)
			    {
			        retry = true;
					Thread.Sleep(250);
			    }
			} while (retry);

		    return server;
		}

		private static void RegisterServerType(Type objectType)
		{
			WellKnownServiceTypeEntry[] serviceTypes = RemotingConfiguration.GetRegisteredWellKnownServiceTypes();

			// Returns early for types already registered, so a repeated server setup does not
			// register the same service twice.
			foreach(WellKnownServiceTypeEntry profile in serviceTypes)
			{
				if(profile.ObjectType == objectType)
				{
					return;
				}
			}

			string objectUri = instance.GetObjectUri(objectType);

			RemotingConfiguration.RegisterWellKnownServiceType(objectType, objectUri, WellKnownObjectMode.Singleton);
		}

		private static T GetObject<T>()
		{
			return (T)Activator.GetObject(typeof(T), instance.GetObjectUrl(typeof(T)));
		}
	}
}
