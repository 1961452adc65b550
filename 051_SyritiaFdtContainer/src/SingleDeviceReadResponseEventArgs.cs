using System;

namespace Syritia.Fdt.Container
{
	/// <summary>
	/// Provides data for the 'SingleDeviceReadResponse'-event.
	/// </summary>
	public class SingleDeviceReadResponseEventArgs : EventArgs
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
		/// Gets the Read response of the Device.
		/// </summary>
		public string Response
		{
			get { return response; }
		}

		#endregion

		/// <summary>
		/// Provides data for the 'SingleDeviceReadResponse'-event.
		/// </summary>
		/// <param name="dtmProxy">The DtmProxy reference of the Device.</param>
		/// <param name="response">The Read response.</param>
		public SingleDeviceReadResponseEventArgs(IDtmProxy dtmProxy, string response)
		{
			// Only the proxy is required; the response may be null or empty.
			if (dtmProxy == null)
			{
				throw new ArgumentNullException("dtmProxy");
			}

			this.dtmProxy = dtmProxy;
			this.response = response;
		}
	}
}
