using System;

namespace Syritia.Fdt.Container
{
	/// <summary>
	/// Provides data for the 'DeviceItemListChanged'-event.
	/// </summary>
	public class DeviceItemListChangedEventArgs : EventArgs
	{
		/// <summary>
		/// Creates a new instance of the 'DeviceItemListChangedEventArgs'-class.
		/// </summary>
		public DeviceItemListChangedEventArgs()
		{
		}
	}
}
