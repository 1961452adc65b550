using System;

namespace Syritia.Fdt.Container
{
	/// <summary>
	/// Provides data for the 'CatalogChanging'-event.
	/// </summary>
	public class CatalogChangingEventArgs : EventArgs
	{
		/// <summary>
		/// Creates a new instance of the 'CatalogChangingEventArgs'-class.
		/// </summary>
		public CatalogChangingEventArgs()
		{
		}
	}
}
