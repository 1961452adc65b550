/*
 * Carries remoting calls over a transport sink. SyncProcessMessage serializes a method call with
 * its service handle, writes it to the request stream, lets the transport sink process it, and
 * deserializes the reply against a deadline of now plus timeout. GetService does the same for a
 * service-name lookup and returns a handle. methodCallActive is true while either call runs.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Runtime.Remoting.Messaging;
using Syritia.Online;

namespace Syritia.Internal.Remoting
{
	internal class SyritiaClientFormatterSink : ISyritiaClientFormatterSink
	{
		#region ISyritiaClientFormatterSink Members

		/// <summary>
		/// Failures are not thrown but returned inside a ReturnMessage holding a
		/// SyritiaFatalCommunicationException, so the proxy raises them to the caller.
		/// </summary>
		public IMessage SyncProcessMessage (IMessage msg, int serviceHandle)
		{
			methodCallActive = true;
		
			IMessage returnMessage;
			IMethodCallMessage callMsg = msg as IMethodCallMessage;
			try
			{
				// A null request stream is treated as a closed connection.
				Stream networkStream = nextChannelSink.GetRequestStream();
				if (networkStream != null)
				{
					Stream responseStream;
					// Use memory stream trick to know how many bytes written
					using (MemoryStream s = new MemoryStream(1024))
					{
						SyritiaRemotingFormatter.SerializeMessage(serviceHandle, msg, s);
						// GetBuffer returns the whole backing array, which can be longer than the
						// data, so Position bounds the write; the serialized call goes out in one
						// Write.
						networkStream.Write(s.GetBuffer(), 0, (int) s.Position);
					}
					nextChannelSink.ProcessMessage(msg, networkStream, out responseStream);
					// The deadline is fixed once, after the request has been handed on, and passed
					// as an absolute time.
					returnMessage = SyritiaRemotingFormatter.DeserializeMessage(responseStream, callMsg, DateTime.Now+ timeout);
				}
				else
					returnMessage = new ReturnMessage(
						new SyritiaFatalCommunicationException("Communication error - connection already closed."),
						callMsg);
			}
			catch (IOException ex)
			{
				returnMessage = new ReturnMessage(
					new SyritiaFatalCommunicationException("Communication error - no data from server.", ex),
					callMsg);
			}
			catch (SocketException ex)
			{
				returnMessage = new ReturnMessage(
					new SyritiaFatalCommunicationException("Communication error - no data from server.", ex),
					callMsg);
			}
			catch (Exception ex)
			{
				// Every other exception is wrapped too, so communication failures reach the caller
				// as a return message rather than as a throw.
				returnMessage = new ReturnMessage(
					new SyritiaFatalCommunicationException("Communication error - internal error.", ex),
					callMsg);
			}
			finally
			{
				this.methodCallActive = false;
			}
			return returnMessage;
		}

		public int GetService(string serviceName)
		{
			int serviceHandle;
			Stream networkStream;
	
			// Locks the proxy-wide root that every call takes, so a lookup cannot interleave with
			// other traffic on the same stream.
			lock(SyritiaRemotingProxy.syncRoot)
			{
				this.methodCallActive = true;
				
				try
				{
					networkStream = this.nextChannelSink.GetRequestStream();
					if (networkStream != null)
					{
						// Use memory stream trick to know how many bytes written
						using (MemoryStream s = new MemoryStream(1024))
						{
							SyritiaRemotingFormatter.SerializeGetServiceRequest(s, serviceName);
							networkStream.Write(s.GetBuffer(), 0, (int) s.Position);
							// The reply is read directly from the request stream, without going
							// through the transport sink's ProcessMessage.
							serviceHandle = SyritiaRemotingFormatter.DeserializeGetServiceResponse(networkStream, DateTime.Now+ timeout);
						}
					}
					else
						throw new SyritiaFatalCommunicationException("Communication error - connection already closed.");
				}
				catch (IOException ex)
				{
					// Unlike SyncProcessMessage, failures here are thrown. Only IO and socket
					// errors are wrapped; other exceptions propagate unchanged.
					throw new SyritiaFatalCommunicationException("Communication error - no data from server.", ex);
				}
				catch (SocketException ex)
				{
					throw new SyritiaFatalCommunicationException("Communication error - no data from server.", ex);
				}
				finally
				{
					this.methodCallActive = false;
				}
			}
	
			return serviceHandle;
		}

		#endregion

		public SyritiaClientFormatterSink(SyritiaTransportSink nextChannelSink, TimeSpan timeout)
		{
			this.timeout = timeout;
			this.nextChannelSink = nextChannelSink;
		}

		private bool methodCallActive;
		private SyritiaTransportSink nextChannelSink;
		private TimeSpan timeout;
	}
}
