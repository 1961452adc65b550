using System;
using System.ComponentModel;

namespace Syritia.Fdt.Container
{
	/// <summary>
	/// Provides data for the 'CancelDtmProxyRemoving'-event.
	/// </summary>
	public class CancelDtmProxyRemovingEventArgs : CancelEventArgs
	{
		#region Variables

		private IDtmProxy dtmProxy;

		#endregion

		#region Properties

		/// <summary>
		/// Gets the DtmProxy reference.
		/// </summary>
		public IDtmProxy DtmProxy
		{
			get { return dtmProxy; }
		}

		#endregion

		/// <summary>
		/// Initializes a new instance of the 'CancelDtmProxyRemovingEventArgs'-class with given parameters.
		/// </summary>
		/// <param name="dtmProxy">The DtmProxy reference.</param>
		public CancelDtmProxyRemovingEventArgs(IDtmProxy dtmProxy)
		{
			// Cancel comes from CancelEventArgs; setting it true vetoes removal of this proxy.
			this.dtmProxy = dtmProxy;
			// A null proxy throws, so DtmProxy is never null for handlers.
			if (this.dtmProxy == null)
			{
				throw new ArgumentNullException("dtmProxy");
			}
			this.dtmProxy = dtmProxy;
		}
	}
}
