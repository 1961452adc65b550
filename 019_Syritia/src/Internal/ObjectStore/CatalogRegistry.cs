/*
 * Keeps the list of registered catalogs, each with a name, version, file path and two flags, and
 * mirrors it to one configuration section. LoadConfiguration must run first. It stores the
 * configuration service that every later save uses, then adds the stored entries. Register and
 * Unregister change the list and then write the whole list back at once. Save writes it on demand
 * and also refreshes the cached array. Lookups scan the list linearly: names match exactly, file
 * names match regardless of case.
 */
using System;
using System.Linq;
using System.IO;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Collections.Generic;

using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;
using Syritia.Internal.ObjectStore.Common;
using Syritia.Internal.ObjectStore.Common.Collections;
using Syritia.Components;
using CoreResources = Syritia.Properties.Resources;

namespace Syritia.Internal.ObjectStore {
	public class CatalogRegistry : SortableBindingList<RegistryEntry>, ICatalogRegistry {

		private const String ConfigurationSection = "Syritia.ObjectStore.CatalogRegistry";

		private Model.ObjectStore objectStore;
		/// <summary>
		/// Holds the array last read by LoadConfiguration or last built by WriteConfiguration.
		/// SaveConfiguration writes a fresh array without updating this field.
		/// </summary>
		private CatalogRegistryConfiguration[] configuration;
		/// <summary>
		/// Stays null until LoadConfiguration sets it. While it is null, both save paths do nothing
		/// and ReadConfiguration returns an empty array.
		/// </summary>
		private ISyritiaConfigurationService configurationService;

		internal CatalogRegistry(Model.ObjectStore objectStore) {
			this.objectStore = objectStore;
			this.AllowNew = false;		// Disallow adding of entries by UI, must use AddEntry
		}

		public void LoadConfiguration(ISyritiaConfigurationService conService) {
			this.configurationService = conService;
			// The as cast turns a section of any other type into null, which the check below
			// treats like a missing section.
			configuration = this.ReadConfiguration(CatalogRegistry.ConfigurationSection)
				as CatalogRegistryConfiguration[];
			// Entries whose name and version are registered already are skipped, so reloading does
			// not duplicate them; other versions of the same name are added. A missing section adds
			// nothing.
			if (configuration != null) {
				foreach (CatalogRegistryConfiguration item in configuration)
					if (GetEntry(item.CatalogName, item.Version)?.Version.Equals(item.Version) != true)
						this.Add(new RegistryEntry(item.CatalogName, item.Version, item.Path, item.LoadOnNewSolution, item.AutomaticUpdate));
			}
		}

		/// <summary>
		/// Builds one configuration item per entry, in list order. With no service, nothing is
		/// written and the cached array keeps its old contents.
		/// </summary>
		public void WriteConfiguration() {
			if (configurationService != null) {
				this.configuration = new CatalogRegistryConfiguration[this.Count];
				int i = 0;
				foreach (RegistryEntry item in this) {
					CatalogRegistryConfiguration config = new CatalogRegistryConfiguration(item.Name, item.Filename, item.AutomaticUpdate, item.LoadOnNewSolution, item.Version);
					configuration[i++] = config;
				}
				configurationService.WriteConfiguration(ConfigurationSection, configuration);
			}
		}

		#region ICatalogRegistry Members

		/// <summary>
		/// Throws on a null argument or when this exact name and version already exist. On success,
		/// the whole registry is saved at once.
		/// </summary>
		public RegistryEntry Register(String name, String fileName, Version version, Boolean automaticUpdate, Boolean loadOnNew) {
			if (name == null) throw new ArgumentNullException("name");
			if (fileName == null) throw new ArgumentNullException("fileName");
			if (version == null) throw new ArgumentNullException("version");
			// GetEntry can return a different version of the same name; only the same version is
			// registered already.
			RegistryEntry entry = GetEntry(name, version);
			if (entry != null && entry.Version.Equals(version))
				throw new ArgumentException("A catalog with the specified name and version is already registered.");
			// RegistryEntry takes loadOnNew before automaticUpdate, which is the reverse of this
			// method's parameter order.
			entry = new RegistryEntry(name, version, fileName, loadOnNew, automaticUpdate);
			base.Add(entry);
			this.SaveConfiguration();
			return entry;
		}

		public Boolean Unregister(RegistryEntry entry) {
			if (entry == null) throw new ArgumentException("Entry is null", "entry");
			// The configuration is saved even when Remove found nothing and returns false.
			Boolean result = base.Remove(entry);
			this.SaveConfiguration();
			return result;
		}

		/// <summary>
		/// Returns the entry with this exact name and version, otherwise the highest version under
		/// that name, or null for an unknown name. With A 1.0 and A 2.0 registered, asking for A
		/// 1.5 gives A 2.0. Asking for A 1.0 gives A 1.0, because the exact match stops the loop.
		/// </summary>
		public RegistryEntry GetEntry(String name, Version version) {
			if (name == null) throw new ArgumentNullException("name");
			if (version == null) throw new ArgumentNullException("version");
			RegistryEntry result = null;
			foreach (RegistryEntry entry in this)
				if (entry.Name == name) {
					if (entry.Version.Equals(version)) {
						result = entry;
						break;
					}
					if (result == null || result.Version < entry.Version)
						result = entry;
				}
			return result;
		}

		public RegistryEntry GetLatestVersion(CatalogLabel info) {
			if (info == null) throw new ArgumentNullException("info");
			return GetLatestVersion(info.Name);
		}

		public RegistryEntry GetLatestVersion(String name) {
			if (name == null) throw new ArgumentNullException("name");
			RegistryEntry result = null;
			foreach (RegistryEntry entry in this)
				if (entry.Name == name) {
					// Only a strictly higher version replaces the current pick, so among equal
					// versions the first one in list order wins.
					if (result == null || result.Version.CompareTo(entry.Version) < 0)
						result = entry;
				}
			return result;
		}

		public RegistryEntry FindEntryByFilename(String fileName) {
			if (fileName == null) throw new ArgumentNullException("fileName");
			// Compares ordinally while ignoring case and returns the first match. Of two paths
			// that differ only in case, the earlier entry is the one found.
			foreach (RegistryEntry e in this)
				if (String.Compare(e.Filename, fileName, StringComparison.OrdinalIgnoreCase) == 0)
					return e;
			return null;
		}

		public CatalogLabel LoadCatalogLabel(String fileName) {
			return this.objectStore.Solution.LoadCatalogLabel(fileName);
		}

		public LexiconLabel LoadLexiconLabel(String fileName) {
			throw new NotSupportedException("The method is not supported.");
		}

		public void Save() {
			this.WriteConfiguration();
		}

		#endregion

		#region Internal Members

		internal virtual void SaveConfiguration() {
			if (this.configurationService != null)
				this.configurationService.WriteConfiguration(CatalogRegistry.ConfigurationSection, this.GetConfigurationItems());
		}

		protected override void InsertItem(Int32 index, RegistryEntry item) {
			if (item == null) throw new ArgumentNullException("item");
			// Rejects null and any item the base list already reports as contained.
			if (base.Contains(item)) throw new ArgumentException("Already registered.", "item");
			base.InsertItem(index, item);
		}

		#endregion

		#region Private Members

		private CatalogRegistryConfiguration[] GetConfigurationItems() {
			CatalogRegistryConfiguration[] result = new CatalogRegistryConfiguration[this.Count];
			Int32 index = 0;
			foreach (RegistryEntry entry in this) {
				result[index] = new CatalogRegistryConfiguration(entry.Name, entry.Filename, entry.AutomaticUpdate, entry.LoadOnNewSolution, entry.Version);
				index++;
			}
			return result;
		}

		private Object ReadConfiguration(String configSectionName) {
			if (this.configurationService == null)
				return new CatalogRegistryConfiguration[0];
			else
				return this.configurationService.ReadConfiguration(configSectionName);
		}

		#endregion

	}
}
