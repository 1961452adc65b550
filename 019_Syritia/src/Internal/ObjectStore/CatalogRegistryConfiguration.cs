/*
 * Holds one catalog entry of the registry for XML serialization: the name, path and two flags map
 * to attributes of a Catalog element, while the Version object is kept out of the XML and written
 * through the VersionText string instead.
 */
namespace Syritia.Internal.ObjectStore
{
	using System;
	using System.Xml.Serialization;
	using Syritia.Components;

	/// <summary>
	/// One catalog of the catalog registry, as the section "Syritia.ObjectStore.CatalogRegistry" lists it.
	/// </summary>
	[XmlRoot("Catalog")]
	public class CatalogRegistryConfiguration : SyritiaComponentConfigurationListItem
	{
		public CatalogRegistryConfiguration()
		{
		}

		public CatalogRegistryConfiguration(string catalogName, string path, bool automaticUpdate, bool loadOnNewSolution, Version version)
		{
			this.CatalogName = catalogName;
			this.Path = path;
			this.AutomaticUpdate = automaticUpdate;
			this.LoadOnNewSolution = loadOnNewSolution;
			this.Version = version;
		}

		[XmlAttribute("name")]
		public string CatalogName { get; set; }

		[XmlAttribute("path")]
		public string Path { get; set; }

		[XmlAttribute("automaticUpdate")]
		public bool AutomaticUpdate { get; set; }

		[XmlAttribute("loadOnNewSolution")]
		public bool LoadOnNewSolution { get; set; }

		[XmlIgnore]
		public Version Version { get; set; }

		[XmlAttribute("version")]
		public string VersionText
		{
			get { return this.Version == null ? null : this.Version.ToString(); }
			// This round-trips through Version.ToString and the Version(string) constructor, so
			// "1.2" reads back as 1.2. A missing attribute leaves Version null, and text the
			// constructor cannot parse throws.
			set { this.Version = value == null ? null : new Version(value); }
		}
	}
}
