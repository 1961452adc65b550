using System;

namespace Syritia.Fdt.Container
{
	/// <summary>
	/// Provides data for the 'AuditTrailTransactionStarting'-event.
	/// </summary>
	public class AuditTrailTransactionStartingEventArgs : EventArgs
	{
		#region Variables

		/// <summary>
		/// Never null after construction.
		/// </summary>
		private IDtmProxy dtmProxy;

		#endregion

		#region Properties

		/// <summary>
		/// Gets the DtmProxy for wich the audit trail transaction will be started.
		/// </summary>
		public IDtmProxy DtmProxy
		{
			get { return dtmProxy; }
		}

		#endregion

		/// <summary>
		/// Initializes a new instance of the 'AuditTrailTransactionStartingEventArgs'-class with given parameters.
		/// </summary>
		/// <param name="dtmProxy">The DtmProxy for wich the audit trail transaction will be started.</param>
		public AuditTrailTransactionStartingEventArgs(IDtmProxy dtmProxy)
		{
			// A null proxy throws ArgumentNullException before anything is stored.
			if (dtmProxy == null)
			{
				throw new ArgumentNullException("dtmProxy");
			}

			this.dtmProxy = dtmProxy;
		}
	}
}
