/*
 * Implements the remoting hooks over IPC channels. The client stores the port name and registers a
 * client channel. The server swaps any existing channel named "ipc" for its own and restores that
 * channel on teardown. Object URLs combine the stored port name with a per-type URI.
 */
using System;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;

namespace Syritia.ObjectStore.DomainObjects.Remoting
{
	public class IpcRemoting : ChannelRemoting
	{
		/// <summary>
		/// Holds the displaced channel between SetupServer and TearDownServer so that it can be
		/// registered again.
		/// </summary>
		private IChannel previous;
		private IChannel clientChannel, serverChannel;
		private string portName;

		public IpcRemoting()
		{
		}

		protected override void SetupClient(string portName)
		{
			if(clientChannel != null)
			{
				throw new InvalidOperationException("Client already initialized");
			}

			// GetObjectUrl reads this value, so calling it before client setup throws.
			this.portName = portName;
			
			clientChannel = new IpcClientChannel();
			ChannelServices.RegisterChannel(clientChannel, false);
		}

		protected override void SetupServer(string portName)
		{
			if(serverChannel != null)
			{
				throw new InvalidOperationException("Server already initialized.");
			}

			// Lets check if there is already an IPC channel marked
			previous = ChannelServices.GetChannel("ipc");
			
			// if there is, remove it
			if(previous != null)
			{
				ChannelServices.UnregisterChannel(previous);
			}
			
			serverChannel = new IpcServerChannel(portName);
			ChannelServices.RegisterChannel(serverChannel, false);
		}

		protected override void TearDownClient()
		{
			ChannelServices.UnregisterChannel(clientChannel);
		}

		protected override void TearDownServer()
		{
			// first remove our channel
			ChannelServices.UnregisterChannel(serverChannel);
			
			// then add back the original (if it existed)
			if(previous != null)
			{
				ChannelServices.RegisterChannel(previous, false);
				previous = null;
			}
		}

		protected override string GetObjectUri(Type objectType)
		{
			// For example, a type named RSolution gets the URI RSolution.rem, which is the same
			// URI the server registers it under.
			return objectType.Name + ".rem";
		}

		protected override string GetObjectUrl(Type objectType)
		{
			if((portName == null) || (portName.Length == 0))
			{
				throw new InvalidOperationException("No port name available.");
			}

			return "ipc://" + portName + "/" + GetObjectUri(objectType);
		}
	}
}
