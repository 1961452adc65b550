using System;

namespace Syritia.Fdt.Container
{
	/// <summary>
	/// Provides data for the 'CatalogChanged'-event.
	/// </summary>
	public class CatalogChangedEventArgs : EventArgs
	{
		#region Variables

		/// <summary>
		/// The DtmCatalog.
		/// </summary>
		private IDtmCatalog dtmCatalog;

		#endregion

		#region Properties

		/// <summary>
		/// Gets the DtmCatalog.
		/// </summary>
		public IDtmCatalog DtmCatalog
		{
			get { return dtmCatalog; }
		}

		#endregion

		/// <summary>
		/// Initializes a new instance of the 'CatalogChangedEventArgs'-class with given parameter.
		/// </summary>
		/// <param name="dtmCatalog">The DtmCatalog.</param>
		public CatalogChangedEventArgs(IDtmCatalog dtmCatalog)
		{
			// Stored as given; may be null, so handlers should check DtmCatalog.
			this.dtmCatalog = dtmCatalog;
		}
	}
}
