/*
 * Forwards System.Diagnostics trace output to an IMessageLog2 message log. Each TraceEvent and
 * TraceData override first records the event type, and the params TraceData form may also record a
 * resource id and parameters. The base implementation then writes the header through Write, which
 * buffers it, and the message through WriteLine, which sends the buffered text as a plain or
 * localizable message with a severity mapped from the event type. WriteLine then clears the buffer
 * and the recorded state, so each trace call becomes one message.
 */
using Syritia.Components;
using System.Text;
using System.Diagnostics;

namespace Syritia.Internal.Fdt.Mediator
{
	public class OutputWindowTraceListener : TraceListener
	{
		private IMessageLog2 messageLog;
		private StringBuilder currentMessage = new StringBuilder();
		/// <summary>
		/// Empty means a plain message; a value set by TraceData makes WriteLine call
		/// LocalizableMessage instead.
		/// </summary>
		private string resourceId = string.Empty;
		private TraceEventType eventType;
		private object[] parameters;
		
		public OutputWindowTraceListener()
		{
		}
		
		public IMessageLog2 MessageLog
		{
			set 
			{
				this.messageLog = value;
			}
			get 
			{
				return this.messageLog;
			}
		}
		
		public override void Write(string message)
		{
			// Without a message log nothing is buffered, so the text is dropped.
			if (this.messageLog != null)
				currentMessage.Append(message);
		}
		
		public override void WriteLine(string message)
		{
			if (messageLog != null) 
			{
				if (resourceId != string.Empty)
				{
					if (parameters != null)
					{
						// The buffered header becomes the first parameter and the recorded ones
						// follow; for example, parameters {a, b} give {header, a, b}. The line's
						// own message text is not passed on this path.
						object[] messageParameters = new object[parameters.Length + 1];
						messageParameters[0] = currentMessage.ToString();
						for (int i = 1; i <= parameters.Length; i++)
						{
							messageParameters[i] = parameters[i - 1];
						}
						messageLog.LocalizableMessage(resourceId,
						                              MapToMessageSeverity(this.eventType), messageParameters);
					}
					else
					{
						// Without parameters, the StringBuilder itself is passed as the only
						// parameter.
						messageLog.LocalizableMessage(resourceId,
						                              MapToMessageSeverity(this.eventType),
						                              new object[1] { currentMessage });
					}
				}
				else
				{
					currentMessage.Append(message);
					messageLog.Message(currentMessage.ToString(), MapToMessageSeverity(this.eventType));
				}
			}
			// The reset runs even without a message log, so the next call starts at Information
			// with no resource id.
			currentMessage.Remove(0, currentMessage.Length);
			this.eventType = TraceEventType.Information;
			this.resourceId = string.Empty;
			this.parameters = null;
		}
		
		public override void TraceEvent(TraceEventCache eventCache, string source, TraceEventType eventType, int id)
		{
			this.eventType = eventType;
			base.TraceEvent(eventCache, source, eventType, id);
		}
		
		public override void TraceEvent(TraceEventCache eventCache, string source, TraceEventType eventType, int id, string format, params object[] args)
		{
			this.eventType = eventType;
			base.TraceEvent(eventCache, source, eventType, id, format, args);
		}
		
		public override void TraceEvent(TraceEventCache eventCache, string source, TraceEventType eventType, int id, string message)
		{
			this.eventType = eventType;
			base.TraceEvent(eventCache, source, eventType, id, message);
		}
		
		public override void TraceData(TraceEventCache eventCache, string source, TraceEventType eventType, int id, object data)
		{
			this.eventType = eventType;
			base.TraceData(eventCache, source, eventType, id, data);
		}
		
		public override void TraceData(TraceEventCache eventCache, string source, TraceEventType eventType, int id, params object[] data)
		{
			this.eventType = eventType;
			// A localizable call carries "1" in data[0] and the resource id in data[1]; an
			// optional third item becomes the parameters only if it is an object array, otherwise
			// parameters is null.
			if (data.Length >= 2)
			{
				if (data[0].ToString() == "1")
				{
					resourceId = data[1].ToString();
					if (data.Length == 3)
					{
						parameters = data[2] as object[];
					}
				}
			}
			base.TraceData(eventCache, source, eventType, id, data);
		}
		
		/// <summary>
		/// Critical, Error and Warning map to the same-named severities, Verbose to Success, and
		/// the other activity types to Notification; any value outside these cases gives None.
		/// </summary>
		private MessageSeverity MapToMessageSeverity(TraceEventType eventType)
		{
			MessageSeverity messageSeverity = MessageSeverity.None;
			switch (eventType)
			{
				case TraceEventType.Critical:
					messageSeverity = MessageSeverity.Critical;
					break;
				case TraceEventType.Error:
					messageSeverity = MessageSeverity.Error;
					break;
				case TraceEventType.Information:
					messageSeverity = MessageSeverity.Notification;
					break;
				case TraceEventType.Resume:
					messageSeverity = MessageSeverity.Notification;
					break;
				case TraceEventType.Start:
					messageSeverity = MessageSeverity.Notification;
					break;
				case TraceEventType.Stop:
					messageSeverity = MessageSeverity.Notification;
					break;
				case TraceEventType.Suspend:
					messageSeverity = MessageSeverity.Notification;
					break;
				case TraceEventType.Transfer:
					messageSeverity = MessageSeverity.Notification;
					break;
				case TraceEventType.Verbose:
					messageSeverity = MessageSeverity.Success;
					break;
				case TraceEventType.Warning:
					messageSeverity = MessageSeverity.Warning;
					break;
			}
			return messageSeverity;
		}
	}
}
