namespace Syritia.ObjectStore {
	using System;
	using System.ComponentModel;
	using System.Xml.Serialization;

	using Syritia.Components;

	/// <summary>
	/// The settings of the object store: file extensions, default folders, backups, log names
	/// and the archive format of new solutions. Read from the section "Syritia.ObjectStore".
	/// </summary>
	[XmlRoot("ObjectStore")]
	public class ObjectStoreConfiguration : SyritiaComponentConfiguration {

		/// <summary>The name of the configuration section.</summary>
		public const string SectionName = "Syritia.ObjectStore";

		[XmlAttribute("projectExtension")]
		[DefaultValue(null)]
		public string ProjectExtension { get; set; }

		[XmlAttribute("deployedProjectExtension")]
		[DefaultValue(null)]
		public string DeployedProjectExtension { get; set; }

		[XmlAttribute("catalogExtension")]
		[DefaultValue(null)]
		public string CatalogExtension { get; set; }

		[XmlAttribute("deployedCatalogExtension")]
		[DefaultValue(null)]
		public string DeployedCatalogExtension { get; set; }

		[XmlAttribute("lexiconExtension")]
		[DefaultValue(null)]
		public string LexiconExtension { get; set; }

		[XmlAttribute("deployedLexiconExtension")]
		[DefaultValue(null)]
		public string DeployedLexiconExtension { get; set; }

		/// <summary>The folder new solutions go to; null means the user's documents.</summary>
		[XmlAttribute("defaultSolutionDirectory")]
		[DefaultValue(null)]
		public string DefaultSolutionDirectory { get; set; }

		/// <summary>The folder new and registered catalogs go to; null means the user's documents.</summary>
		[XmlAttribute("defaultCatalogDirectory")]
		[DefaultValue(null)]
		public string DefaultCatalogDirectory { get; set; }

		[XmlAttribute("backupEnabled")]
		[DefaultValue(false)]
		public bool BackupEnabled { get; set; }

		[XmlAttribute("defaultBackupDirectory")]
		[DefaultValue(null)]
		public string DefaultBackupDirectory { get; set; }

		[XmlAttribute("useProjectCatalog")]
		[DefaultValue(false)]
		public bool UseProjectCatalog { get; set; }

		[XmlAttribute("supportsModules")]
		[DefaultValue(true)]
		public bool SupportsModules { get; set; } = true;

		/// <summary>
		/// The assembly-qualified type name of the archive that new solutions are written in;
		/// null or an unknown type means the database format.
		/// </summary>
		[XmlAttribute("archiveType")]
		[DefaultValue(null)]
		public string ArchiveType { get; set; }

		[XmlAttribute("informationLogName")]
		[DefaultValue(null)]
		public string InformationLogName { get; set; }

		[XmlAttribute("warningLogName")]
		[DefaultValue(null)]
		public string WarningLogName { get; set; }

		[XmlAttribute("errorLogName")]
		[DefaultValue(null)]
		public string ErrorLogName { get; set; }

		/// <summary>
		/// Reads the section; a missing section gives the defaults.
		/// </summary>
		public static ObjectStoreConfiguration Read(ISyritiaConfigurationService configurationService) {
			if (configurationService == null)
				throw new ArgumentNullException("configurationService");
			ObjectStoreConfiguration config = configurationService.ReadConfiguration(SectionName) as ObjectStoreConfiguration;
			if (config == null)
				config = new ObjectStoreConfiguration();
			return config;
		}
	}
}
