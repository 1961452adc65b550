/*
 * Acts as the top-level node of an object tree in the object store. It owns the data container
 * (IDac) the tree is loaded from and saved to, along with the tree's version, its read-only flag
 * and the list of catalogs it uses. Before versioned state changes, CreateMemento is called so
 * that SetState can restore it, and outside a transaction the Version setter is routed through a
 * SetPropertyValueCommand. The store drives the lifecycle: Open loads through the container,
 * Storing and Stored bracket a save, and Close releases the container. The file-repository and
 * image-pool interfaces forward every call to the container.
 */
using Syritia.Internal.ObjectStore.Data;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;

namespace Syritia.Internal.ObjectStore.Model
{
    public abstract class AutomationRoot : AutomationComposite, IRoot, IDomainRoot, IGlobalImagePool, IRepository
    {
        private ObjectStore objectStore;
        /// <summary>
        /// The data container this root is loaded from and saved to. It is null until
        /// InitializeContainer runs on a root built without one, and null again after Close.
        /// FileRepository, ConnectionString and CustomFileArchive return null in that state, while
        /// the IRepository and IGlobalImagePool members dereference it directly and so need it set.
        /// </summary>
        private IDac container;
        /// <summary>
        /// Set by the first SetChanged call and cleared only in OnStored, so it stays true across
        /// any number of edits until the next store completes.
        /// </summary>
        private bool isChanged;
        /// <summary>
        /// Raised by LoadCompletely and lowered by ConfirmDeepLoading.
        /// </summary>
        private bool deepLoadingRequested;
        /// <summary>
        /// Raised by RequestDeepSaving and lowered by ConfirmDeepSaving, which OnStored calls.
        /// </summary>
        private bool deepSavingRequested;
        private bool readOnly;
        /// <summary>
        /// Used as a set of objects detached from this tree since the last store; every value is
        /// null. An object that is reattached is taken out again, and OnStored and Close empty the
        /// set.
        /// </summary>
        private readonly Dictionary<AutomationObject, object> removedObjects = new Dictionary<AutomationObject, object>();
        private Version version = new Version(0, 0, 0, 0);
        /// <summary>
        /// Holds resolved Catalog objects and, for catalogs that could not be opened on load, their
        /// CatalogInfo records, so every reader of the list must handle both kinds.
        /// </summary>
        private ArrayList usedCatalogs = new ArrayList();

        [Browsable(false)]
        [Bindable(false)]
        public override ObjectStore ObjectStore
        {
            get
            {
                return objectStore;
            }
        }

        IObjectManager IRoot.ObjectManager
        {
            get
            {
                return objectStore;
            }
        }

        [Browsable(false)]
        [Bindable(false)]
        public ObjectManager ObjectManager
        {
            get
            {
                return objectStore.ObjectManager;
            }
        }

        /// <summary>
        /// Reports the isChanged flag through IsChanged.
        /// </summary>
        bool IRoot.IsDirty
        {
            get
            {
                return IsChanged();
            }
        }

        [Browsable(false)]
        [Bindable(false)]
        internal IDac Container
        {
            get
            {
                return container;
            }
        }

        [Browsable(false)]
        [Bindable(false)]
        public virtual Internal.ObjectStore.Data.IFileRepository FileRepository
        {
            get
            {
                if (container == null)
                {
                    return null;
                }
                else
                {
                    return container.FileRepository;
                }
            }
        }

        [Browsable(false)]
        [Bindable(false)]
        public override AutomationRoot Root
        {
            get
            {
                return this;
            }
        }

        [TypeConverter(typeof(Design.VersionConverter))]
        public Version Version
        {
            get
            {
                return version;
            }

            set
            {
                if (objectStore.IsTransactionActive)
                {
                    if (value == null)
                    {
                        throw new ArgumentNullException("value");
                    }

                    if (value < this.version)
                    {
                        throw new ArgumentException("New version must be higher then current version.");
                    }

                    CreateMemento();
                    this.version = value;
                    this.OnPropertyChanged("Version");
                }
                else
                {
                    // Outside a transaction the assignment is handed to a SetPropertyValueCommand
                    // for the same property instead of being applied here.
                    new SetPropertyValueCommand(objectStore, this, "Version", value).Execute();
                }
            }
        }

        public bool Released
        {
            get
            {
                return version.Revision == 0;
            }
        }

        internal short Offset
        {
            get
            {
                // The object store supplies the value for this root's container, so it changes if
                // the container changes.
                return objectStore.GetOffset(this.container);
            }
        }

        [Browsable(false)]
        [Bindable(false)]
        public Model.ProjectManager ProjectManager
        {
            get
            {
                return this.ObjectStore.Solution.Projects;
            }
        }

        [Browsable(false)]
        [Bindable(false)]
        internal CatalogManager CatalogManager
        {
            get
            {
                return ObjectStore.Solution.Catalogs;
            }
        }

        public bool ReadOnly
        {
            get
            {
                return readOnly;
            }
        }

        public string ConnectionString
        {
            get
            {
                if (container == null)
                {
                    return null;
                }

                return container.Archive.DataSource;
            }
        }

        /// <summary>
        /// Assigns through base.Name and then passes the previous name to the abstract
        /// OnNameChanged, so subclasses see both names.
        /// </summary>
        internal void SetName(string value)
        {
            string oldName = this.Name;
            base.Name = value;
            OnNameChanged(oldName);
        }

        protected abstract void OnNameChanged(string oldName);

        internal bool DeepLoadingRequested
        {
            get
            {
                return this.deepLoadingRequested;
            }
        }

        internal bool DeepSavingRequested
        {
            get
            {
                return this.deepSavingRequested;
            }
        }

        public abstract bool IsWorkingItem { get; }

        [Localizable(true)]
        [DefaultName]
        public string DisplayName
        {
            get
            {
                // Falls back to Name when no localized display name is stored or it is empty, so
                // the result is never empty as long as Name is not.
                string displayName = GlobalString.GetVirtual(this, "DisplayName");
                if (string.IsNullOrEmpty(displayName))
                {
                    displayName = this.Name;
                }

                return displayName;
            }

            set
            {
                GlobalString.SetVirtual(this, "DisplayName", value);
            }
        }


        [Localizable(true)]
        public virtual string Description
        {
            get
            {
                return GlobalString.GetVirtual(this, "Description");
            }

            set
            {
                GlobalString.SetVirtual(this, "Description", value);
            }
        }

        /// <summary>
        /// Registers the root with the object manager but, unlike the name-only constructor, does
        /// not report creation to the current transaction domain.
        /// </summary>
        protected AutomationRoot(ObjectStore objectStore, int instanceId, string name, short switches, IDac container)
            : base(instanceId , name , switches)
        {
            if (objectStore == null)
            {
                throw new ArgumentNullException("objectStore");
            }

            this.objectStore = objectStore;
            this.container = container;
            objectStore.ObjectManager.RegisterObject(this);
        }

        protected AutomationRoot(ObjectStore objectStore, string name, IDac container)
            : base(objectStore, container, name)
        {
            if (objectStore == null)
            {
                throw new ArgumentNullException("objectStore");
            }

            this.objectStore = objectStore;
            this.container = container;
            objectStore.ObjectManager.RegisterObject(this);
            // The new root is reported to the transaction domain only after it is registered.
            objectStore.CurrentTransactionDomain.OnObjectCreated(this);
        }

        /// <summary>
        /// Copies the store, container, version, read-only flag and used catalogs, with the
        /// catalogs placed into this instance's own list. The change flag, the removed-object set
        /// and both deep flags start at their defaults.
        /// </summary>
        protected AutomationRoot(AutomationRoot original)
            : base(original)
        {
            if (original == null)
            {
                throw new ArgumentNullException("original");
            }

            this.objectStore = original.objectStore;
            this.container = original.container;
            this.version = original.version;
            this.usedCatalogs.AddRange(original.usedCatalogs);
            this.readOnly = original.readOnly;
        }

        protected override void OnReading(IFieldReader reader)
        {
            if (reader == null)
            {
                throw new ArgumentNullException("reader");
            }

            base.OnReading(reader);
            this.version = reader.ReadValue<Version>("version");

            // Used catalogs are read after the version and resolved through the solution; a
            // missing field (null array) leaves the current list as it is.
            this.LoadUsedCatalogs(reader.ReadValue<CatalogInfo[]>("usedCatalogs"));
        }

        protected override void OnWriting(IFieldWriter writer)
        {
            if (writer == null)
            {
                throw new ArgumentNullException("writer");
            }

            base.OnWriting(writer);
            writer.Write("version", this.version);

            writer.Write("usedCatalogs", PersistUsedCatalogs());
        }

        /// <summary>
        /// Turns the used-catalog list into records for writing, or null when the list is empty. A
        /// Catalog becomes a record with its name, version and archive data source, and a local
        /// catalog gets an empty connection string instead. A CatalogInfo left over from an
        /// unresolved load is written back unchanged, so a catalog that was missing at load time is
        /// not dropped on save.
        /// </summary>
        private CatalogInfo[] PersistUsedCatalogs()
        {
            if(usedCatalogs != null && usedCatalogs.Count > 0)
            { 
                var infos = new CatalogInfo[usedCatalogs.Count];
                for(int i = 0; i < usedCatalogs.Count; i++)
                {
                    var c = usedCatalogs[i] as Catalog;
                    if (c != null)
                    {
                        infos[i] = new CatalogInfo();
                        infos[i].Name = c.Name;
                        if (c.IsLocal == true)
                        {
                            infos[i].ConnStr = string.Empty;
                        }
                        else
                        {
                            infos[i].ConnStr = c.Container.Archive.DataSource;
                        }

                        infos[i].Version = c.Version;
                    }
                    else
                    {
                        infos[i] = (CatalogInfo)usedCatalogs[i];
                    }
                }

                return infos;
            }
            else
            {
                return null;
            }
        }

        private void LoadUsedCatalogs(CatalogInfo[] usedCatalogs)
        {
            // A null array leaves the list untouched; otherwise the list is replaced entry by
            // entry in the same order.
            if (usedCatalogs != null)
            {
                this.usedCatalogs.Clear();
                for (int i = 0; i < usedCatalogs.Length; i++)
                {
                    Catalog c = this.ObjectStore.Solution.OpenCatalog(usedCatalogs[i]);
                    if (c != null)
                    {
                        this.usedCatalogs.Add(c);
                    }
                    else
                    {
                        // The unresolved record is kept as a placeholder so PersistUsedCatalogs
                        // writes it back and OnValidate reports it.
                        this.usedCatalogs.Add(usedCatalogs[i]);
                        Internal.ObjectStore.Model.ObjectStore.WriteError("Catalog {0} not available.", usedCatalogs[i].Name);
                    }
                }
            }
        }

        public virtual void Close()
        {
            // The store is notified before anything is released. The container field is cleared
            // before UnregisterUnusedDac, so this root no longer refers to the DAC during that
            // call.
            this.ObjectStore.OnClosingRoot(this);
            if (this.container != null)
            {
                var tmp = container;
                container = null;
                this.ObjectStore.UnregisterUnusedDac(tmp);
            }

            this.removedObjects.Clear();
            this.usedCatalogs.Clear();
        }

        /// <summary>
        /// Checks direct membership first, then recurses through each resolved Catalog; CatalogInfo
        /// placeholders are skipped. If this root uses A and A uses B, IsUsingCatalog(B) returns
        /// true.
        /// </summary>
        public bool IsUsingCatalog(Catalog catalog)
        {
            if (usedCatalogs.Contains(catalog))
            {
                return true;
            }
            else
            {
                foreach (var useItem in usedCatalogs)
                {
                    Catalog c = useItem as Catalog;
                    if (c != null && c.IsUsingCatalog(catalog))
                    {
                        return true;
                    }
                }
            }

            return false;
        }                        

        public override bool IsChanged()
        {
            return this.isChanged;
        }

        public virtual void SetChanged()
        {
            // Only the first change marks the solution as changed; later calls do nothing until
            // OnStored resets the flag.
            if (this.isChanged == false)
            {
                this.ObjectStore.Solution.State = SolutionStates.Changed;
                isChanged = true;
            }
        }

        public void InitializeContainer(IDac newContainer)
        {
            // Only a null container can be set, so a container can be assigned once per open; a
            // second call throws. A memento is taken first so the assignment can be undone.
            if (container == null)
            {
                CreateMemento();
                container = newContainer;
            }
            else
            {
                throw new NotSupportedException("The field is already initialized.");
            }
        }

        public void RegisterCatalog(Catalog catalog)
        {
            if (catalog == null)
            {
                throw new ArgumentNullException("catalog");
            }

            // The root itself and a catalog already in the list are ignored. Otherwise a memento
            // is taken before the list changes.
            if (this != catalog && !usedCatalogs.Contains(catalog))
            {
                CreateMemento();
                usedCatalogs.Add(catalog);
                Syritia.ObjectStore.Tracing.TraceInformation("Catalog {0} registered to {1} {2}.", catalog, GetType().Name, this);
            }
        }

        public void UnregisterCatalog(Catalog catalog)
        {
            // A null or unregistered catalog is a no-op, so no memento is taken in that case.
            if (catalog != null && usedCatalogs.Contains(catalog))
            {
                CreateMemento();
                usedCatalogs.Remove(catalog);
                Syritia.ObjectStore.Tracing.TraceInformation("Catalog {0} unregistered from {1} {2}.", catalog, GetType().Name, this);
            }
        }

        /// <summary>
        /// Same shape as IsUsingCatalog, but the recursion goes through each resolved catalog's
        /// IsCatalogRegistered.
        /// </summary>
        public bool IsCatalogRegistered(Catalog catalog)
        {
            if (usedCatalogs.Contains(catalog))
            {
                return true;
            }

            foreach (var obj in usedCatalogs)
            {
                var c = obj as Catalog;
                if (c != null && c.IsCatalogRegistered(catalog))
                {
                    return true;
                }
            }

            return false;
        }

        internal void Open()
        {
            // The container loads the tree before the object manager is told it is loaded, and the
            // read-only flag is computed last.
            Container.Load(this);
            ObjectManager.OnLoaded(this);
            Solution solution = ObjectStore.Solution;
            // The root is read-only when its container's archive is not the very same instance as
            // the solution's archive, or when either the container or the solution is read-only.
            readOnly = object.ReferenceEquals(Container.Archive, solution.Archive) == false
                || Container.IsReadOnly
                || solution.ReadOnly;
        }

        internal void OnObjectAssigned(AutomationObject obj)
        {
            // A reattached object no longer counts as removed.
            if (removedObjects.ContainsKey(obj))
            {
                removedObjects.Remove(obj);
            }
        }

        internal void OnObjectUnassigned(AutomationObject obj)
        {
            // The ContainsKey check keeps a repeated unassign from throwing on a duplicate key.
            if (!removedObjects.ContainsKey(obj))
            {
                removedObjects.Add(obj, null);
            }
        }

        internal ICollection<AutomationObject> GetRemovedObjects()
        {
            // Returns the dictionary's live key view, not a copy, so it reflects later changes and
            // becomes empty once OnStored clears the set.
            return removedObjects.Keys;
        }

        internal void IncrementRevisionVersion()
        {
            this.CreateMemento();
            this.version = new Version(this.version.Major, this.version.Minor, this.version.Build, this.version.Revision + 1);
            OnPropertyChanged("Version");
        }

        /// <summary>
        /// Lets the store call the protected OnStored hook when a save has finished.
        /// </summary>
        internal void Stored()
        {
            OnStored();
        }

        /// <summary>
        /// Lets the store call the protected OnStoring hook before a save begins.
        /// </summary>
        internal void Storing()
        {
            OnStoring();
        }

        internal void ConfirmDeepLoading()
        {
            this.deepLoadingRequested = false;
        }

        internal void ConfirmDeepSaving()
        {
            this.deepSavingRequested = false;
        }

        internal void RequestDeepSaving()
        {
            // Only the first request marks the solution as changed; the flag stays raised until
            // ConfirmDeepSaving runs.
            if (this.deepSavingRequested == false)
            {
                this.deepSavingRequested = true;
                this.ObjectStore.Solution.State = SolutionStates.Changed;
            }
        }

        internal void LoadCompletely()
        {
            // The flag is raised before the object manager loads the tree, and it stays raised
            // until ConfirmDeepLoading is called.
            this.deepLoadingRequested = true;
            this.objectStore.ObjectManager.LoadCompletely(this);
        }

        public IDomainObject Add(IDomainObject obj)
        {
            // The argument is cast to AutomationObject, so any other IDomainObject throws
            // InvalidCastException. The result is converted with as, so a returned object that is
            // not an IDomainObject becomes null.
            return this.Add((AutomationObject)obj) as IDomainObject;
        }

        public IDomainObject Insert(int index, IDomainObject obj)
        {
            return this.Insert(index, (AutomationObject)obj) as IDomainObject;
        }

        public int IndexOf(IDomainObject obj)
        {
            return base.IndexOf((AutomationObject)obj);
        }

        [Browsable(false)]
        [Bindable(false)]
        public IList<IDomainObject> Contents
        {
            get
            {
                // Builds a new list view over this composite on every get instead of caching one.
                return new DomainObjects.CompositionList<IDomainObject>(this, "Contents",
                    new DomainObjects.ContentsFilter(), new DomainObjects.SimpleNaming());
            }
        }

        IDomainObject IDomainObject.Parent
        {
            get
            {
                // A root has no parent in the domain model.
                return null;
            }
        }

        IList<IDomainCatalog> IDomainRoot.UsedCatalogs
        {
            get
            {
                // Returns a read-only snapshot holding only the entries that implement
                // IDomainCatalog, so unresolved CatalogInfo placeholders are left out.
                var clist = new List<Syritia.ObjectStore.DomainObjects.IDomainCatalog>(this.usedCatalogs.Count);
                foreach (var use in this.usedCatalogs)
                {
                    Syritia.ObjectStore.DomainObjects.IDomainCatalog dc = use as Syritia.ObjectStore.DomainObjects.IDomainCatalog;
                    if (dc != null)
                    {
                        clist.Add(dc);
                    }
                }

                return clist.AsReadOnly();
            }
        }

        public Syritia.Archive.IArchive CustomFileArchive
        {
            get
            {
                if (container != null)
                {
                    return container.FileArchive;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// The IRepository members below forward straight to the container's file repository and
        /// require a container to be set.
        /// </summary>
        int[] IRepository.Keys
        {
            get
            {
                return container.FileRepository.Keys;
            }
        }

        bool IRepository.Contains(int key)
        {
            return container.FileRepository.ExistsData(key);
        }

        string IRepository.GetName(int key)
        {
            return container.FileRepository.GetDataName(key);
        }

        int IRepository.Add(System.IO.FileInfo file)
        {
            return container.FileRepository.Add(file);
        }

        int IRepository.Add(object obj)
        {
            return container.FileRepository.Add(obj);
        }

        int IRepository.Add(string name, System.IO.Stream stream)
        {
            return container.FileRepository.Add(name, stream);
        }

        void IRepository.Remove(int key)
        {
            container.FileRepository.RemoveData(key);
        }

        RepositoryType IRepository.GetRepositoryType(int key)
        {
            var type = container.FileRepository.GetDataType(key);
            // File and Object map to their RepositoryType counterparts; any other data type throws
            // NotSupportedException.
            switch (type)
            {
                case Internal.ObjectStore.Data.ExternalData.DataTypes.File:
                    return RepositoryType.File;
                case Internal.ObjectStore.Data.ExternalData.DataTypes.Object:
                    return RepositoryType.Object;
                default:
                    throw new NotSupportedException();
            }
        }

        System.IO.Stream IRepository.OpenRead(int key)
        {
            return container.FileRepository.GetFile(key).OpenRead();
        }

        System.IO.Stream IRepository.OpenWrite(int key)
        {
            return container.FileRepository.GetFile(key).OpenWrite();
        }

        protected virtual void OnStored()
        {
            // Clears the removed-object set, the deep-saving request and the change flag after a
            // store. An override must call base to keep this reset.
            this.removedObjects.Clear();
            this.ConfirmDeepSaving();
            this.isChanged = false;
        }

        protected virtual void OnStoring()
        {
        }

        /// <summary>
        /// The IGlobalImagePool members below forward to the container's image pool and require a
        /// container to be set.
        /// </summary>
        CultureInfo IGlobalImagePool.DefaultCulture
        {
            get
            {
                return container.ImagePool.Culture;
            }
        }

        int[] IGlobalImagePool.Keys
        {
            get
            {
                return container.ImagePool.Keys;
            }
        }

        object IGlobalImagePool.GetImage(int key)
        {
            return container.ImagePool.GetImage(key, false);
        }

        object IGlobalImagePool.GetImage(int key, CultureInfo culture)
        {
            return container.ImagePool.GetImage(key, culture, false);
        }

        int IGlobalImagePool.Add(string name, object image)
        {
            return this.container.ImagePool.AddImage(name, image);
        }

        void IGlobalImagePool.Add(int key, CultureInfo culture, string name, object image)
        {
            this.container.ImagePool.AddImage(key, culture, name, image);
        }

        string IGlobalImagePool.GetName(int key)
        {
            return this.container.ImagePool.GetImageName(key);
        }

        string IGlobalImagePool.GetName(int key, CultureInfo culture)
        {
            return this.container.ImagePool.GetImageName(key, culture);
        }

        System.IO.Stream IGlobalImagePool.OpenRead(int key)
        {
            return this.container.ImagePool.OpenRead(key);
        }

        System.IO.Stream IGlobalImagePool.OpenRead(int key, CultureInfo culture)
        {
            return this.container.ImagePool.OpenRead(key, culture);
        }

        protected override void SetState(AutomationObject memento)
        {
            // Restores this root from a memento captured by CreateMemento, reversing changes to
            // the version, container, read-only flag and used catalogs.
            base.SetState(memento);

            var server = (AutomationRoot)memento;
            this.objectStore = server.objectStore;
            this.container = server.container;
            // The version is replaced with a clone, and Version is raised only when the value
            // actually differs.
            if (this.version != server.version)
            {
                this.version = (Version)server.version.Clone();
                OnPropertyChanged("Version");
            }

            // A fresh list is made, so later changes to this root do not alter the memento's list.
            this.usedCatalogs = new ArrayList(server.usedCatalogs);
            this.readOnly = server.readOnly;
        }

        protected override void OnValidate(ValidationReport report)
        {
            if (report == null)
            {
                throw new ArgumentNullException("report");
            }

            base.OnValidate(report);
            // A missing container is only a warning, while a non-null Parent is an error because a
            // root must sit at the top of the tree.
            if (container == null)
            {
                report.ReportWarning(this, "Not assigned to a data container engine!");
            }

            if (this.Parent != null)
            {
                report.ReportError(this, "Parent is not null {0}!", this.Parent);
            }

            // Reports one error for each used-catalog entry that is still an unresolved
            // CatalogInfo.
            foreach (var item in usedCatalogs)
            {
                if ((item is Catalog) == false)
                {
                    report.ReportError(this, "Contains an invalid or unresoled used catalog!");
                }
            }
        }

        public abstract IFolder AddFolder();

        public abstract IFolder AddFolder(string name);

        public override bool AllowAdd(AutomationComposite parent, CanResult result)
        {
            // Always refuses, so a root can never be added under another composite.
            CanResult.SetReason(result, ModelResources.AddingRootFailed);
            return false;
        }

        public void SetDisplayName(CultureInfo culture, string value)
        {
            GlobalString.SetVirtual(this, "DisplayName", culture, value);
        }

        public string GetDisplayName(CultureInfo culture)
        {
            return GlobalString.GetVirtual(this, "DisplayName", culture);
        }

        public void SetDescription(CultureInfo culture, string value)
        {
            GlobalString.SetVirtual(this, "Description", culture, value);
        }

        public string GetDescription(CultureInfo culture)
        {
            return GlobalString.GetVirtual(this, "Description", culture);
        }

        public override string ToString()
        {
            return DisplayName;
        }

        public override string ToString(CultureInfo culture)
        {
            return GetDisplayName(culture);
        }
    }
}
