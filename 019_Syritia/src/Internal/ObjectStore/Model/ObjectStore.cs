namespace Syritia.Internal.ObjectStore.Model
{
	using System;
	using System.IO;
	using System.Xml;
	using System.Collections;
	using System.Collections.Generic;
	using System.ComponentModel.Design;
	using System.Data;
	using System.ComponentModel;
	using System.Drawing;
	using System.Globalization;
	using System.Reflection;
	using System.Runtime.Serialization;
	using System.Runtime.Serialization.Formatters.Binary;
	using System.Windows.Forms;
	using System.Xml.XPath;

	using Syritia.Archive;
	using Syritia.Components;
	using Syritia.Internal.ObjectStore.DomainObjects;
	using Syritia.Internal.ObjectStore.Common;
	using Syritia.Internal.ObjectStore.Data;
	using Syritia.ObjectStore;
	using Syritia.ObjectStore.DomainObjects;
	using Syritia.ObjectStore.Model;
	using Syritia.Internal.ObjectStore.Common.Logging;

	/// <summary>
	/// The interface exposed by the object store component.
	/// </summary>
	///
	public sealed class ObjectStore : IObjectStore, IDisposable, Syritia.ObjectStore.Model.IObjectManager,
		Syritia.ObjectStore.DomainObjects.IDomainObjectManager, IClipboardManager, IXPathNavigable, IArchiveFolder, IArchiveObject
	{
		private Component component;
		private readonly Guid id;
		private int nextApplicationHandle;
		private ObjectManager objectManager;
		private Solution solution;
		private TransactionDomain defaultTransactionDomain;
		private TransactionDomain currentTransactionDomain;
		private Dictionary<IDac, DacInfo> dacDictionary;
		private List<TransactionDomain> applicationDomains;

		private Transaction currentTransaction;
		private Syritia.ObjectStore.ObjectStoreConfiguration configuration = new Syritia.ObjectStore.ObjectStoreConfiguration();

		/// <summary>
		/// Registration data per container; offsets are unique among registered containers. Because
		/// this is a struct, an entry read from dacDictionary is a copy, and a change must be
		/// stored back under the same key.
		/// </summary>
		struct DacInfo
		{
			public Version Version;
			public short Offset;
			public String Name;

		}

		/// <summary>
		/// A dictionary containing all object stores in the application domain.
		/// </summary>
		public static IDictionary<Guid, ObjectStore> ObjectStores
		{
			// Exposes the registry itself, not a copy.
			get { return objectStores; }
		}

		/// <summary>
		/// Creates a new ObjectStore instance.
		/// </summary>
		/// 
		/// <param name="component">
		/// The <see cref="ObjectStoreComponent"/> instance containing this 
		/// object store as an implementation of <see cref="IObjectStore"/>.
		/// </param>
		public ObjectStore(Component component)
		{
			// Create a new ObjectStore
			this.component = component;
			id = Guid.NewGuid();
			solution = new Solution(this);
			objectManager = new ObjectManager(this);
			dacDictionary = new Dictionary<IDac, DacInfo>();
			// This list must exist before CreateApplicationDomain runs below. Because
			// nextApplicationHandle is still 0 at that point, the default domain always gets
			// handle "0".
			applicationDomains = new List<TransactionDomain>();
			recorder = new Recorder(this);
			catalogRegistry = new CatalogRegistry(this);
			// Create the default transaction domain
			defaultTransactionDomain = CreateApplicationDomain();
			currentTransactionDomain = defaultTransactionDomain;
			// Registration comes last, after the default domain exists. The instance stays in the
			// static dictionary, and so stays reachable, until Close removes it.
			objectStores.Add(id, this);
		}

		internal TransactionDomain CreateApplicationDomain()
		{
			// Assign a new ID to this domain.
			var id = new ClientCallContextData(nextApplicationHandle.ToString(CultureInfo.InvariantCulture));
			// Handles grow by one per domain and are never reused, even after a domain closes.
			// Invariant culture keeps the text free of culture formatting.
			nextApplicationHandle++;
			var domain = new TransactionDomain(this, id);
			applicationDomains.Add(domain);
			return domain;
		}

		/// <summary>
		/// Triggered before a transaction is committed.
		/// </summary>
		public event EventHandler<ObjectStoreChangeEventArgs> ObjectStoreChanging;

		/// <summary>
		/// Triggered when the <see cref="IObjectStore.ObjectStoreChanged"/> event has been raised.
		/// </summary>
		public event EventHandler<ObjectStoreChangeEventArgs> ObjectStoreChanged;

		/// <summary>
		/// Triggered when the CurrentTransactionDomain changed
		/// </summary>
		public event EventHandler<EventArgs> TransactionDomainChanged;

		/// <summary>
		/// Clears all transactions associated with this object.
		/// </summary>
		public void ClearTransactions()
		{
			foreach (var d in applicationDomains)
			{
				d.ClearTransactions();
			}
			lock (this)
			{
				// The domains are cleared first and outside the lock. Only the store's own
				// transaction fields are reset under it, and the current domain returns to the
				// default.
				currentTransaction = null;
				currentTransactionDomain = defaultTransactionDomain;
			}

		}

		internal Component Component
		{
			get { return component; }
		}

		/// <summary>
		/// Gets the unique identifier.
		/// </summary>
		public Guid Id
		{
			get { return id; }
		}

		/// <summary>
		/// Validates the entire object store.
		/// </summary>
		/// <param name="report">
		/// A <see cref="ValidationReport" /> collecting the results from the validation. You can
		/// create a instance using its contructor.
		/// </param>
		public void Validate(ValidationReport report)
		{

			if (report == null)
			{
				throw new ArgumentNullException("report");
			}

			// Both checks throw before anything is validated.
			if (!solution.IsOpen)
			{
				throw new InvalidOperationException("Solution is closed.");
			}
			// The working catalog takes precedence over the working project here, the reverse of
			// GetDomainObject and AddNew. With neither, the root stays null and the whole store is
			// checked.
			AutomationRoot root = null;
			if (solution.WorkingCatalog != null)
			{
				root = solution.WorkingCatalog;
			}
			else if (solution.WorkingProject != null)
			{
				root = solution.WorkingProject;
			}
			// In repair mode the validation runs in its own transaction on the current domain, so
			// all repairs commit together or roll back together.
			if (report.Repair == true)
			{

				TransactionDomain domain = CurrentTransactionDomain;
				domain.StartTransaction("Validate and Repair");
				try
				{
					OnValidate(report, root);

					domain.CommitTransaction();

				}
				catch (Exception ex)
				{
					// On failure the repairs are rolled back and the exception is reported, not
					// rethrown.
					domain.RollbackTransaction();
					report.ReportError(this,
						"Exception thrown during validation: {0}", ex.ToString());
				}
			}
			else
			{
				try
				{
					OnValidate(report, root);

				}
				catch (Exception ex)
				{
					// Exceptions end up in the report in both modes.
					report.ReportError(this,
						"Exception thrown during validation: {0}", ex.ToString());
				}
			}

		}

		/// <summary>
		/// Validates the entire object store and writes the results to the application output window.
		/// </summary>
		/// <param name="repair">
		/// <see langword="true"/> to repair the found problems; otherwise <see langword="false"/>.
		/// </param>
		public void Validate(Boolean repair)
		{
			ValidationReport report = new ValidationReport(repair);
			// The handler is attached only for this call and writes each message to the output
			// window.
			report.MessageReported += new EventHandler<ValidationMessageEventArgs>(report_MessageReported);
			Validate(report);
			report.MessageReported -= new EventHandler<ValidationMessageEventArgs>(report_MessageReported);
		}

		private static void report_MessageReported(object sender, ValidationMessageEventArgs e)
		{
			// Anything that is neither an error nor a warning is written as information.
			if (e.MessageType == MessageType.Error)
			{
				WriteError(e.Message);
				return;
			}
			if (e.MessageType == MessageType.Warning)
			{
				WriteWarning(e.Message);
				return;
			}
			WriteInfo(e.Message);
		}

		/// <summary>
		/// Gets the object manager.
		/// </summary>
		/// <value>
		/// The object manager.
		/// </value>
		public ObjectManager ObjectManager
		{
			get { return objectManager; }
		}

		/// <summary>
		/// Gets the solution.
		/// </summary>
		/// <value>
		/// The solution.
		/// </value>
		public Solution Solution
		{
			get { return solution; }
		}

		/// <summary>
		/// Gets the registered data containers.
		/// </summary>
		public ICollection<IDac> Containers
		{
			// A live view of the registered containers that reflects later registrations.
			// Enumerating it while a container is added or removed throws.
			get { return dacDictionary.Keys; }
		}

		/// <summary>
		/// Gets the catalog registry for this object store.
		/// </summary>
		public CatalogRegistry CatalogRegistry
		{
			get { return catalogRegistry; }
		}

		/// <summary>
		/// Gets the project or catalog with the specified name, or <see langword="null"/> if none is found.
		/// </summary>
		/// <param name="name">The name of the root.</param>
		public AutomationRoot GetRoot(String name)
		{
			// Projects are searched first, so a project wins over a catalog of the same name.
			if (solution.Projects.Contains(name))
			{
				return solution.Projects[name];
			}
			if (solution.Catalogs.Contains(name))
			{
				return solution.Catalogs[name];
			}
			return null;
		}

		/// <summary>
		/// Gets the descriptor of the specified object
		/// </summary>
		/// <param name="obj">
		/// The object whose descriptor is to be found. This parameter cannot be a null.
		/// </param>
		/// <returns>
		/// An <see cref="ObjectDescriptor"/> instance that is the descriptor of the specified object.  
		/// </returns>
		public ObjectDescriptor GetDescriptor(AutomationObject obj)
		{
			// Domain objects get the domain descriptor. Both kinds carry this store's id, which
			// GetObject uses to tell local descriptors from foreign ones.
			if (obj as IDomainObject != null)
			{
				return new DomainObjectDescriptor((IDomainObject)obj, id);
			}
			else
			{
				return new ObjectDescriptor(obj, id);
			}
		}

		/// <summary>
		/// Gets the descriptor of the specified association role object.
		/// </summary>
		/// <param name="obj">
		/// The object whose descriptor is to be found. This parameter cannot be a null.
		/// </param>
		/// <returns>
		/// An <see cref="DomainObjectDescriptor"/> instance that is the descriptor of the specified association role object.
		/// </returns>
		public DomainObjectDescriptor GetDescriptor(IAssociationRoleObject obj)
		{
			return new DomainObjectDescriptor(obj, id);
		}

		/// <summary>
		/// Closes the <see cref="ObjectStore"/> instance and releases all resources used by the instance.
		/// </summary>
		public void Close()
		{
			// Close order is the solution, the transaction domains, the object manager, the
			// containers, and finally the registry entry.
			solution.Close();


			// Both fields are cleared before the domains close, so CurrentTransactionDomain
			// returns null from here on.
			defaultTransactionDomain = null;
			currentTransactionDomain = null;
			// A snapshot is iterated so the loop stays valid if closing a domain removes it
			// through OnApplicationDomainClosed.
			foreach (TransactionDomain d in applicationDomains.ToArray())
			{
				d.Close();
			}

			objectManager.Close();

			// Containers are closed but stay in the dictionary.
			foreach (IDac container in new List<IDac>(dacDictionary.Keys))
			{
				if (container != null)
				{
					container.Close();
				}
			}

			objectStores.Remove(id);

		}

		// Resets the transaction domains after the solution has been closed.
		internal void OnSolutionClosed()
		{
			foreach (var domain in applicationDomains)
			{
				domain.Reset();
			}

			objectManager.OnSolutionClosed();
		}

		// Called when an application domain is closed to remove the domain from internal data structures.
		internal void OnApplicationDomainClosed(TransactionDomain transDom)
		{
			// An unknown domain is ignored.
			if (applicationDomains.Contains(transDom))
			{
				applicationDomains.Remove(transDom);
			}
		}



		/// <summary>
		/// Finds the transaction domain having locked the specified object.
		/// </summary>
		/// <param name="obj"> The AutomationObject</param>
		/// <returns>The transaction domain, or null if the object is not locked.
		///</returns>
		internal TransactionDomain GetLocker(AutomationObject obj)
		{
			// The first domain in creation order that has registered the object as an originator
			// wins, and null means no domain holds it.
			foreach (var d in applicationDomains)
			{
				if (d.IsRegisteredOriginator(obj))
				{
					return d;
				}
			}
			return null;
		}


		/// <summary>
		/// Determines if locked by an application domain.
		/// </summary>
		/// 
		/// <param name="obj">
		/// The object to check for lock.
		/// </param>
		/// 
		/// <returns>
		/// <see langword="true"/> if object is locked; otherwise <see langword="false"/>.
		/// </returns>
		public bool IsLocked(AutomationObject obj)
		{
			foreach (var d in applicationDomains)
			{
				if (d.IsRegisteredOriginator(obj))
				{
					return true;
				}
			}
			return false;
		}


		/// <summary>
		/// Unlocks the specified object
		/// </summary>
		public void Unlock(AutomationObject obj)
		{
			var locker = GetLocker(obj);
			if (locker != null)
			{
				locker.Unlock(obj);
			}
		}

		/// <summary>
		/// Writes an error message to the application output window. Normally the
		/// syntax for <see cref="string.Format(string,object[])"/> is supported
		/// but this may vary depending on the used view style. 
		/// </summary>
		/// <param name="format">
		/// A format control string for the message. The syntax is the same as 
		/// in the method <see cref="string.Format(string,object[])"/>.
		/// </param>
		/// <param name="args">
		/// An array of objects to write using the format controll string. The
		/// syntax is the same as in the method 
		/// <see cref="string.Format(string,object[])"/>.
		/// </param>
		public static void WriteError(string format, params object[] args)
		{
			MessageHandler.Write(new Error(string.Format(CultureInfo.CurrentCulture,
				format, args)));
		}

		/// <summary>
		/// Writes an information message to the application output window. Normally the
		/// syntax for <see cref="string.Format(string,object[])"/> is supported
		/// but this may vary depending on the used view style. 
		/// </summary>
		/// <param name="format">
		/// A format control string for the message. The syntax is the same as 
		/// in the method <see cref="string.Format(string,object[])"/>.
		/// </param>
		/// <param name="args">
		/// An array of objects to write using the format controll string. The
		/// syntax is the same as in the method 
		/// <see cref="string.Format(string,object[])"/>.
		/// </param>
		public static void WriteInfo(string format, params object[] args)
		{
			MessageHandler.Write(new Information(string.Format(CultureInfo.CurrentCulture,
				format, args)));
		}

		/// <summary>
		/// Writes a warning message to the application output window. Normally the
		/// syntax for <see cref="string.Format(string,object[])"/> is supported
		/// but this may vary depending on the used view style. 
		/// </summary>
		/// <param name="format">
		/// A format control string for the message. The syntax is the same as 
		/// in the method <see cref="string.Format(string,object[])"/>.
		/// </param>
		/// <param name="args">
		/// An array of objects to write using the format controll string. The
		/// syntax is the same as in the method 
		/// <see cref="string.Format(string,object[])"/>.
		/// </param>
		public static void WriteWarning(string format, params object[] args)
		{
			MessageHandler.Write(new Warning(string.Format(CultureInfo.CurrentCulture,
				format, args)));
		}

		// Called when a root is about to close.
		internal void OnClosingRoot(AutomationRoot root)
		{
			objectManager.OnClosingRoot(root);
		}

		internal void OnTransactionCommitted()
		{
		}

		// Called by the app domain before it commits a transaction. Raises the changing event
		// and notifies the affected objects.
		internal void OnCommittingTransaction(ITransaction transaction, Boolean undo)
		{
			ObjectStoreChangeEventArgs args = new ObjectStoreChangeEventArgs(transaction, undo);
			// Handlers run before any object is notified. An exception from a handler is not
			// caught here, so it reaches the caller and no object receives OnObjectChanging.
			if (ObjectStoreChanging != null)
				ObjectStoreChanging(this, args);

			// Created objects are notified with the Updated kind; only removed ones get Removed.
			// Every listed object must be an AutomationObject or the cast throws.
			foreach (Syritia.ObjectStore.Model.IObject o in args.CreatedObjects)
			{
				((AutomationObject)o).OnObjectChanging(ObjectChangedEventArgs.Updated);
			}
			foreach (Syritia.ObjectStore.Model.IObject o in args.ChangedObjects)
			{
				((AutomationObject)o).OnObjectChanging(ObjectChangedEventArgs.Updated);
			}
			foreach (Syritia.ObjectStore.Model.IObject o in args.RemovedObjects)
			{
				((AutomationObject)o).OnObjectChanging(ObjectChangedEventArgs.Removed);
			}
		}

		// Called by the app domain after a transaction has been committed. Raises the changed event
		// and notifies the affected objects.
		internal void OnTransactionCommitted(ITransaction transaction, Boolean undo)
		{
			ObjectStoreChangeEventArgs args = new ObjectStoreChangeEventArgs(transaction, undo);
			// Handler exceptions are traced and swallowed so that every affected object is still
			// notified after the commit.
			try
			{
				Helper.RaiseEvent(ObjectStoreChanged, this, args);
			}
			catch (Exception ex)
			{
				Tracing.TraceError("Event handler in transaction committed event throws an exception: {0}", ex);
			}
			foreach (Syritia.ObjectStore.Model.IObject o in args.CreatedObjects)
			{
				((AutomationObject)o).OnObjectChanged(ObjectChangedEventArgs.Updated);
			}
			foreach (Syritia.ObjectStore.Model.IObject o in args.ChangedObjects)
			{
				((AutomationObject)o).OnObjectChanged(ObjectChangedEventArgs.Updated);
			}
			foreach (Syritia.ObjectStore.Model.IObject o in args.RemovedObjects)
			{
				((AutomationObject)o).OnObjectChanged(ObjectChangedEventArgs.Removed);
			}
		}

		// Called by the app domain after a rollback has been performed.
		internal void OnRollbackTransaction()
		{
		}

		// Unregister a container
		internal void UnregisterUnusedDac(IDac container)
		{
			if (container == null)
			{
				throw new ArgumentNullException("container");
			}


			foreach (Project p in solution.Projects)
			{
				if (p.Container == container)
				{
					return;
				}
			}
			foreach (Catalog c in solution.Catalogs)
			{
				if (c.Container == container)
				{
					return;
				}
			}
			foreach (Lexicon l in solution.Lexicons)
			{
				if (l.Container == container)
				{
					return;
				}
			}
			// Reached only when no project, catalog or lexicon still uses the container. It leaves
			// the dictionary before the object manager is told and before it is closed, and its
			// offset becomes free for the next RegisterDac.
			dacDictionary.Remove(container);
			objectManager.OnCloseDac(container);
			container.Close();
		}

		// Returns true if this archive is in use
		internal bool IsArchiveInUse(IArchive archive)
		{
			foreach (IDac container in dacDictionary.Keys)
			{
				if (container.Archive == archive)
				{
					return true;
				}
			}
			return false;
		}

		// Tries to find a DAC with the specified display name in the specified archive
		internal IDac GetDac(IArchive archive, String name)
		{
			foreach (IDac container in dacDictionary.Keys)
			{
				// Both the archive reference and the exact, case-sensitive name must match, and
				// the first match is returned.
				if (container.Archive == archive && container.Name == name)
				{
					return container;
				}
			}
			return null;
		}

		// Returns the offset of the container
		internal Int16 GetOffset(IDac container)
		{
			if (container != null && dacDictionary.ContainsKey(container))
			{
				return dacDictionary[container].Offset;
			}
			return 0;
		}

		// Register an (new) container in the ObjectStore.
		internal void RegisterDac(IDac container)
		{
			// Registering a container that is already present changes nothing, and OnDacRegistered
			// runs only for the first registration. A null container throws ArgumentNullException
			// from the dictionary lookup.
			if (!dacDictionary.ContainsKey(container))
			{
				DacInfo info;
				info = new DacInfo();
				// Name and version are captured at registration and are not refreshed if the
				// container changes later.
				info.Name = container.Name;
				info.Version = container.Version;
				// Offsets start at 1, so 0, which GetOffset returns for null or unregistered
				// containers, never names a registered one.
				info.Offset = 1;
				Boolean found = false;

				// Picks the smallest offset of 1 or more that no registered container holds, and
				// the scan restarts after each bump. With offsets 1, 2 and 4 taken, the new
				// container gets 3. Once the container at 1 is unregistered, the next registration
				// gets 1 again.
				while (found == false)
				{
					found = true;
					foreach (DacInfo d in dacDictionary.Values)
					{
						if (d.Offset == info.Offset)
						{
							found = false;
							// Offset is an Int16, so in the default unchecked context the
							// increment would wrap past 32767 to negative values.
							info.Offset++;
							break;
						}
					}
				}
				dacDictionary.Add(container, info);
				objectManager.OnDacRegistered(container);
			}
		}


		internal bool IsReadOnly(IDac container)
		{
			// A container from an archive other than the solution's is read-only, whatever its own
			// flag says.
			return container.Archive != solution.Archive || container.IsReadOnly;
		}

		/// <summary>
		/// Loads the object store configuration from the specified configuration service and applies the
		/// configured file extensions.
		/// </summary>
		/// <param name="configurationService">The configuration service to read from.</param>
		public void LoadConfiguration(ISyritiaConfigurationService configurationService)
		{
			// The loaded configuration replaces the previous one as a whole.
			configuration = Syritia.ObjectStore.ObjectStoreConfiguration.Read(configurationService);
			// A missing extension leaves the current FileTypes value in place instead of resetting
			// it.
			if (configuration.ProjectExtension != null)
			{
				FileTypes.Project = configuration.ProjectExtension;
			}
			if (configuration.DeployedProjectExtension != null)
			{
				FileTypes.DeployedProject = configuration.DeployedProjectExtension;
			}
			if (configuration.CatalogExtension != null)
			{
				FileTypes.Catalog = configuration.CatalogExtension;
			}
			if (configuration.DeployedCatalogExtension != null)
			{
				FileTypes.DeployedCatalog = configuration.DeployedCatalogExtension;
			}
			if (configuration.LexiconExtension != null)
			{
				FileTypes.Lexicon = configuration.LexiconExtension;
			}
			if (configuration.DeployedLexiconExtension != null)
			{
				FileTypes.DeployedLexicon = configuration.DeployedLexiconExtension;
			}
		}

		#region IObjectStore Members
		/// <summary>
		/// Triggered when a domain object is being created.
		/// </summary>
		public event EventHandler<CreatingDomainObjectEventArgs> CreatingDomainObject
		{
			// Subscribers are stored on the object manager, not on this instance.
			add { objectManager.CreatingDomainObject += value; }
			remove { objectManager.CreatingDomainObject -= value; }
		}

		Syritia.ObjectStore.Model.ISolution IObjectStore.Solution
		{
			get { return solution; }
		}



		/// <summary>
		/// Gets the clipboard manager of this object store.
		/// </summary>
		public IClipboardManager ClipboardManager
		{
			// The store serves as its own clipboard manager.
			get { return this; }
		}


		ICatalogRegistry IObjectStore.CatalogRegistry
		{
			get { return catalogRegistry; }
		}

		IGlobalStringPool IObjectStore.GlobalStringPool
		{
			get { return objectManager.GlobalStringPool.AsBindable(); }
		}

		ITransactionDomain IObjectStore.CurrentTransactionDomain
		{
			get { return CurrentTransactionDomain; }
			// A domain that is not a TransactionDomain becomes null here, and the setter turns
			// that into the default domain.
			set { CurrentTransactionDomain = value as TransactionDomain; }
		}

		ITransactionDomain IObjectStore.CreateTransactionDomain()
		{
			return CreateApplicationDomain();
		}



		/// <summary>
		/// Gets the object with the specified identifier.
		/// </summary>
		public IObject GetObject(Int64 id)
		{
			return objectManager.GetObject(id);
		}

		/// <summary>
		/// Gets the object with the specified path.
		/// </summary>
		public IObject GetObject(String[] path)
		{
			return objectManager.GetObject(path);
		}

		/// <summary>
		/// Gets the object with the specified path.
		/// </summary>
		public IObject GetObject(String path)
		{
			return objectManager.GetObject(ObjectPath.ToPath(path));
		}

		/// <summary>
		/// Gets the requested service from the site of the component, or <see langword="null"/>.
		/// </summary>
		public T GetService<T>() where T : class
		{
			// The component must be sited, since Site is read without a check. An unregistered
			// service gives null.
			return component.Site.GetService(typeof(T)) as T;
		}

		/// <summary>
		/// Creates an instance of the specified type in the working catalog or working project.
		/// </summary>
		public IObject CreateObject(System.Type type)
		{
			// Catalog and catalog-group solutions create in the working catalog, and project
			// solutions in the working project. Any other solution type throws.
			if (solution.SolutionType == Syritia.ObjectStore.Model.SolutionType.Catalog ||
				solution.SolutionType == Syritia.ObjectStore.Model.SolutionType.CatalogGroup)
			{
				return CreateObject(type, solution.WorkingCatalog);
			}
			if (solution.SolutionType == Syritia.ObjectStore.Model.SolutionType.Project)
			{
				return CreateObject(type, solution.WorkingProject);
			}
			throw new InvalidOperationException();
		}

		/// <summary>
		/// Creates a named instance of the specified type in the working catalog or working project.
		/// </summary>
		public IObject CreateObject(System.Type type, String name)
		{
			if (solution.SolutionType == Syritia.ObjectStore.Model.SolutionType.Catalog ||
				solution.SolutionType == Syritia.ObjectStore.Model.SolutionType.CatalogGroup)
			{
				return CreateObject(type, solution.WorkingCatalog, name);
			}
			if (solution.SolutionType == Syritia.ObjectStore.Model.SolutionType.Project)
			{
				return CreateObject(type, solution.WorkingProject, name);
			}
			throw new InvalidOperationException();
		}

		/// <summary>
		/// Creates an instance of the specified type in the specified root.
		/// </summary>
		public IObject CreateObject(System.Type type, IRoot root)
		{
			return CreateObject(type, (AutomationRoot)root);
		}

		/// <summary>
		/// Creates a named instance of the specified type in the specified root.
		/// </summary>
		public IObject CreateObject(System.Type type, IRoot root, String name)
		{
			return CreateObject(type, (AutomationRoot)root, name);
		}

		IMessageHandler IObjectStore.MessageHandler
		{
			get { return Syritia.Internal.ObjectStore.Common.Logging.MessageHandler.Instance; }
		}

		/// <summary>
		/// An internal instance of <see cref="Recorder"/> for this instance.
		/// </summary>
		internal Recorder Recorder
		{
			get { return recorder; }
		}

		IRecorder IObjectStore.Recorder
		{
			get { return recorder; }
		}

		#endregion



		private void OnValidate(ValidationReport report, AutomationRoot root)
		{

			// Validation order is the transaction domains, then the DAC registrations, then the
			// solution, then the objects.
			foreach (TransactionDomain d in applicationDomains)
			{
				d.Validate(report);
			}

			foreach (var item in dacDictionary)
			{
				Boolean found = false;
				IDac container = item.Key;
				if (container != null)
				{
					foreach (Catalog c in solution.Catalogs)
					{
						if (c.Container == container)
						{
							found = true;
							break;
						}
					}
					if (!found)
					{
						foreach (Project p in solution.Projects)
						{
							if (p.Container == container)
							{
								found = true;
								break;
							}
						}
					}
					// A container used by neither a catalog nor a project is reported as a
					// warning. Lexicons are not consulted here, unlike in UnregisterUnusedDac.
					if (!found)
					{
						report.ReportWarning(this, "The data container engine {0} is never used.", container.Name);
					}

				}
				else
				{
					report.ReportError(this, "The ObjectStore contains an invalid entry in the DAC registration.");

				}

			}
			solution.Validate(report);

			// With no working root the whole object store is validated; otherwise only that root.
			if (root == null)
			{
				objectManager.Validate(report);
			}
			else
			{
				objectManager.Validate(report, root);
			}
		}

		#region IDisposable Members

		/// <summary>
		/// Disposes this instance and closes the object store connections.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		~ObjectStore()
		{
			// The finalizer does no closing; Close runs only through Dispose or a direct call.
			Dispose(false);
		}

		private void Dispose(bool disposing)
		{
			if (disposing)
			{
				Close();
			}
		}

		#endregion


		internal TransactionDomain DefaultTransactionDomain
		{
			get { return defaultTransactionDomain; }
		}

		#region IObjectStore Members


		/// <summary>
		/// Gets the <see cref="Syritia.ObjectStore.DomainObjects.IDomainObjectManager"/> instance for
		/// the current object store. 
		/// </summary>
		public Syritia.ObjectStore.DomainObjects.IDomainObjectManager DomainObjectManager
		{
			get
			{
				return this;
			}
		}

		/// <summary>
		/// Gets the configuration of the object store.
		/// </summary>
		public Syritia.ObjectStore.ObjectStoreConfiguration Configuration
		{
			get { return configuration; }
		}

		Syritia.ObjectStore.Model.IObjectManager IObjectStore.ObjectManager
		{
			get { return this; }
		}

		#endregion

		/// <summary>
		///	Gets or sets the value of current transaction domain.
		/// </summary>
		/// 
		internal TransactionDomain CurrentTransactionDomain
		{
			get
			{
				lock (this)
				{
					return currentTransactionDomain;
				}
			}
			set
			{
				lock (this)
				{
					// Setting the domain that is already current is a no-op and raises no event.
					if (value == currentTransactionDomain)
					{
						return;
					}
					// The current domain cannot change while any transaction is current, whatever
					// state that transaction is in.
					if (currentTransaction != null)
					{
						throw new InvalidOperationException("Transaction still active.");
					}


					if (value != null)
					{
						currentTransactionDomain = value;
					}
					else
					{
						// A null value selects the default domain, so the property never becomes
						// null through this setter.
						currentTransactionDomain = DefaultTransactionDomain;
					}
				}
				// The event is raised after the lock is released, so handlers do not run while
				// this instance's monitor is held.
				Helper.RaiseEvent(TransactionDomainChanged, this, EventArgs.Empty);
			}
		}

		/// <summary>
		///Returns the current transaction.
		/// </summary>
		internal Transaction CurrentTransaction
		{
			get
			{
				lock (this)
				{
					return currentTransaction;
				}
			}
		}

		/// <summary>
		///Create transaction.
		/// </summary>
		///<param name='domain'>The TransactionDomain</param>
		///<param name='command'>ICommand instance</param>
		internal Transaction CreateTransaction(TransactionDomain domain, ICommand command)
		{
			lock (this)
			{
				if (currentTransaction != null)
				{
					throw new InvalidOperationException(string.Format(
						CultureInfo.CurrentCulture,
						ModelResources.ErrorActiveTransactionExist,
						currentTransaction.Name));
				}
				// Creating a transaction also makes its domain current without going through the
				// CurrentTransactionDomain setter, so TransactionDomainChanged is not raised. Only
				// one transaction may exist per object store at a time, across all domains.
				currentTransactionDomain = domain;
				currentTransaction = new Transaction(domain, command);
				return currentTransaction;
			}
		}

		/// <summary>
		///Create transaction.
		/// </summary>
		///<param name='domain'>The TransactionDomain</param>
		///<param name='name'>Transaction name</param>
		internal Transaction CreateTransaction(TransactionDomain domain, String name)
		{
			lock (this)
			{
				if (currentTransaction != null)
				{
					throw new InvalidOperationException(string.Format(
						CultureInfo.CurrentCulture,
						ModelResources.ErrorActiveTransactionExist,
						currentTransaction.Name));
				}
				currentTransactionDomain = domain;
				currentTransaction = new Transaction(domain, name);
				return currentTransaction;
			}

		}

		/// <summary>
		/// Clear current transaction.
		/// </summary>
		///<param name='domain'>Associated TransactionDomain instance</param>
		internal void ClearCurrentTransaction(TransactionDomain domain)
		{
			if (currentTransaction == null)
			{
				throw new InvalidOperationException("No current transaction set.");
			}
			if (currentTransaction.Domain != domain)
			{
				throw new ArgumentException("Current transaction doesn't belong to the specified transaction domain.", "domain");
			}
			lock (this)
			{
				currentTransaction = null;
				// Ending the transaction always falls back to the default domain, again without
				// raising TransactionDomainChanged.
				currentTransactionDomain = defaultTransactionDomain;
			}

		}

		/// <summary>
		/// Returns true if a transaction is active.
		/// </summary>
		internal Boolean IsTransactionActive
		{
			get
			{
				lock (this)
				{
					// A transaction that exists but is not in the active state counts as inactive.
					return currentTransaction != null && currentTransaction.State == TransactionState.active;
				}
			}

		}



		/// <summary>
		/// Returns the catalog registry for this object store.
		/// </summary>
		private CatalogRegistry catalogRegistry;

		/// <summary>
		/// This object store instaance's recorder
		/// </summary>
		private Recorder recorder;

		/// <summary>
		/// A dictionary containing all object stores.
		/// </summary>
		private static Dictionary<Guid, ObjectStore> objectStores = new Dictionary<Guid, ObjectStore>();

		/// <summary>
		/// Checks if the given catalog is used by any of the projects or catalogs
		/// </summary>
		/// <param name="catalog">The catalog to check for usage.</param>
		/// <returns>True if the catalog is used, false otherwise.</returns>
		public Boolean IsUsingCatalog(Catalog catalog)
		{
			foreach (var p in solution.Projects)
			{
				foreach (var m in p.Select<AutomationModule>())
				{
					// A catalog counts as used when the subject of any module lives in it. Modules
					// inside the catalog itself are skipped below.
					if (m.Subject != null && m.Subject.Root == catalog)
					{
						return true;
					}
				}
			}

			foreach (var c in solution.Catalogs)
			{
				if (c != catalog)
				{
					foreach (var m in c.Select<AutomationModule>())
					{
						if (m.Subject != null && m.Subject.Root == catalog)
						{
							return true;
						}
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Checks if the given catalog is used by any of the projects or other catalogs of the specified solution.
		/// </summary>
		/// <param name="solution">The solution containing the catalog.</param>
		/// <param name="catalog">The catalog to check for usage.</param>
		/// <returns>True if the catalog is used, false otherwise.</returns>
		/// <exception cref="ArgumentNullException">
		/// Thrown if <paramref name="solution"/> or <paramref name="catalog"/> is <see langword="null"/>.
		/// </exception>
		/// <exception cref="ArgumentException">
		/// Thrown if the catalog does not belong to the specified solution.
		/// </exception>
		public static Boolean IsUsingCatalog(Solution solution, Catalog catalog)
		{
			if (solution == null)
				throw new ArgumentNullException("solution");
			if (catalog == null)
				throw new ArgumentNullException("catalog");
			// The catalog must belong to the given solution.
			if (!solution.Catalogs.Contains(catalog))
				throw new ArgumentException("Catalog is not used in the specified Solution!");

			foreach (var p in solution.Projects)
			{
				foreach (var m in p.Select<AutomationModule>())
				{
					if (m.Subject != null && m.Subject.Root == catalog)
					{
						return true;
					}
				}
			}

			foreach (var c in solution.Catalogs)
			{
				if (c != catalog)
				{
					foreach (var m in c.Select<AutomationModule>())
					{
						if (m.Subject != null && m.Subject.Root == catalog)
						{
							return true;
						}
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Returns a list of the Projects and Catalogs depending on the given catalog
		/// </summary>
		/// <param name="catalog">The catalog to check similar for.</param>
		/// <returns>A list of Catalogs and Projects containing the used modules.</returns>
		/// <exception cref="ArgumentNullException">
		/// Thrown if <paramref name="catalog"/> is <see langword="null"/>.
		/// </exception>
		public ICollection<AutomationRoot> UsageList(Catalog catalog)
		{
			if (catalog == null)
			{
				throw new ArgumentNullException("catalog");
			}

			List<AutomationRoot> res = new List<AutomationRoot>();
			foreach (var p in solution.Projects)
			{
				// Usage here means the catalog is registered in the root, not that a module refers
				// to it, so the result can differ from IsUsingCatalog. Projects come before
				// catalogs, and the returned list is read-only.
				if (p.IsCatalogRegistered(catalog))
				{
					res.Add(p);
				}
			}

			foreach (var c in solution.Catalogs)
			{
				if (c != catalog && c.IsCatalogRegistered(catalog))
				{
					res.Add(c);
				}
			}

			return res.AsReadOnly();
		}

		internal void OnDisposing(AutomationObject obj)
		{
			if (obj == null)
			{
				throw new ArgumentNullException("obj");
			}
		}

		#region Serialization

		/// <summary>
		/// De-serializes an automation object from the specified stream. <b>Note</b>: This method will never return <see langword="null"/>.
		/// </summary>
		/// 
		/// <param name="stream">
		/// The stream to de-serialize.
		/// </param>
		/// 
		/// <param name="targetRoot">
		/// The root to use when instantiating objects.
		/// </param>
		///
		/// <returns>
		/// The de-serialized instance.
		/// </returns>
		public AutomationObject Deserialize(Stream stream, AutomationRoot targetRoot)
		{
			if (stream == null)
			{
				throw new ArgumentNullException("stream");
			}
			if (targetRoot == null)
			{
				throw new ArgumentNullException("targetRoot");
			}
			if (!stream.CanRead)
			{
				throw new ArgumentException("Invalid stream.", "stream");
			}
			// The target root travels as the streaming context so that the deserialized objects
			// can be placed in it.
			var sc = new StreamingContext(
				StreamingContextStates.CrossProcess | StreamingContextStates.Clone, targetRoot);
			BinaryFormatter f = new BinaryFormatter(null, sc);
			// The cast throws InvalidCastException when the top object in the stream is not an
			// AutomationObject.
			AutomationObject obj = (AutomationObject)f.Deserialize(stream);

			// The object manager is notified once per top-level deserialization, after the whole
			// graph is built.
			objectManager.OnDeserialized();
			return obj;
		}

		// De-serialize an automation object from the specified stream
		internal AutomationObject Deserialize(Byte[] objectData, AutomationRoot targetRoot)
		{
			if (objectData == null)
			{
				throw new ArgumentNullException("objectData");
			}
			if (targetRoot == null)
			{
				throw new ArgumentNullException("targetRoot");
			}
			var sc = new StreamingContext(
				StreamingContextStates.CrossProcess | StreamingContextStates.Clone, targetRoot);
			BinaryFormatter f = new BinaryFormatter(null, sc);
			using (MemoryStream stream = new MemoryStream(objectData))
			{
				AutomationObject obj = (AutomationObject)f.Deserialize(stream);

				objectManager.OnDeserialized();
				return obj;
			}
		}

		/// <summary>
		/// Serializes the automation object to the specified stream. 
		/// </summary>
		/// <param name="stream">The stream to serialize to.</param>
		/// <param name="mode">The mode of serialization. </param>
		/// <param name="obj">The object to serialize</param>
		/// 
		public static void Serialize( Stream stream, SerializationMode mode, AutomationObject obj)
		{
			if (stream == null)
			{
				throw new ArgumentNullException("stream");
			}
			if (obj == null)
			{
				throw new ArgumentNullException("obj");
			}
			
			if (!stream.CanWrite)
			{
				throw new ArgumentException("Invalid stream.", "stream");
			}
			// The mode and the top object travel in the streaming context, so objects in the graph
			// can see which serialization is running and where it started.
			var sc = new SerializationContext(
				mode, obj);
			StreamingContext c = new StreamingContext(
				StreamingContextStates.CrossProcess | StreamingContextStates.Clone,
				sc);
			BinaryFormatter f = new BinaryFormatter(null, c);

			// Writing starts at the stream's current position, and the stream is neither rewound
			// nor closed.
			f.Serialize(stream, obj);

		}

		/// <summary>
		/// Serialize the automation object to a byte array. <b>Note</b>: This method will never return <see langword="null"/>.
		/// </summary>
		/// 
		/// <param name="mode">
		/// The serialization mode to use.
		/// </param>
		/// 
		/// <param name="obj">
		/// The object to serialize.
		/// </param>
		/// 
		/// <returns>
		/// A byte[] containing the serialized data.
		/// </returns>
		internal Byte[] Serialize(SerializationMode mode, AutomationObject obj)
		{
			if (obj == null)
			{
				throw new ArgumentNullException("obj");
			}
			using (MemoryStream stream = new MemoryStream())
			{
				var sc = new SerializationContext(mode, obj);
				StreamingContext c = new StreamingContext(
					StreamingContextStates.CrossProcess | StreamingContextStates.Clone,
					sc);
				BinaryFormatter f = new BinaryFormatter(null, c);

				f.Serialize(stream, obj);

				// ToArray copies only the written bytes, not the spare buffer capacity.
				return stream.ToArray();
			}
		}

		#endregion

		#region IClipboardManager Members

		/// <summary>
		/// Determines whether the clipboard manager support this type of object.
		/// </summary>
		/// <param name="data">Data object</param>
		public Boolean IsSupported(Object data)
		{
			// Roots are never supported, whatever else they implement.
			if (data == null || data is AutomationRoot)
			{
				return false;
			}
			return data is AutomationObject
				|| data is IDomainObject[]
				|| data is IObject[]
				|| data is String
				|| data is Image;
		}

		/// <summary>
		/// Copies a node to the clipboard.
		/// </summary>
		/// <param name="obj">AutomationObject</param>
		public void Copy(AutomationObject obj)
		{
			if (obj == null)
			{
				throw new ArgumentNullException("obj");
			}
			Copy(new AutomationObject[] { obj });
		}

		/// <summary>
		/// Copies a list of nodes to the clipboard 
		/// </summary>
		/// <param name="objects">AutomationObjects</param>
		public void Copy(AutomationObject[] objects)
		{
			if (objects == null)
			{
				throw new ArgumentNullException("objects");
			}
			// With a transaction already open, the copies are made directly inside it. Otherwise a
			// CopyCommand is executed with the same data.
			if (currentTransactionDomain.IsTransactionActive)
			{
				Catalog clpCat = Solution.Catalogs.Clipboard;
				// The clipboard catalog is emptied first, so each copy replaces the previous
				// clipboard content.
				clpCat.Clear();
				List<ObjectDescriptor> dataList = new List<ObjectDescriptor>();
				foreach (AutomationObject automationObject in objects)
				{
					if (automationObject != null)
					{
						// The clipboard holds descriptors of the copies in the clipboard catalog,
						// not of the originals, so later edits to the originals do not change what
						// gets pasted.
						AutomationObject copy = automationObject.Copy(clpCat);
						clpCat.Add(copy);
						ObjectDescriptor od = new ObjectDescriptor(copy, id);

						dataList.Add(od);
					}
				}
				// Passing false means the data is not kept on the system clipboard after the
				// application exits. Clipboard access requires an STA thread.
				System.Windows.Forms.Clipboard.SetDataObject(
					new DataObject(ObjectDescriptor.DataFormatName, dataList.ToArray()), false);
			}
			else
			{
				new CopyCommand(this) { Data = objects }.Execute();
			}

		}

		/// <summary>
		/// Copies the specified object to the clipboard.
		/// </summary>
		/// <param name="data">
		/// An <see cref="System.Object"/> to copy.
		/// </param >
		/// <remarks>
		/// Only objects of type <see cref="AutomationObject"/>, <see cref="IDomainObject"/>,  
		/// <see cref="String"/> and <see cref="System.Drawing.Image"/> can be dopied 
		/// on the clip board.
		/// </remarks>
		public void Copy(Object data)
		{
			AutomationObject obj = data as AutomationObject;
			if (obj != null)
			{
				this.Copy(obj);
				return;
			}
			IDomainObject[] domainObjectArray = data as IDomainObject[];
			if (domainObjectArray != null)
			{
				this.Copy(domainObjectArray);
				return;
			}
			IObject[] iObjectArray = data as IObject[];
			if (iObjectArray != null)
			{
				this.Copy(iObjectArray);
				return;
			}
			string str = data as string;
			if (str != null)
			{
				System.Windows.Forms.Clipboard.SetText(str);
				return;
			}
			Image image = data as Image;
			if (image != null)
			{
				System.Windows.Forms.Clipboard.SetImage(image);
				return;
			}
			throw new ArgumentException("Not supported type.", "data");

		}

		/// <summary>
		/// Removes a node from its parent and put it to the clipboard.
		/// </summary>
		/// <param name="obj">AutomationObject</param>
		public void Cut(AutomationObject obj)
		{
			if (obj == null)
			{
				throw new ArgumentNullException("obj");
			}
			AutomationObject[] objects = new AutomationObject[] { obj };
			Cut(objects);
		}

		/// <summary>
		/// Removes a list of nodes from its parent and put it to the clipboard.
		/// </summary>
		/// <param name="objects">AutomationObject</param>
		public void Cut(AutomationObject[] objects)
		{
			if (objects == null)
			{
				throw new ArgumentNullException("objects");
			}
			// Unlike Copy, Cut neither checks for an open transaction nor goes through a command.
			// It also empties the clipboard catalog first.
			Catalog clpCat = Solution.Catalogs.Clipboard;
			clpCat.Clear();
			List<ObjectDescriptor> dataList = new List<ObjectDescriptor>();
			foreach (AutomationObject automationObject in objects)
			{
				if (automationObject != null)
				{
					AutomationObject copy = automationObject.Copy(clpCat);
					clpCat.Add(copy);
					ObjectDescriptor od = new ObjectDescriptor(copy, id);

					dataList.Add(od);
					// Each original is removed only after its copy is in the clipboard catalog and
					// its descriptor has been recorded.
					automationObject.Remove();
				}
			}
			System.Windows.Forms.Clipboard.SetDataObject(
				new DataObject(ObjectDescriptor.DataFormatName, dataList.ToArray()), false);
		}

		/// <summary>
		/// Copy an object from the clip board to the target object.
		/// </summary>
		/// <param name="target">The destination for the object to be copied.</param>
		public void Paste(AutomationComposite target)
		{
			if (target == null)
			{
				throw new ArgumentNullException("target");
			}
			IDataObject o = System.Windows.Forms.Clipboard.GetDataObject();
			if (o != null && o.GetDataPresent(ObjectDescriptor.DataFormatName))
			{
				foreach (ObjectDescriptor od in
					(ObjectDescriptor[])o.GetData(ObjectDescriptor.DataFormatName))
				{
					// A descriptor from this store resolves to the live clipboard copy by id. One
					// from another store is fetched and deserialized into the target's root.
					AutomationObject copy = (AutomationObject) GetObject(od, target.Root);

					target.Add(copy);
				}
			}
		}

		/// <summary>
		/// Copies an object from the Clipboard to the target list.
		/// </summary>
		/// <param name="list">The destination list for the object to be copied.</param>
		public void Paste(IDomainObjectList list)
		{
			if (list == null)
			{
				throw new ArgumentNullException("list");
			}
			// The root is taken from the list's context, which must be an AutomationObject.
			AutomationRoot root = ((AutomationObject)list.Context).Root;
			IDataObject o = System.Windows.Forms.Clipboard.GetDataObject();
			if (o != null && o.GetDataPresent(ObjectDescriptor.DataFormatName))
			{
				foreach (ObjectDescriptor od in
					(ObjectDescriptor[])o.GetData(ObjectDescriptor.DataFormatName))
				{
					AutomationObject obj = (AutomationObject)GetObject(od, root);

					list.Add(obj);
				}
			}
		}

		/// <summary>
		///  Creates an instance of the specified type in the specified root 
		/// <param name="type">Type of the instance</param>
		/// <param name="root">A root (Project or Catalog) in which the instance should reside</param>
		/// <returns>The created instance</returns>
		/// </summary>
		public AutomationObject CreateObject(Type type, AutomationRoot root)
		{
			return objectManager.CreateObject(type, root);
		}

		/// <summary>
		///  Creates an instance of the specified type in the specified root 
		/// <param name="type">Type of the instance</param>
		/// <param name="root">A root (Project or Catalog) in which the instance should reside</param>
		/// <param name="name">Name of the new object</param>
		/// <returns>The created instance</returns>
		/// </summary>
		public AutomationObject CreateObject(Type type, AutomationRoot root, String name)
		{
			return objectManager.CreateObject(type, root, name);
		}

		/// <summary>
		///  Creates an instance of the specified type in the specified root 
		/// </summary>
		/// <typeparam name="T"> Type of the instance</typeparam>
		/// <param name="root">A root (Project or Catalog) in which the instance should reside</param>
		/// <returns>The created instance</returns>
		public T CreateObject<T>(AutomationRoot root) where T : class
		{
			return objectManager.CreateObject<T>(root);
		}

		/// <summary>
		///  Creates an instance of the specified type in the specified root 
		/// </summary>
		/// <typeparam name="T">Type of the instance</typeparam>
		/// <param name="root">A root (Project or Catalog) in which the instance should reside</param>
		/// <param name="name">Name of the new object</param>
		/// <returns>The created instance</returns>
		public T CreateObject<T>(AutomationRoot root, String name) where T : class
		{
			return objectManager.CreateObject<T>(root, name);
		}
		#endregion

		#region IDomainObjectManager Members

		/// <summary>
		/// Returns the current working project.
		/// </summary>
		IDomainProject Syritia.ObjectStore.DomainObjects.IDomainObjectManager.WorkingProject
		{
			get { return solution.WorkingProject; }
		}

		/// <summary>
		/// Gets the current working catalog or <see langword="null"/> if no working catalog is
		/// present.
		/// </summary>
		IDomainCatalog Syritia.ObjectStore.DomainObjects.IDomainObjectManager.WorkingCatalog
		{
			get { return solution.WorkingCatalog; }
		}

		/// <summary>
		/// Gets an <see cref="System.Collections.Generic.IEnumerable{IDomainModuleType}"/> over all types in all domain type catalogs in the solution.
		/// </summary>
		public System.Collections.Generic.IEnumerable<IDomainModuleType> DomainModuleTypes
		{
			get
			{
				// The sequence is evaluated lazily, so it reflects the catalogs present when it is
				// enumerated. Only domain-type catalogs that have a catalog assembly contribute.
				foreach (var c in solution.Catalogs)
				{
					if ((c.Mode == Syritia.ObjectStore.Model.CatalogMode.DomainType) && c.CatalogAssembly != null)
					{
						foreach (var m in c.CatalogAssembly.GetChildren<IDomainModuleType>())
						{
							yield return m;
						}
					}
				}
			}
		}

		/// <summary>
		/// Gets and returns a domain object object from the working project or working catalog.
		/// </summary>
		/// <typeparam name="T">
		/// The type of the returned object. A <see langword="null"/> is returned if the working project and working
		/// catalog have no domain object of the specified type.
		/// </typeparam>
		public T GetDomainObject<T>() where T : class, IDomainObject
		{
			// The working project takes precedence over the working catalog.
			if (solution.WorkingProject != null)
			{
				return solution.WorkingProject.GetFirstChild<T>();
			}
			else if (solution.WorkingCatalog != null)
			{
				return solution.WorkingCatalog.GetFirstChild<T>();
			}
			return null;
		}

		/// <summary>
		/// Gets and returns a domain object object from the specified catalog folder.
		/// </summary>
		/// <typeparam name="T">
		/// The type of the returned object. A <see langword="null"/> is returned if the specified catalog folder has no domain object of the specified type.
		/// </typeparam>
		/// <param name="folder">The catalog folder from which retrieve the domain object.</param>
		/// <exception cref="ArgumentNullException">Thrown if <paramref name="folder"/> is <see langword="null"/>.</exception>
		public T GetDomainObject<T>(IDomainCatalogFolder folder) where T : class, IDomainObject
		{
			if (folder == null)
			{
				throw new ArgumentNullException("folder");
			}
			// The folder must be a CatalogFolder instance.
			return (folder as CatalogFolder).GetFirstChild<T>();
		}

		/// <summary>
		/// Gets and returns a domain object object from the specified domain root.
		/// </summary>
		/// <typeparam name="T">
		/// The type of the returned object. <see langword="null"/> is returned if the specified catalog folder has no domain object of  
		/// the specified type.
		/// </typeparam>
		/// <param name="root">The domain root object from which retrieve the domain object.</param>
		/// <exception cref="ArgumentNullException">Thrown if <paramref name="root"/> is <see langword="null"/>.</exception>
		public T GetDomainObject<T>(IDomainRoot root) where T : class, IDomainObject
		{
			if (root == null)
			{
				throw new ArgumentNullException("root");
			}
			return (root as AutomationRoot).GetFirstChild<T>();
		}

		/// <summary>
		/// Gets and returns one or several domain object from the working project or working catalog.
		/// </summary>
		/// <typeparam name="T">The generic type of the returned objects.</typeparam>
		public T[] GetDomainObjects<T>() where T : class, IDomainObject
		{
			if (solution.WorkingProject != null)
			{
				return GetDomainObjects<T>(solution.WorkingProject);
			}
			else if (solution.WorkingCatalog != null)
			{
				return GetDomainObjects<T>(solution.WorkingCatalog);
			}
			// With no working root an empty array is returned, not null.
			return new T[0];
		}

		/// <summary>
		/// Gets and returns one or several domain object from the specified catalog folder.
		/// </summary>
		/// <typeparam name="T">The generic type of the returned objects.</typeparam>
		/// <param name="folder">The catalog folder from which retrieve the domain objects.</param>
		/// <exception cref="ArgumentNullException">Thrown if <paramref name="folder"/> is <see langword="null"/>.</exception>
		public T[] GetDomainObjects<T>(IDomainCatalogFolder folder) where T : class, IDomainObject
		{
			if (folder == null)
			{
				throw new ArgumentNullException("folder");
			}
			return new List<T>((folder as CatalogFolder).GetChildren<T>()).ToArray();
		}

		/// <summary>
		/// Gets and returns one or several domain object from the specified root.
		/// </summary>
		/// <typeparam name="T">
		/// The generic type of the returned objects.
		/// </typeparam>
		/// <param name="root">The domain root object from which retrieve the domain objects.</param>
		/// <exception cref="ArgumentNullException">Thrown if <paramref name="root"/> is <see langword="null"/>.</exception>
		public T[] GetDomainObjects<T>(IDomainRoot root) where T : class, IDomainObject
		{
			if (root == null)
			{
				throw new ArgumentNullException("root");
			}
			return new List<T>((root as AutomationRoot).GetChildren<T>()).ToArray();
		}

		/// <summary>
		/// Gets and returns a domain object from the specified path.
		/// </summary>
		public IDomainObject GetDomainObject(string path)
		{
			return objectManager.GetObject(ObjectPath.ToPath(path)) as IDomainObject;
		}

		/// <summary>
		/// Gets and returns a domain object from the specified reference and with respect to the specified path.
		/// </summary>
		/// <exception cref="ArgumentNullException">Thrown if <paramref name="reference"/> is <see langword="null"/>.</exception>
		public IDomainObject GetDomainObject(IDomainObject reference, string path)
		{
			if (reference == null)
			{
				throw new ArgumentNullException("reference");
			}
			// The path is resolved relative to the reference object.
			return ((AutomationObject)reference).Select(ObjectPath.ToPath(path)) as IDomainObject;
		}

		/// <summary>
		/// Gets and returns the path for the specified domain object.
		/// </summary>
		/// <exception cref="ArgumentNullException">Thrown if <paramref name="obj"/> is <see langword="null"/>.</exception>
		public string GetPath(IDomainObject obj)
		{
			if (obj == null)
			{
				throw new ArgumentNullException("obj");
			}
			return ObjectPath.ToString(((AutomationObject)obj).GetAbsolutePath());
		}

		/// <summary>
		/// Gets and returns the relative path for the specified domain object with respect to the specified reference.
		/// </summary>
		/// <exception cref="ArgumentNullException">
		/// Thrown if either <paramref name="reference"/> or <paramref name="obj"/> is <see langword="null"/>.
		/// </exception>
		public string GetPath(IDomainObject reference, IDomainObject obj)
		{
			if (reference == null)
			{
				throw new ArgumentNullException("reference");
			}
			if (obj == null)
			{
				throw new ArgumentNullException("obj");
			}
			return ObjectPath.ToString(((AutomationObject)reference).GetRelativePath(obj as AutomationObject));
		}

		/// <summary>
		/// Gets and returns the domain module type with the specified name.
		/// </summary>
		/// <returns>
		/// <see langword="null"/> is returned if no module with the specified name was found.
		/// </returns>
		public IDomainModuleType GetModuleType(string name)
		{
			foreach (var c in solution.Catalogs)
			{
				if ((c.Mode == Syritia.ObjectStore.Model.CatalogMode.DomainType) && c.CatalogAssembly != null)
				{
					// The first domain-type catalog, in solution order, that knows the name wins.
					IDomainModuleType module = c.CatalogAssembly.GetModuleType(name);
					if (module != null)
					{
						return module;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Creates and returns a new instance of the specified domain object type and put it in the workingproject or working catalog.
		/// </summary>
		/// <remarks>
		/// If the named child object shall be created directly in the <see cref="AddNew(System.Type,string)"/>.
		/// </remarks>
		/// <param name="type">The domain object type to create.</param>
		public IDomainObject CreateDomainObject(Type type)
		{
			if (solution.SolutionType == Syritia.ObjectStore.Model.SolutionType.Catalog ||
				solution.SolutionType == Syritia.ObjectStore.Model.SolutionType.CatalogGroup)
			{
				return CreateDomainObject(type, solution.WorkingCatalog);
			}
			if (solution.SolutionType == Syritia.ObjectStore.Model.SolutionType.Project)
			{
				return CreateDomainObject(type, solution.WorkingProject);
			}
			throw new InvalidOperationException();
		}

		/// <summary>
		/// Creates and returns a new named child domain object to be included in a domain object list of the working project or working catalog.
		/// </summary>
		/// <remarks>
		/// If the named child object shall be created directly in the <see cref="AddNew"/>.
		/// </remarks>
		/// <param name="type">The domain object type to create.</param>
		/// <param name="name">The name of the new child.</param>
		public IDomainObject CreateDomainObject(Type type, string name)
		{
			if (solution.SolutionType == Syritia.ObjectStore.Model.SolutionType.Catalog ||
				solution.SolutionType == Syritia.ObjectStore.Model.SolutionType.CatalogGroup)			{
				return CreateDomainObject(type, solution.WorkingCatalog, name);
			}
			if (solution.SolutionType == Syritia.ObjectStore.Model.SolutionType.Project)
			{
				return CreateDomainObject(type, solution.WorkingProject, name);
			}
			throw new InvalidOperationException();
		}

		/// <summary>
		/// Creates and returns a new instance of the specified domain object type and put it in the specified root object.
		/// </summary>
		/// <param name="type">The domain object type to create.</param>
		/// <param name="root">The parent domain root object that shall own the create object.</param>
		public IDomainObject CreateDomainObject(Type type, IDomainRoot root)
		{
			// The created object must be a domain object, or the cast throws.
			return (IDomainObject)CreateObject(type, (AutomationRoot)root);
		}

		/// <summary>
		/// Creates and returns a new named child domain object in a domain object list of the specified root object.
		/// </summary>
		/// <remarks>If the named child object shall be created directly in the <see cref="AddNew(System.Type,string)"/>.</remarks>
		/// <param name="type">The domain object type to create.</param>
		/// <param name="root">The parent domain root object that shall own the create object.</param>
		/// <param name="name">The name of the new child.</param>
		public IDomainObject CreateDomainObject(Type type, IDomainRoot root, string name)
		{
			return (IDomainObject)CreateObject(type, (AutomationRoot)root, name);
		}

		/// <summary>
		/// Creates and returns a new instance of the specified domain object type and put it in the workingproject or working catalog.
		/// </summary>
		/// <param name="type">The domain object type to create.</param>
		/// <param name="name">The name of the new child.</param>
		/// <remarks>If the named child object shall be added to working project or working catalog, then it shall be created directly in the <see cref="CreateDomainObject(Type,string)"/>.</remarks>
		public IDomainObject AddNew(Type type, String name)
		{
			if (solution.WorkingProject != null)
			{
				return (IDomainObject)solution.WorkingProject.AddNew(type, name);
			}
			else if (solution.WorkingCatalog != null)
			{
				return (IDomainObject)solution.WorkingCatalog.AddNew(type, name);
			}
			throw new InvalidOperationException();
		}

		/// <summary>
		/// Performs a copy on demand operation on the specified root object.
		/// </summary>
		/// <remarks>The returned object is always placed in the main root.</remarks>
		/// <exception cref="ArgumentNullException">Thrown if <paramref name="obj"/> is <see langword="null"/>.</exception>
		IDomainObject Syritia.ObjectStore.DomainObjects.IDomainObjectManager.Copy(IDomainObject obj)
		{
			if (obj == null)
			{
				throw new ArgumentNullException("obj");
			}
			// The copy always goes to the main root, whatever root the source lives in.
			return ((AutomationObject)obj).Copy(solution.MainRoot) as IDomainObject;
		}

		/// <summary>
		/// Performs a copy on demand operation on the specified root object.
		/// </summary>
		IDomainObject Syritia.ObjectStore.DomainObjects.IDomainObjectManager.Copy(IDomainObject obj, IDomainRoot root)
		{
			return ((AutomationObject)obj).Copy((AutomationRoot)root) as IDomainObject;
		}

		/// <summary>
		/// Specifies if the specified object is owned by catalogs.
		/// </summary>
		/// <remarks>Clipboard objects are also considered being owned by catalogs.</remarks>
		/// <exception cref="ArgumentNullException">Thrown if <paramref name="obj"/> is <see langword="null"/>.</exception>
		public bool IsCatalogObject(IDomainObject obj)
		{
			if (obj == null)
			{
				throw new ArgumentNullException("obj");
			}
			AutomationObject o = (AutomationObject)obj;
			// Clipboard objects count as catalog objects.
			return o.IsCatalogObject || o.IsClipboardObject;
		}

		/// <summary>
		/// Specifies if the specified object is owned by projects.
		/// </summary>
		/// <exception cref="ArgumentNullException">Thrown if <paramref name="obj"/> is <see langword="null"/>.</exception>
		public bool IsProjectObject(IDomainObject obj)
		{
			if (obj == null)
			{
				throw new ArgumentNullException("obj");
			}
			AutomationObject o = (AutomationObject)obj;
			return o.IsProjectObject;
		}

		/// <summary>
		/// Returns true if the specified ancestor object is an ancestor of the specified descendant object.
		/// </summary>
		/// <exception cref="ArgumentNullException">Thrown if <paramref name="ancestor"/> or <paramref name="obj"/> is <see langword="null"/>.</exception>
		public bool IsDescendant(IDomainObject ancestor, IDomainObject obj)
		{
			if (ancestor == null)
			{
				throw new ArgumentNullException("ancestor");
			}
			if (obj == null)
			{
				throw new ArgumentNullException("obj");
			}
			// The ancestor must be an AutomationComposite.
			return ((AutomationComposite)ancestor).IsDescendant((AutomationObject)obj);
		}

		/// <summary>
		/// Validates a specific domain object property against its <see cref="PropertyConstraintAttribute"/> attribute. 
		/// </summary>
		/// <param name="obj">The domain object that owns the property to validate.</param>
		/// <param name="propertyName">The name of the property.</param>
		/// <param name="value">The value to validate.</param>
		/// <returns>An array of <see cref="PropertyConstraintAttribute"/>. If <paramref name="value"/> is valid, or no property constraints exist for the specified property, an empty array is returned.</returns>
		PropertyConstraintAttribute[] Syritia.ObjectStore.DomainObjects.IDomainObjectManager.Validate(IDomainObject obj, string propertyName, object value)
		{
			return PropertyConstraintHelper.Validate((AutomationObject)obj, propertyName, value, false);
		}

		/// <summary>
		/// Moves the specified domain object to the specified composition parent and put it at the specified composition property.
		/// </summary>
		/// <param name="obj">The object to move.</param>
		/// <param name="newCompositionParent">The new composition parent for the moved object to be placed in.</param>
		/// <param name="newCompositionProperty">The property in the specified composition parent that shall get the moved object.</param>
		/// <exception cref="ArgumentNullException">
		/// Thrown if <paramref name="obj"/> or <paramref name="newCompositionProperty"/> is
		/// <see langword="null"/>.
		/// </exception>
		/// <exception cref="InvalidOperationException">
		/// Thrown if the move operation is not allowed, e.g.:
		/// <ul>
		/// <li>The property in the specified composition parent is a list and its <see cref="IDomainObjectList.CanAdd(Type,int)"/> method returns <see langword="false"/>.</li>
		///	<li>The property in the specified composition parent is already initialized.</li>
		/// </ul>
		/// </exception>
		public void Move(IDomainObject obj, IDomainObject newCompositionParent, PropertyInfo newCompositionProperty)
		{
			// -1 is passed on as the index for the list cases.
			Move(obj, newCompositionParent, newCompositionProperty, -1);
		}

		/// <summary>
		/// Moves the specified domain object to the specified composition parent and put it at the specified position and in the 
		/// specified composition property.
		/// </summary>
		/// <param name="obj">The object to move.</param>
		/// <param name="newCompositionParent">The new composition parent for the moved object to be placed in.</param>
		/// <param name="newCompositionProperty">
		/// The composition property in the specified composition parent that shall get the moved object.
		/// </param>
		/// 
		/// <param name="index">The position where to place the object in the destination list.</param>
		/// <exception cref="ArgumentNullException">
		/// Thrown if <paramref name="obj"/>,  or <paramref name="newCompositionProperty"/> is
		/// <see langword="null"/>.
		/// </exception>
		/// <exception cref="InvalidOperationException">
		/// Thrown if the move operation is not allowed, e.g.:
		/// <ul>
		/// <li>The property in the specified composition parent is a list and its <see cref="IDomainObjectList.CanAdd(Type,int)"/> method returns <see langword="false"/>.</li>
		///	<li>The property in the specified composition parent is already initialized.</li>
		/// </ul>
		/// </exception>
		public void Move(IDomainObject obj, IDomainObject newCompositionParent, PropertyInfo newCompositionProperty, int index)
		{
			if (obj == null)
			{
				throw new ArgumentNullException("obj");
			}

			// Only an object that already has a parent can move, because the old composition
			// property is looked up from that parent.
			if (obj.Parent == null)
			{
				throw new ArgumentException("Parent is null.", "obj");
			}

			if (newCompositionProperty == null)
			{
				throw new ArgumentNullException("newCompositionProperty");
			}

			if (!DomainObjectsHelper.IsComposition(newCompositionProperty))
			{
				throw new ArgumentException("Not a composition.", "newCompositionProperty");
			}

			PropertyInfo oldCompositionProperty = DomainObjectsHelper.GetParentProperty(obj);
			if (oldCompositionProperty == null)
			{
				throw new ArgumentException("Invalid child object.", "obj");
			}
			IDomainObjectList oldCompositionList = oldCompositionProperty.GetValue(obj.Parent, null) as IDomainObjectList;
			object oldPropertyValue = newCompositionProperty.GetValue(newCompositionParent, null);
			IDomainObjectList newCompositionList = oldPropertyValue as IDomainObjectList;
			// There are four accepted cases. An empty single-valued target filled from a list is
			// delegated to the old list. An empty single-valued target filled from a single
			// property is type-checked and notifies both parents. A list target filled from a list
			// is delegated to the old list. A list target filled from a single property is checked
			// with CanAdd and raises no events. A target property that already holds a non-list
			// value is rejected.
			if (oldPropertyValue == null)
			{
				if (oldCompositionList != null)
				{
					// This is an object in a list that shall be removed from 
					// that list and replace a composition property.
					oldCompositionList.Move(obj, newCompositionParent, newCompositionProperty);
				}
				else
				{
					// Check that the moved object is of the same type as the composition property
					if (obj.InterfaceType != newCompositionProperty.PropertyType &&
						!DomainObjectsHelper.IsSubinterfaceOf(obj.InterfaceType, newCompositionProperty.PropertyType))
					{
						// Reached when the object's interface type neither equals the property
						// type nor is a sub-interface of it.
						throw new ArgumentException("Invalid type", "obj");
					}
					// This is an simple object that shall replace a 
					// composition property. Do a simple move and raise the 
					// property changed events.
					AutomationComposite oldCompositionParent = (AutomationComposite)obj.Parent;
					AutomationComposite newParent = (AutomationComposite)newCompositionParent;
					oldCompositionParent.Move((AutomationObject)obj, newParent, -1, newCompositionProperty.Name);
					oldCompositionParent.OnPropertyChanged(oldCompositionProperty.Name);
					newParent.OnPropertyChanged(newCompositionProperty.Name);
				}
			}
			else if (newCompositionList != null)
			{
				if (oldCompositionList != null)
				{
					// Remove from old list and add in new list
					oldCompositionList.Move(obj, newCompositionList, index);
				}
				else
				{
					// Move a child composition object into a new list. Check if it is allowed to add this object.
					if (!newCompositionList.CanAdd(obj.InterfaceType, index))
					{
						throw new InvalidOperationException("Adding the specified item is not allowed.");
					}
					// Do a simple move, no events are raised

					AutomationObject child = (AutomationObject)obj;
					AutomationComposite oldCompositionParent = child.Parent;
					AutomationComposite newParent = (AutomationComposite)newCompositionParent;
					oldCompositionParent.Move(child, newParent, -1, newCompositionProperty.Name);
				}
			}
			else
			{
				throw new InvalidOperationException("The composition is already initialized.");
			}
		}

		/// <summary>
		/// Moves the specified domain object to the specified index position in the specified destination composition list.
		/// </summary>
		/// <param name="obj">The object to move.</param>
		/// <param name="destinationList">The destination list for the object to be moved to.</param>
		/// <param name="index">This index of the destination list where the object shall be inserted into.</param>
		/// <exception cref="ArgumentNullException">
		/// Thrown if <paramref name="obj"/>, or <paramref name="destinationList"/> is
		/// <see langword="null"/>.
		/// </exception>
		/// <exception cref="InvalidOperationException">
		/// Thrown if the move operation is not allowed, e.g.
		/// the <see cref="IDomainObjectList.CanAdd(Type,int)"/> method of the destination list returns <see langword="false"/>.
		/// </exception>
		public void Move(IDomainObject obj, IDomainObjectList destinationList, int index)
		{
			if (obj == null)
			{
				throw new ArgumentNullException("obj");
			}

			if (obj.Parent == null)
			{
				throw new ArgumentException("Parent is null.", "obj");
			}

			if (destinationList == null)
			{
				throw new ArgumentNullException("destinationList");
			}

			// Only an index past the end is rejected here, and an index equal to Count appends.
			// Negative values are left to the list's Move or CanAdd.
			if (index > destinationList.Count)
			{
				throw new ArgumentOutOfRangeException("index");
			}

			if (destinationList.Relation != RelationTypes.Composite)
			{
				throw new ArgumentException("Not a composition list.", "destinationList");
			}

			PropertyInfo oldCompositionProperty = DomainObjectsHelper.GetParentProperty(obj);
			if (oldCompositionProperty == null)
			{
				throw new ArgumentException("Invalid child object.", "obj");
			}
			IDomainObjectList oldCompositionList = oldCompositionProperty.GetValue(obj.Parent, null) as IDomainObjectList;
			if (oldCompositionList != null)
			{
				// Remove from the old list and insert into the destination list.
				oldCompositionList.Move(obj, destinationList, index);
			}
			else
			{

				// Move a child composition object into a new list. Check if it is allowed to add this object.
				if (!destinationList.CanAdd(obj.InterfaceType, index))
				{
					throw new InvalidOperationException("Adding the specified item is not allowed.");
				}
				AutomationObject child = (AutomationObject)obj;
				AutomationComposite oldCompositionParent = child.Parent;
				AutomationComposite newCompositionParent = (AutomationComposite)destinationList.Context;
				// The child is renamed to its instance id before the move because its name is part
				// of the composition key built two lines below. For a list named "Items" and an
				// instance id of 42 the key is "Items#42". Invariant culture keeps the digits free
				// of culture-specific formatting.
				child.SetName(child.InstanceId.ToString(CultureInfo.InvariantCulture));
				// The old parent's property-changed event is raised before the move. The
				// destination parent gets no event on this path.
				oldCompositionParent.OnPropertyChanged(oldCompositionProperty.Name);
				oldCompositionParent.Move(child, newCompositionParent, -1, destinationList.Name + "#" + obj.Name);

			}
		}


		/// <summary>
		/// Gets a flattened list of all descendant objects to the specified domain object context, either with mathing to the 
		/// specified context itself or without.
		/// </summary>
		/// <param name="context">The root object of the tree to be selected.</param>
		/// <param name="matchSelf">
		/// <see langword="true"/> to include the specified root domain object in the lit, otherwise   
		/// <see langword="false"/>.
		/// </param>
		/// <exception cref="ArgumentNullException">
		/// Thrown if <paramref name="context"/> is <see langword="null"/>.
		/// </exception>
		IEnumerable<IDomainObject> Syritia.ObjectStore.DomainObjects.IDomainObjectManager.SelectDescendants(IDomainObject context, bool matchSelf)
		{
			if (context == null)
			{
				throw new ArgumentNullException("context");
			}
			// This is an iterator, so the null check runs only when enumeration starts, not at the
			// call. A non-composite context yields itself when matchSelf is set and nothing
			// otherwise.
			AutomationComposite composite = context as AutomationComposite;
			if (composite != null)
			{
				if (matchSelf)
				{
					yield return context;
				}
				foreach (IDomainObject o in composite.Select<IDomainObject>())
				{
					yield return o;
				}
			}
			else if (matchSelf)
			{
				yield return context;
			}
		}

		/// <summary>
		/// Gets all children from the specified context.
		/// </summary>
		/// <param name="context">The root object of the children to be selected.</param>
		/// <exception cref="ArgumentNullException">
		/// Thrown if <paramref name="context"/> is <see langword="null"/>.
		/// </exception>
		/// <exception cref="ArgumentException">
		/// Thrown if <paramref name="context"/> can't have children (not a <see cref="AutomationComposite"/>)..
		/// </exception>
		IEnumerable<IDomainObject> Syritia.ObjectStore.DomainObjects.IDomainObjectManager.SelectChildren(IDomainObject context)
		{
			if (context == null)
			{
				throw new ArgumentNullException("context");
			}
			// Both exceptions are likewise deferred to the first MoveNext. Only children that are
			// domain objects are returned.
			AutomationComposite composite = context as AutomationComposite;
			if (composite == null)
			{
				throw new ArgumentException("Can't have children", "context");
			}
			foreach (AutomationObject o in composite.GetChildren())
			{
				IDomainObject dobj = o as IDomainObject;
				if (dobj != null)
				{
					yield return dobj;
				}
			}
		}


		/// <summary>
		/// Gets an array of catalogs in the solution. Both project and clipboard catalogs are excluded.
		/// </summary>
		IDomainCatalog[] Syritia.ObjectStore.DomainObjects.IDomainObjectManager.Catalogs
		{
			get
			{
				List<IDomainCatalog> catalogs = new List<IDomainCatalog>(solution.Catalogs.Count);
				foreach (Catalog c in solution.Catalogs)
				{
					// The working catalog and the catalog with this literal name are left out.
					if (solution.WorkingCatalog != c && c.Name != "clpcat")
					{
						catalogs.Add(c);
					}
				}
				return catalogs.ToArray();
			}
		}

		/// <summary>
		/// Checks if the specified domain object still exists or not.
		/// </summary>
		/// <param name="obj">Domain object <paramref name="obj"/> which will be checked</param>
		/// <remarks>
		/// The object are considered deleted if: obj == null, obj.Root == null, 
		/// or obj.Root.Container == null.
		/// </remarks>
		bool Syritia.ObjectStore.DomainObjects.IDomainObjectManager.IsValidObject(IDomainObject obj)
		{
			AutomationObject automationObject = obj as AutomationObject;
			// Null or a non-AutomationObject gives false, as does an object that has lost its root
			// or its root's container.
			return automationObject != null && automationObject.IsValid && automationObject.Root != null && automationObject.Root.Container != null;
		}

		/// <summary>
		/// Gets the subject for the supplied observer.
		/// </summary>
		/// <param name="observer"></param>
		/// <returns>An <see cref="IDomainObject"/> or <c>null</c>.</returns>
		IDomainObject Syritia.ObjectStore.DomainObjects.IDomainObjectManager.GetSubject(IDomainObject observer)
		{
			AutomationObject obj = observer as AutomationObject;
			if (obj != null)
			{
				return obj.Subject as IDomainObject;
			}
			return null;
		}
		/// <summary>
		/// Gets the head for the module containing the supplied object.
		/// </summary>
		IDomainModule Syritia.ObjectStore.DomainObjects.IDomainObjectManager.GetModuleHead(IDomainObject obj)
		{
			if (obj == null)
			{
				throw new ArgumentNullException("obj");
			}
			return ((AutomationObject)obj).ModuleHead as IDomainModule;
		}

		/// <summary>
		/// Gets a value indicating whether the supplied object is an override (copy on demand).
		/// </summary>
		bool Syritia.ObjectStore.DomainObjects.IDomainObjectManager.IsOverridden(IDomainObject obj)
		{
			if (obj == null)
			{
				throw new ArgumentNullException("obj");
			}
			// An object counts as overridden exactly when it is not transient.
			return !(((AutomationObject)obj).IsTransient);
		}
		#endregion

		#region IClipboardManager Members

		/// <summary>
		/// Copies the specified object to the clipboard.
		/// </summary>
		/// <param name="obj">
		/// An <see cref="IObject"/> to copy.
		/// </param>
		public void Copy(IObject obj)
		{
			Copy((AutomationObject)obj);
		}

		/// <summary>
		/// Copies the specified objects to the clipboard.
		/// </summary>
		/// <param name="objects">An array containing the objects to copy.</param>
		public void Copy(IObject[] objects)
		{
			if (objects == null)
			{
				throw new ArgumentNullException("objects");
			}
			List<AutomationObject> list = new List<AutomationObject>();
			// Each element must be an AutomationObject or the foreach cast throws
			// InvalidCastException. Null elements are skipped.
			foreach (AutomationObject obj in objects)
			{
				if (obj != null)
				{
					list.Add(obj);
				}
			}
			Copy(list.ToArray());
		}

		/// <summary>
		/// Copies the specified object to the clipboard.
		/// </summary>
		/// <param name="obj">
		/// An <see cref="IDomainObject"/> to copy.
		/// </param>
		public void Copy(IDomainObject obj)
		{
			Copy((AutomationObject)obj);
		}

		/// <summary>
		/// Copies the specified objects to the clipboard.
		/// </summary>
		/// <param name="objects">An array containing the objects to copy.</param>
		public void Copy(IDomainObject[] objects)
		{
			if (objects == null)
			{
				throw new ArgumentNullException("objects");
			}
			List<AutomationObject> list = new List<AutomationObject>();
			foreach (AutomationObject obj in objects)
			{
				if (obj != null)
				{
					list.Add(obj);
				}
			}
			Copy(list.ToArray());
		}

		/// <summary>
		/// Copies an object from the Clipboard to the target <see cref="IComposite"/>.
		/// </summary>
		/// <param name="target">The destination for the object to be copied.</param>
		public void Paste(IComposite target)
		{
			if (target == null)
			{
				throw new ArgumentNullException("target");
			}
			AutomationComposite composite = target as AutomationComposite;
			if (composite == null)
			{
				throw new ArgumentException("Invalid class type.", "target");
			}
			Paste(composite);
		}

		/// <summary>
		/// Gets an object represented by the specified descriptor.
		/// </summary>
		/// <param name="descriptor">The object descriptor to retrieve the object for.</param>
		/// <param name="targetRoot">The target to use if the object get deserialized from another process.</param>

		public object GetObject(ObjectDescriptor descriptor, IDomainRoot targetRoot)
		{
			// A root that is not an AutomationRoot becomes null, which matters only for
			// descriptors from another store.
			return GetObject(descriptor, targetRoot as AutomationRoot);
		}

		/// <summary>
		/// Retrieves the object identified by the specified descriptor.
		/// </summary>
		/// <param name="descriptor">The object descriptor to retrieve the object for.</param>
		/// <param name="targetRoot">The target to use if the object get deserialized from another process.</param>
		public object GetObject(ObjectDescriptor descriptor, IRoot targetRoot)
		{
			return GetObject(descriptor, targetRoot as AutomationRoot);
		}

		/// <summary>
		/// Gets an object represented by the specified descriptor.
		/// </summary>
		/// <param name="descriptor">The object descriptor containing the identifier of the object to retrieve.</param>
		/// <param name="targetRoot">The target to use if the object get deserialized from another process.</param>
		public object GetObject(ObjectDescriptor descriptor, AutomationRoot targetRoot)
		{
			if (descriptor == null)
			{
				throw new ArgumentNullException("descriptor");
			}

			// A descriptor carries the id of the store that created it, and only descriptors of
			// this store are resolved locally.
			if (descriptor.ObjectStoreId == id)
			{
				DomainObjectDescriptor d = descriptor as DomainObjectDescriptor;
				// An id of 0 means the object is not in the store. Only an association role can be
				// rebuilt from such a descriptor, using its supplier and consumer paths.
				if (descriptor.Id != 0)
				{
					return objectManager.GetObject(descriptor.Id);
				}
				else if (d != null && d.AssociationRole != null)
				{
					// This is an association role object not yet present in the ObjectStore.
					return new
						AssociationRoleObject
						(
							GetDomainObject(d.AssociationRole.SupplierPath),
							GetDomainObject(d.AssociationRole.ConsumerPath),
							d.AssociationRole.AssociationInfo,
							d.AssociationRole.Association
						);
				}
				else
				{
					throw new NotSupportedException();
				}
			}
			else
			{
				// This object was returned from a different ObjectStore and may have been changed since selection.
				// Retrieve the object data to ensure we have the latest version of the object.
				String url =
					String.Format(CultureInfo.InvariantCulture, "ipc://{0}/SerializationManager.rem", descriptor.ProcessId);
				// The descriptor's process id names the IPC endpoint of the owning process.
				// Activator.GetObject only creates a remoting proxy, and the GetData call is what
				// reaches that process, so the data is fetched again on every call.
				SerializationManager manager =
					(SerializationManager)Activator.GetObject(typeof(SerializationManager), url);

				Byte[] data = manager.GetData(descriptor);

				// On this path targetRoot must not be null, or Deserialize throws
				// ArgumentNullException.
				return Deserialize(data, targetRoot);
			}
		}

		/// <summary>
		/// Gets an object represented by the specified descriptor.
		/// </summary>
		/// <param name="descriptor">The object descriptor containing the identifier of the object to retrieve.</param>
		/// <returns>The object, or <see langword="null"/> if it does not belong to this object store.</returns>
		public object GetObject(ObjectDescriptor descriptor)
		{
			if (descriptor == null)
			{
				throw new ArgumentNullException("descriptor");
			}
			// Unlike the overload that takes a root, this one returns null for a foreign
			// descriptor instead of fetching it. It also returns null, rather than throwing
			// NotSupportedException, for an id of 0 without an association role.
			if (descriptor.ObjectStoreId == id)
			{
				DomainObjectDescriptor d = descriptor as DomainObjectDescriptor;
				if (descriptor.Id != 0)
				{
					return objectManager.GetObject(descriptor.Id);
				}
				else if (d != null && d.AssociationRole != null)
				{
					// This is an association role object not yet present in the ObjectStore.
					return new
						AssociationRoleObject
						(
							GetDomainObject(d.AssociationRole.SupplierPath),
							GetDomainObject(d.AssociationRole.ConsumerPath),
							d.AssociationRole.AssociationInfo,
							d.AssociationRole.Association
						);
				}
			}
			return null;
		}

		/// <summary>
		/// Gets the object descriptor containing identifier for the specified object.
		/// </summary>
		/// <param name="obj">The object to retrieve the descriptor for.</param>
		/// <returns>The descriptor requested.</returns>
		public ObjectDescriptor GetDescriptor(object obj)
		{
			// AutomationObject is tested first, so an object that is both kinds gets the
			// AutomationObject descriptor.
			AutomationObject automationObject = obj as AutomationObject;
			if (automationObject != null)
			{
				return GetDescriptor(automationObject);
			}
			IAssociationRoleObject associationRoleObject = obj as IAssociationRoleObject;
			if (associationRoleObject != null)
			{
				return GetDescriptor(associationRoleObject);
			}
			throw new ArgumentException("Not supported type.", "obj");
		}

		/// <summary>
		///  Removes the specified object from its parent and put it on the clipboard.
		/// </summary>
		/// <param name="obj">IObject</param>
		public void Cut(IObject obj)
		{
			Cut((AutomationObject)obj);
		}

		/// <summary>
		///  Removes the specified objects from their parent and put it on the clipboard.
		/// </summary>
		/// <param name="objects">AutomationObjects</param>
		public void Cut(IObject[] objects)
		{
			if (objects == null)
			{
				throw new ArgumentNullException("objects");
			}
			List<AutomationObject> list = new List<AutomationObject>();
			foreach (AutomationObject obj in objects)
			{
				if (obj != null)
				{
					list.Add(obj);
				}
			}
			Cut(list.ToArray());
		}

		/// <summary>
		///  Removes the specified object from its parent and put it on the clipboard.
		/// </summary>
		/// <param name="obj">IDomainObject</param>
		public void Cut(IDomainObject obj)
		{
			Cut((AutomationObject)obj);
		}

		/// <summary>
		///  Removes the specified objects from their parent and put it on the clipboard.
		/// <param name="objects">IDomainObjects</param>
		/// </summary>
		public void Cut(IDomainObject[] objects)
		{
			if (objects == null)
			{
				throw new ArgumentNullException("objects");
			}
			List<AutomationObject> list = new List<AutomationObject>();
			foreach (AutomationObject obj in objects)
			{
				if (obj != null)
				{
					list.Add(obj);
				}
			}
			Cut(list.ToArray());
		}

		/// <summary>
		/// Pasting into a named property of a domain object is not supported.
		/// </summary>
		/// <param name="propertyName">
		/// The name of the destination property.
		/// </param>
		/// <param name="target">
		/// The destination for the object to be copied.
		/// </param>
		/// <exception cref="NotSupportedException">Always thrown.</exception>
		public void Paste(String propertyName, IDomainObject target)
		{
			throw new NotSupportedException("The method is not supported.");
		}
		/// <summary>
		/// Checks if pasting the clip board content to the specified target is allowed.
		/// </summary>
		/// <remarks>
		/// See <see cref="Move(IDomainObject,IDomainObjectList,int)"/>.
		/// </remarks>
		/// <param name="target">
		/// The destination for the object to be copied.
		/// </param>
		/// <returns>Always <see langword="false"/>.</returns>
		public Boolean CanPaste(IDomainObject target)
		{
			return false;
		}


		/// <summary>
		/// Checks if an object is allowed to be pasted in the specified target.
		/// </summary>
		/// <param name="target">
		/// The destination for the object to be copied.
		/// </param>
		public Boolean CanPaste(IObject target)
		{
			try
			{
				// Only the presence of descriptors on the clipboard is checked, not the target. A
				// failure to read the clipboard, such as while another process holds it, is traced
				// and counts as not pasteable.
				IDataObject o = Clipboard.GetDataObject();

				return o != null && o.GetDataPresent(ObjectDescriptor.DataFormatName);
			}
			catch (Exception ex)
			{
				Tracing.TraceWarning(ex.ToString());
				return false;
			}
		}

		/// <summary>
		/// Returns true if it is allowed to cut the specified object.
		/// </summary>
		/// <param name="obj">
		/// The <see cref="IObject"/> for which the possibilty to cut it is to be determined.
		/// </param>
		public Boolean CanCut(IObject obj)
		{
			// Cutting requires a parent that allows removing the object.
			return obj != null && obj.Parent != null && obj.Parent.CanRemove(obj, null);
		}

		/// <summary>
		/// Returns true if it is allowed to cut the specified objects.
		/// </summary>
		/// <param name="objects">
		/// The <see cref="IObject"/> for which the possibilty to cut it is to be determined.
		/// </param>
		public Boolean CanCut(IObject[] objects)
		{
			// A null or empty array cannot be cut, and every element must pass.
			if (objects == null || objects.Length == 0)
			{
				return false;
			}
			foreach (IObject obj in objects)
			{
				if (!CanCut(obj))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Checks if it is allowed to cut the specified object.
		/// </summary>
		/// <remarks>
		/// See <see cref="Cut(Syritia.ObjectStore.Model.IObject)"/>.
		/// </remarks>
		/// <param name="obj">
		/// The object to cut.
		/// </param>
		/// <returns>Always <see langword="false"/>.</returns>
		public Boolean CanCut(IDomainObject obj)
		{
			return false;
		}

		/// <summary>
		/// Checks if it is allowed to cut the specified objects.
		/// </summary>
		/// <remarks>
		/// See <see cref="Cut(Syritia.ObjectStore.Model.IObject)"/>.
		/// </remarks>
		/// <param name="objects">
		/// The objects to cut.
		/// </param>
		/// <returns>Always <see langword="false"/>.</returns>
		public Boolean CanCut(IDomainObject[] objects)
		{
			return false;
		}

		///<summary>
		/// Returns an ifDataObject containing the descriptor for the specified object.
		/// </summary>
		public IDataObject GetDragData(Object obj)
		{
			if (obj == null)
			{
				throw new ArgumentNullException("obj");
			}
			// An unsupported type or null throws ArgumentException from GetDescriptor.
			ObjectDescriptor[] v = new ObjectDescriptor[] { this.GetDescriptor(obj) };
			return new DataObject(ObjectDescriptor.DataFormatName, v);
		}

		/// <summary>
		/// Returns an ifDataObject containing the descriptors for the specified objects.
		/// </summary>
		public IDataObject GetDragData(Object[] collection)
		{
			if (collection == null)
			{
				throw new ArgumentNullException("collection");
			}
			List<ObjectDescriptor> list = new List<ObjectDescriptor>(collection.Length);
			foreach (Object obj in collection)
			{
				// One unsupported or null element fails the whole call.
				list.Add(this.GetDescriptor(obj));
			}
			return new DataObject(ObjectDescriptor.DataFormatName, list.ToArray());
		}

		/// <summary>
		/// Gets the <see cref="ObjectDescriptor"/>s for the specified data object.
		/// </summary>
		public ObjectDescriptor[] GetDropData(IDataObject dataObject)
		{
			if (dataObject == null)
			{
				throw new ArgumentNullException("dataObject");
			}
			try
			{
				if (dataObject.GetDataPresent(ObjectDescriptor.DataFormatName))
				{
					Object data = dataObject.GetData(ObjectDescriptor.DataFormatName);
					ObjectDescriptor[] descriptors = data as ObjectDescriptor[];
					if (descriptors != null)
					{
						return descriptors;
					}
					// Data that arrives as object[] is converted element by element. An element
					// that is not a descriptor throws inside the try, and the method returns null.
					Object[] list = data as object[];
					if (list != null)
					{
						return new ArrayList(list).ToArray(typeof(ObjectDescriptor)) as ObjectDescriptor[];
					}
				}
			}
			catch (Exception ex)
			{
				Tracing.TraceError(ex, "Get the drop data failed.");
			}
			// Null also means the descriptor format was not present.
			return null;
		}
		#endregion

		#region ClearClipboardCommand

		private class ClearClipboardCommand : HiddenCommand
		{
			public ClearClipboardCommand(ObjectStore objectStore)
				: base(objectStore)
			{
			}
			public override string CommandName
			{
				get
				{
					// The command name is the runtime type name.
					return GetType().Name;
				}
			}
			protected override void DoExecute()
			{
				ObjectStore.Solution.Catalogs.Clipboard.Clear();
			}

		}

		#endregion

		#region IAutomationClipboard Members

		/// <summary>
		/// Clears the content of the clipboard.
		/// </summary>
		public void ClearClipboard()
		{
			// Nothing happens when the solution has no clipboard catalog. Clearing goes through a
			// command here, while Copy and Cut clear the catalog directly.
			if (solution.Catalogs.Clipboard != null)
			{
				new ClearClipboardCommand(this).Execute();
			}
		}

		#endregion

		#region IXPathNavigable Members

		/// <summary>
		/// Returns an <see cref="XPathNavigator"/> for navigating a XML representation of the domain object composition tree.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public System.Xml.XPath.XPathNavigator CreateNavigator()
		{
			// A new navigator is created on every call.
			return new Navigator(this);
		}

		#endregion

		#region IArchiveFolder members

		private IArchive GetFileArchive()
		{
			// The working project's archive takes precedence over the working catalog's.
			if (solution.WorkingProject != null)
				return solution.WorkingProject.Container.FileArchive;
			else if (solution.WorkingCatalog != null)
				return solution.WorkingCatalog.Container.FileArchive;

			throw new InvalidOperationException("Solution is closed or contains no file archive.");
		}

		/// <summary>
		/// Every member resolves the archive on each call, so it follows the current working root
		/// and throws InvalidOperationException when there is none.
		/// </summary>
		IList<IArchiveFile> IArchiveFolder.Files { get { return GetFileArchive().Files; } }
		IList<IArchiveFolder> IArchiveFolder.Folders { get { return GetFileArchive().Folders; } }
		bool IArchiveFolder.FileExists(string path) { return GetFileArchive().FileExists(path); }
		bool IArchiveFolder.FolderExists(string path) { return GetFileArchive().FolderExists(path); }
		IArchiveFile IArchiveFolder.GetFile(string path) { return GetFileArchive().GetFile(path); }
		IArchiveFolder IArchiveFolder.GetFolder(string path) { return GetFileArchive().GetFolder(path); }
		IArchiveFolder[] IArchiveFolder.GetFolders(string filter) { return GetFileArchive().GetFolders(filter); }
		IArchiveFile[] IArchiveFolder.GetFiles(string filter) { return GetFileArchive().GetFiles(filter); }
		IArchiveFile IArchiveFolder.CreateFile(string path) { return GetFileArchive().CreateFile(path); }
		IArchiveFolder IArchiveFolder.CreateFolder(string path) { return GetFileArchive().CreateFolder(path); }
		IArchiveFile IArchiveFolder.Add(FileInfo file) { return GetFileArchive().Add(file); }
		IArchiveFolder IArchiveFolder.Add(DirectoryInfo dir) { return GetFileArchive().Add(dir); }
		void IArchiveFolder.Copy(DirectoryInfo dir, bool readOnly, bool overwrite) { GetFileArchive().Copy(dir, readOnly, overwrite); }
		void IArchiveFolder.Copy(IArchiveFolder destination, bool overwrite) { GetFileArchive().Copy(destination, overwrite); }

		#endregion

		#region IArchiveObject members

		IArchive IArchiveObject.Archive { get { return GetFileArchive(); } }
		IArchiveFolder IArchiveObject.Parent { get { return GetFileArchive().Parent; } }
		string IArchiveObject.Name { get { return GetFileArchive().Name; } set { GetFileArchive().Name = value; } }
		string IArchiveObject.FolderName { get { return GetFileArchive().FolderName; } }
		string IArchiveObject.FullName { get { return GetFileArchive().FullName; } }
		FileAttributes IArchiveObject.Attributes { get { return GetFileArchive().Attributes; } set { GetFileArchive().Attributes = value; } }
		bool IArchiveObject.Exists { get { return GetFileArchive().Exists; } }
		void IArchiveObject.Remove() { GetFileArchive().Remove(); }
		void IArchiveObject.Create() { GetFileArchive().Create(); }
		ArchiveStatistic IArchiveObject.Statistic() { return GetFileArchive().Statistic(); }

		#endregion
	}
}
