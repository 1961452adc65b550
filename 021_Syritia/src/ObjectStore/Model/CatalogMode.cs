namespace Syritia.ObjectStore.Model
{
	/// <summary>
	/// What a catalog holds. The names that stand for the same kind share one value.
	/// </summary>
	public enum CatalogMode
	{
		/// <summary>A catalog of module types and exemplars.</summary>
		Standard = 0,
		/// <summary>Same as Standard.</summary>
		Normal = Standard,
		/// <summary>Same as Standard.</summary>
		Catalog = Standard,
		/// <summary>Same as Standard: the catalog's module types are domain types.</summary>
		DomainType = Standard,
		/// <summary>The catalog that holds the clipboard's objects.</summary>
		Clipboard = 1,
		/// <summary>Same as Clipboard.</summary>
		ClipBoard = Clipboard,
		/// <summary>Same as Standard: objects of other roots may refer into it.</summary>
		Append = Standard
	}
}
