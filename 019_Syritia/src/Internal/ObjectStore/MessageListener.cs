/*
 * Routes each message by its type: an Error goes to the error log, a Warning to the warning log,
 * and anything else to the information log, each with the matching severity. The logs are looked
 * up through the component's site on every message. With no site, no IMessageLogs2 service, no log
 * name or no log of that name, the message text is traced instead.
 */
namespace Syritia.Internal.ObjectStore
{
	using System;
	using System.ComponentModel;
	using Syritia.Components;
	using Syritia.Internal.ObjectStore.Common.Logging;

	/// <summary>
	/// Writes the object store's messages into the host's message logs named in the configuration;
	/// a message whose log is not named or not found is traced.
	/// </summary>
	internal sealed class MessageListener : IMessageListener
	{
		private readonly Component component;
		private readonly string informationLogName;
		private readonly string warningLogName;
		private readonly string errorLogName;

		public MessageListener(Component component, string informationLogName, string warningLogName, string errorLogName)
		{
			if (component == null)
				throw new ArgumentNullException("component");
			this.component = component;
			this.informationLogName = informationLogName;
			this.warningLogName = warningLogName;
			this.errorLogName = errorLogName;
		}

		/// <summary>
		/// The listener holds nothing of its own to release.
		/// </summary>
		public void Close()
		{
		}

		public void WriteMessage(Message msg)
		{
			string logName;
			MessageSeverity severity;
			// Error is tested before Warning, so a message of both types goes to the error log.
			if (msg is Error)
			{
				logName = errorLogName;
				severity = MessageSeverity.Error;
			}
			else if (msg is Warning)
			{
				logName = warningLogName;
				severity = MessageSeverity.Warning;
			}
			else
			{
				logName = informationLogName;
				severity = MessageSeverity.Information;
			}
			// The service is fetched for each message, so a site set after construction is used.
			IMessageLogs2 logs = component.Site == null ? null : component.Site.GetService(typeof(IMessageLogs2)) as IMessageLogs2;
			IMessageLog2 log = (logs == null || logName == null) ? null : logs.GetMessageLog(logName);
			if (log != null)
				log.Message(msg.ToString(), severity);
			else
				Syritia.ObjectStore.Tracing.TraceInformation("{0}", msg.ToString());
		}
	}
}
