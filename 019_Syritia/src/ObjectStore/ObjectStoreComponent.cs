/*
 * Hosts the default object store as a component and hands out its parts as services. The
 * constructor creates the store, and Initialize subscribes to startup and shutdown events.
 * Configuration is read only when startup completes: first the store settings, then the catalog
 * registry, then the UI type editor mappings, which are pushed into static properties through
 * reflection. After that the progress service and a log listener are wired up. Other stores live
 * in the static ObjectStores dictionary, keyed by Guid, and this component enumerates and disposes
 * them.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlServerCe;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;
using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;

using Syritia.Internal.ObjectStore;
using Syritia.Internal.ObjectStore.Model;
using Syritia.ObjectStore.DomainObjects;
using CoreResources = Syritia.Properties.Resources;
using Syritia.Components;

namespace Syritia.ObjectStore {
	[SyritiaComponentConfiguration("Syritia.ObjectStore", typeof(ObjectStoreConfiguration))]
	public class ObjectStoreComponent : SyritiaComponent, IServiceProvider, IObjectStoreManager {

		// constructor

		public ObjectStoreComponent() {
			this.objectStore = new Internal.ObjectStore.Model.ObjectStore(this);
		}

		public override void Initialize() {
			base.Initialize();
			// Nothing is loaded until StartupCompleted fires, so the catalog registry has no
			// stored entries before then.
			this.ComponentFramework.StartupCompleted += new EventHandler(ComponentFramework_StartupCompleted);
			this.ComponentFramework.Terminating += new System.ComponentModel.CancelEventHandler(ComponentFramework_Terminating);
		}

		private void ComponentFramework_StartupCompleted(object sender, EventArgs e) {

			DomainObjectsHelper.CommonResourceService = this.CommonResourceService;
			// Must run before the log listener is created below, because that listener takes its
			// log names from the store configuration loaded here.
			this.objectStore.LoadConfiguration(this.ConfigurationService);

			this.objectStore.CatalogRegistry.LoadConfiguration(this.ConfigurationService);

			// Load UITypeEditor mapping

			UITypeEditorConfiguration[] uiTypeEditors = UITypeEditorConfiguration.Read(this.ConfigurationService);
			foreach (UITypeEditorConfiguration config in uiTypeEditors) {

				// A type name that cannot be resolved yields null, and that mapping is skipped
				// silently.
				Type baseEditorType = Type.GetType(config.BaseEditorType);
				if (baseEditorType != null) {

					System.Reflection.PropertyInfo pi = baseEditorType.GetProperty("EditorTypeName");
					// SetValue with a null target sets a static property. Each of the two
					// properties is set only if the base editor type declares it.
					if (pi != null) pi.SetValue(null, config.EditorType, null);

					pi = baseEditorType.GetProperty("CreationTypeName");
					if (pi != null) pi.SetValue(null, config.CreationType, null);
				}
			}

			// Make the progress service known to the Syritia.Internal.ObjectStore components
			Syritia.Internal.ObjectStore.Common.ProgressService.Progress = this.GetService(typeof(Syritia.Components.IProgress)) as Syritia.Components.IProgress;

			// Attach log listeners

			ObjectStoreConfiguration storeConfiguration = this.objectStore.Configuration;
			// The three log names passed here come from the configuration loaded at the start of
			// this handler.
			Syritia.Internal.ObjectStore.Common.Logging.MessageHandler.AddListener(new Internal.ObjectStore.MessageListener(this,
				storeConfiguration.InformationLogName, storeConfiguration.WarningLogName, storeConfiguration.ErrorLogName));
		}

		/// <summary>
		/// Cleanup runs only if no earlier handler has cancelled termination.
		/// </summary>
		private void ComponentFramework_Terminating(object sender, System.ComponentModel.CancelEventArgs e) {
			// Cleanup on shutdown
			if (!e.Cancel) {
				Syritia.Internal.ObjectStore.Common.Logging.MessageHandler.Clear();
				this.objectStore.Solution.OnTerminating();
			}
		}

		// internal members

		private Internal.ObjectStore.Model.ObjectStore objectStore;

		// public members

		public Syritia.Internal.ObjectStore.Model.ObjectStore ObjectStore {
			get { return this.objectStore; }
		}

		#region IServiceProvider Members

		/// <summary>
		/// An unknown service type gives null. IObjectStore and IArchiveFolder both resolve to the
		/// same default store instance.
		/// </summary>
		Object IServiceProvider.GetService(Type service) {
			if (service == null) throw new ArgumentNullException("service");
			if (service.Equals(typeof(IObjectStore)))
				return this.objectStore;
			else if (service.Equals(typeof(ICatalogRegistry)))
				return this.objectStore.CatalogRegistry;
			else if (service.Equals(typeof(Syritia.ObjectStore.IMessageHandler)))
				return Syritia.Internal.ObjectStore.Common.Logging.MessageHandler.Instance;
			else if (service.Equals(typeof(Syritia.Components.ISolutionInfoService)))
				return this.objectStore.Solution;
			else if (service.Equals(typeof(IRecorder)))
				return this.objectStore.Recorder;
			else if (service.Equals(typeof(Syritia.Archive.IArchiveFolder)))
				return this.objectStore;
			else if (service.Equals(typeof(IObjectStoreManager)))
				return this;
			else
				return null;
		}

		#endregion IServiceProvider Members

		protected override void Dispose(bool disposing) {
			base.Dispose(disposing);
			if (disposing) {
				// ToArray takes a snapshot, so a store's Dispose can change ObjectStores without
				// breaking this loop. The static dictionary is cleared afterwards.
				foreach (Internal.ObjectStore.Model.ObjectStore os in Internal.ObjectStore.Model.ObjectStore.ObjectStores.Values.ToArray()) {
					os.Dispose();
				}
				Internal.ObjectStore.Model.ObjectStore.ObjectStores.Clear();
			}
		}

		#region IObjectStoreManager Members

		public IObjectStore Default {
			get {
				return objectStore;
			}
		}

		/// <summary>
		/// Lazily yields every registered store except the default one, reading the dictionary
		/// again on each enumeration.
		/// </summary>
		public IEnumerable<IObjectStore> Services {
			get {
				foreach (Internal.ObjectStore.Model.ObjectStore os in Internal.ObjectStore.Model.ObjectStore.ObjectStores.Values) {
					if (os != objectStore) {
						yield return os;
					}
				}
			}
		}

		public Guid GetId(IObjectStore service) {
			if (service == null) {
				throw new ArgumentNullException("service");
			}
			// The cast throws InvalidCastException for any IObjectStore that is not this store
			// type.
			return ((Internal.ObjectStore.Model.ObjectStore) service).Id;
		}

		public IObjectStore GetObjectStore(Guid id) {
			if (Internal.ObjectStore.Model.ObjectStore.ObjectStores.ContainsKey(id)) {
				return Internal.ObjectStore.Model.ObjectStore.ObjectStores[id];
			}
			return null;
		}

		public IObjectStore Create() {
			// Returns a new store bound to this component, separate from Default.
			return new Internal.ObjectStore.Model.ObjectStore(this);
		}
		#endregion
	}
}
