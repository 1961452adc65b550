using System;

namespace Syritia.Fdt.Container
{
	/// <summary>
	/// Provides data for the 'CloseChannelRequest'-event.
	/// </summary>
	public class ActiveXCloseChannelRequestEventArgs : EventArgs
	{
		#region Variables

		/// <summary>
		/// Set once in the constructor and never null afterwards, so handlers may use DtmProxy
		/// without a null check.
		/// </summary>
		private IDtmProxy dtmProxy;

		#endregion

		#region Properties

		/// <summary>
		/// Gets the DtmProxy for wich the streaming channel should be closed.
		/// </summary>
		public IDtmProxy DtmProxy
		{
			get { return dtmProxy; }
		}

		#endregion

		/// <summary>
		/// Initializes a new instance of the 'ActiveXCloseChannelRequestEventArgs'-class with given parameters.
		/// </summary>
		/// <param name="dtmProxy">The DtmProxy for wich the streaming channel should be closed.</param>
		public ActiveXCloseChannelRequestEventArgs(IDtmProxy dtmProxy)
		{
			// A null proxy is rejected here so the event is never raised without a target channel
			// owner.
			if (dtmProxy == null)
			{
				throw new ArgumentNullException("dtmProxy");
			}

			this.dtmProxy = dtmProxy;
		}
	}
}
