using System;

namespace Syritia.Fdt.Container
{
	/// <summary>
	/// Provides data for the 'InstanceItemListChanged'-event.
	/// </summary>
	public class InstanceItemListChangedEventArgs : EventArgs
	{
		/// <summary>
		/// Creates a new instance of the 'InstanceItemListChangedEventArgs'-class.
		/// </summary>
		public InstanceItemListChangedEventArgs()
		{
		}
	}
}
