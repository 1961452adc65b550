using System;

namespace Syritia.Fdt.Container
{
	/// <summary>
	/// Provides data for the 'AuditTrailLogEntryIssued'-event.
	/// </summary>
	public class AuditTrailLogEntryIssuedEventArgs : EventArgs
	{
		#region Variables

		private IDtmProxy dtmProxy;
		private string logEntry;

		#endregion

		#region Properties

		/// <summary>
		/// Gets the DtmProxy for wich the audit trail transaction was started.
		/// </summary>
		public IDtmProxy DtmProxy
		{
			get { return dtmProxy; }
		}

		/// <summary>
		/// Gets the log entry.
		/// </summary>
		public string LogEntry
		{
			get { return logEntry; }
		}

		#endregion

		/// <summary>
		/// Initializes a new instance of the 'AuditTrailLogEntryIssuedEventArgs'-class with given parameters.
		/// </summary>
		/// <param name="dtmProxy">The DtmProxy for wich the an audit trail log entry should be issued.</param>
		/// <param name="logEntry">The log entry.</param>
		public AuditTrailLogEntryIssuedEventArgs(IDtmProxy dtmProxy, string logEntry)
		{
			// Fields are assigned before their checks, but any failed check throws, so no
			// half-built instance escapes.
			this.dtmProxy = dtmProxy;
			if (this.dtmProxy == null)
			{
				throw new ArgumentNullException("dtmProxy");
			}

			this.logEntry = logEntry;
			// Both null and empty log entries are refused, each reported as ArgumentNullException.
			if (String.IsNullOrEmpty(this.logEntry))
			{
				throw new ArgumentNullException("logEntry");
			}
		}
	}
}
