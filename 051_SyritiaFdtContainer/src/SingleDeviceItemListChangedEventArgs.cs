using System;

namespace Syritia.Fdt.Container
{
	/// <summary>
	/// Provides data for the 'SingleDeviceItemListChanged'-event.
	/// </summary>
	public class SingleDeviceItemListChangedEventArgs : EventArgs
	{
		#region Variables

		private IDtmProxy dtmProxy;

		#endregion

		#region Properties

		/// <summary>
		/// Gets the DtmProxy reference of the Device.
		/// </summary>
		public IDtmProxy DtmProxy
		{
			get { return dtmProxy; }
		}

		#endregion

		/// <summary>
		/// Provides data for the 'SingleDeviceItemListChanged'-event.
		/// </summary>
		/// <param name="dtmProxy">The DtmProxy reference of the Device.</param>
		public SingleDeviceItemListChangedEventArgs(IDtmProxy dtmProxy)
		{
			if (dtmProxy == null)
			{
				throw new ArgumentNullException("dtmProxy");
			}
			this.dtmProxy = dtmProxy;
		}
	}
}
