using System;

namespace Syritia.Fdt.Container
{
	/// <summary>
	/// Provides data for the 'AuditTrailTransactionEnded'-event.
	/// </summary>
	public class AuditTrailTransactionEndedEventArgs : EventArgs
	{
		#region Variables

		/// <summary>
		/// Never null after construction.
		/// </summary>
		private IDtmProxy dtmProxy;

		#endregion

		#region Properties

		/// <summary>
		/// Gets the DtmProxy for wich the audit trail transaction was started.
		/// </summary>
		public IDtmProxy DtmProxy
		{
			get { return dtmProxy; }
		}

		#endregion

		/// <summary>
		/// Initializes a new instance of the 'AuditTrailTransactionEndedEventArgs'-class with given parameters.
		/// </summary>
		/// <param name="dtmProxy">The DtmProxy for wich the audit trail transaction was started.</param>
		public AuditTrailTransactionEndedEventArgs(IDtmProxy dtmProxy)
		{
			// A null proxy throws ArgumentNullException.
			if (dtmProxy == null)
			{
				throw new ArgumentNullException("dtmProxy");
			}

			this.dtmProxy = dtmProxy;
		}
	}
}
