using System;

namespace Syritia.Fdt.Container
{
	/// <summary>
	/// Provides data for the 'SingleDeviceItemListResponse'-event.
	/// </summary>
	public class SingleDeviceItemListResponseEventArgs : EventArgs
	{
		#region Variables

		private IDtmProxy dtmProxy;
		private string	response;

		#endregion

		#region Properties

		/// <summary>
		/// Gets the DtmProxy reference of the Device.
		/// </summary>
		public IDtmProxy DtmProxy
		{
			get { return dtmProxy; }
		}

		/// <summary>
		/// Gets the ItemList response of the Device.
		/// </summary>
		public string Response
		{
			get { return response; }
		}

		#endregion

		/// <summary>
		/// Provides data for the 'SingleDeviceItemListResponse'-event.
		/// </summary>
		/// <param name="dtmProxy">The DtmProxy reference of the Device.</param>
		/// <param name="response">The ItemList response.</param>
		public SingleDeviceItemListResponseEventArgs(IDtmProxy dtmProxy, string response)
		{
			// Only the proxy is required; the response may be null or empty.
			if(dtmProxy == null)
			{
				throw new ArgumentNullException("dtmProxy");
			}

			this.dtmProxy = dtmProxy;
			this.response = response;
		}
	}
}
