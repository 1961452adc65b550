namespace Syritia.ObjectStore
{
	using System;
	using Syritia.ObjectStore.Model;

	/// <summary>
	/// The catalogs known to the program, by name, version and file.
	/// </summary>
	public interface ICatalogRegistry
	{
		RegistryEntry Register(string name, string fileName, Version version, bool automaticUpdate, bool loadOnNew);

		bool Unregister(RegistryEntry entry);

		RegistryEntry GetEntry(string name, Version version);

		RegistryEntry GetLatestVersion(CatalogLabel info);

		RegistryEntry GetLatestVersion(string name);

		RegistryEntry FindEntryByFilename(string fileName);

		CatalogLabel LoadCatalogLabel(string fileName);

		LexiconLabel LoadLexiconLabel(string fileName);

		void Save();
	}
}
