namespace Syritia.ObjectStore.Model
{
	using System;

	/// <summary>
	/// Tells of a catalog that a solution added, opened or removed.
	/// </summary>
	public class CatalogEventArgs : EventArgs
	{
		private readonly ICatalog catalog;
		private readonly bool mainCatalog;

		public CatalogEventArgs(ICatalog catalog)
			: this(catalog, false)
		{
		}

		public CatalogEventArgs(ICatalog catalog, bool mainCatalog)
		{
			this.catalog = catalog;
			this.mainCatalog = mainCatalog;
		}

		public ICatalog Catalog
		{
			get { return this.catalog; }
		}

		/// <summary>Whether the catalog is the solution's working catalog.</summary>
		public bool MainCatalog
		{
			get { return this.mainCatalog; }
		}
	}
}
