using System;
using System.IO;
using System.Net.Sockets;
using System.Runtime.Remoting.Messaging;
using Syritia.Online;

namespace Syritia.Internal.Remoting
{
	/// <summary>
	/// Implements the class IClientFormatterSink.
	/// </summary>
	internal class SyritiaPackedClientFormatterSink : ISyritiaClientFormatterSink
	{
		/// <summary>
		/// Indicates whether or not a method call is treated.
		/// </summary>
		private bool methodCallActive;

		/// <summary>
		/// The next channel sink. This variable is set in the constructor.
		/// </summary>
		private SyritiaTransportSink nextChannelSink;

		/// <summary>
		/// This variable specifies a local timeout span for rempoting-request.
		/// The timeout is added to the current time and is sent to the server.
		/// The server will abort its request handling, when the client is no longer listening for the answer.
		/// </summary>
		private TimeSpan timeout;
		
		/// <summary>
		/// The constructor.
		/// </summary>
		/// <param name="nextChannelSink">The next channel sink. Must not be null.</param>
		/// <param name="timeout">Specifies the IPC timeout for rempoting-requests. Please see the timeout-variable description for details.</param>
		public SyritiaPackedClientFormatterSink(SyritiaTransportSink nextChannelSink, TimeSpan timeout)
		{
			this.timeout = timeout;
			this.nextChannelSink = nextChannelSink;
		}

		/// <summary>
		/// Implementation of IClientMessageSink.SyncProcessMessage().
		/// </summary>
		/// <param name="msg">An System.Runtime.Remoting.Messaging.IMessage-object. Must not be null.</param>
		/// <param name="serviceHandle">The destination handle for the request. Handles are assigned by the server to already registered services (see class SyritiaPackedServerMessageSink). The destination handle and the method's index (which is a part of msg) identify the requested method.</param>
		/// <returns>Returns the responded System.Runtime.Remoting.Messaging.IMessage-object from the sink-chain.</returns>
		public IMessage SyncProcessMessage(IMessage msg, int serviceHandle)
		{
			// The flag is raised for the whole call and cleared in the finally block, so it is
			// false again whether the call returns a message or fails.
			methodCallActive = true;
			
			IMessage retVal;
			
			// Null when msg is not a method call; the ReturnMessage objects built in the catch
			// blocks then carry no call context.
			IMethodCallMessage req = msg as IMethodCallMessage;
			try
			{
				Stream request;
				// The packet is built completely in memory first, so a serialization failure never
				// leaves a partial packet in the transport's request stream.
				using (MemoryStream ms = new MemoryStream(1024))
				{
					// Serialization based on SyritiaPackedRemotingFormatter
					SyritiaPackedRemotingFormatter.SerializeMessage(serviceHandle, msg, ms);
		
					request = nextChannelSink.GetRequestStream();
					// GetBuffer returns the whole internal buffer, which can be longer than the
					// data, so only the bytes up to Position are written.
					request.Write(ms.GetBuffer(), 0, (int)ms.Position);
				}
				
				Stream response;
				// The reply deadline is taken after ProcessMessage returns, so time spent inside
				// the transport call does not count against it.
				nextChannelSink.ProcessMessage(msg, request, out response);
				// Deserialization based on SyritiaPackedRemotingFormatter
				retVal =  SyritiaPackedRemotingFormatter.DeserializeMessage(response, req, DateTime.Now + this.timeout);
			}
			catch (IOException ioe)
			{
				// Transport failures do not propagate; they become a return message holding a
				// fatal communication exception, so the caller sees them as a thrown exception on
				// the proxied call.
				retVal = new ReturnMessage(new SyritiaFatalCommunicationException("Communication error - no data from server.", ioe), req);
			}
			catch (SocketException se)
			{
				retVal = new ReturnMessage(new SyritiaFatalCommunicationException("Communication error - no data from server.", se), req);
			}
			catch (Exception ex)
			{
				// Any other failure, including serialization and version errors, is also handed
				// back inside the return message rather than thrown.
				retVal = new ReturnMessage(ex, req);
			}
			finally
			{
				methodCallActive = false;
			}
			return retVal;
		}

		/// <summary>
		/// Implementation of ISyritiaClientFormatterSink.GetService().
		/// </summary>
		/// <param name="serviceName">A name of the service to be requested.</param>
		/// <returns>Returns a dest-handle as int.</returns>
		public int GetService(string serviceName) 
		{
			methodCallActive = true;
			
			int handle;
			try
			{
				// Unlike SyncProcessMessage, the response is read from the same stream that the
				// request was written to.
				using (MemoryStream ms = new MemoryStream(1024))
				{
					// Serialization based on SyritiaPackedRemotingFormatter
					SyritiaPackedRemotingFormatter.SerializeGetServiceRequest(ms, serviceName);
		
					Stream stream = nextChannelSink.GetRequestStream();
					stream.Write(ms.GetBuffer(), 0, (int)ms.Position);
					
					// Deserialization based on SyritiaPackedRemotingFormatter
					handle = SyritiaPackedRemotingFormatter.DeserializeGetServiceResponse(stream, DateTime.Now + this.timeout);
				}
			}
			catch (IOException ioe)
			{
				// Here transport failures are thrown directly, because there is no method call
				// message to wrap them in.
				throw new SyritiaFatalCommunicationException("Communication error - no data from server.", ioe);
			}
			catch (SocketException se)
			{
				throw new SyritiaFatalCommunicationException("Communication error - no data from server.", se);
			}
			finally
			{
				methodCallActive = false;
			}
			return handle;
		}
	}
}
