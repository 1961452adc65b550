/*
 * Implements the catalog root object. It holds a mode, a content type and a list of references to
 * assigned contents, and owns at most one CatalogAssembly child that registers module types.
 * Writing and reading carry the mode, content type and assigned contents. Copying and memento
 * restore also carry the clipboard flag, which the constructors otherwise take from the name.
 * Before storing, a normal catalog walks its modules and folders to create or refresh their module
 * types. A rename is forwarded to the assembly, and removal and closing are reported to
 * CatalogManager.
 */
namespace Syritia.Internal.ObjectStore.Model
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Globalization;

    using Syritia.Internal.ObjectStore.Common;
    using Syritia.Internal.ObjectStore.Data;
    using Syritia.Internal.ObjectStore.Model.Collections;
    using Syritia.ObjectStore;
    using Syritia.ObjectStore.DomainObjects;
    using Syritia.ObjectStore.Model;
    using System.Linq;
    using Syritia.Internal.ObjectStore.DomainObjects;

    public class Catalog : AutomationRoot, ICatalog, IDomainCatalog
    {
        /// <summary>
        /// Only CatalogMode.Normal catalogs have an assembly. The CatalogAssembly property,
        /// GetCatalogAssembly, storing and renaming all check this field, and GetModuleType throws
        /// for other modes.
        /// </summary>
        private CatalogMode mode;
        private string contentType;
        /// <summary>
        /// Null until first needed: the AssignedContents getter creates it lazily. Every other user
        /// either checks for null or passes null on to ObjectReferenceList's helpers.
        /// </summary>
        private ObjectReferenceList assignedContents;
        /// <summary>
        /// True when the catalog was constructed with the name "clpcat". Such a catalog ignores
        /// SetChanged.
        /// </summary>
        private bool isClipboardCatalog;

        [ReadOnly(true)]
        public override string Name
        {
            get
            {
                return base.Name;
            }

            set
            {
                // The name can't be set through this property.
                throw new NotSupportedException();
            }
        }

        [Browsable(false)]
        [Bindable(false)]
        public override Type InterfaceType
        {
            get
            {
                return typeof(IDomainCatalog);
            }
        }

        public CatalogMode Mode
        {
            get
            {
                return this.mode;
            }
        }

        public string ContentType
        {
            get
            {
                return this.contentType;
            }
            set
            {
                // Equal values return without a memento or notification. Inside an active
                // transaction, CreateMemento saves the old state before the field changes, so
                // SetState can later put the old value back. Outside a transaction, the change is
                // handed to SetPropertyValueCommand instead of being assigned here.
                if (value != contentType)
                {
                    if (this.ObjectStore.IsTransactionActive)
                    {
                        CreateMemento();
                        contentType = value;
                        OnPropertyChanged("ContentType");
                    }
                    else
                    {
                        var cmd = new SetPropertyValueCommand(this.ObjectStore, this, "ContentType", value);
                        cmd.Execute();
                    }
                }
            }
        }

        [Localizable(true)]
        [VirtualAttribute]
        public virtual ImageItem Picture
        {
            get
            {
                return GlobalImage.GetVirtual(this, "Picture");
            }
            set
            {
                GlobalImage.SetVirtual(this, "Picture", value);
            }
        }

        [Browsable(false)]
        [Bindable(false)]
        public CatalogAssembly CatalogAssembly
        {
            get
            {
                // Other modes report no assembly even if a CatalogAssembly child exists.
                if (mode == CatalogMode.Normal)
                {
                    return (CatalogAssembly)this.GetChild(typeof(CatalogAssembly));
                }

                return null;
            }
        }

        ICatalogAssembly ICatalog.CatalogAssembly
        {
            get
            {
                return CatalogAssembly;
            }
        }

        [Browsable(false)]
        [Bindable(false)]
        public bool IsLocal
        {
            // True when the solution's archive and this catalog's container archive compare equal
            // with ==.
            get { return this.ObjectStore.Solution.Archive == this.Container.Archive; }
        }

        public override bool IsWorkingItem
        {
            get
            { return this == this.ObjectStore.Solution.WorkingCatalog; }
        }

        public Catalog(
            ObjectStore objectStore,
            int instanceId,
            string name,
            short switches,
            IDac container) : base (objectStore, instanceId, name, switches, container) 
        {
            // The clipboard flag depends only on the name. This constructor leaves mode at its
            // default until OnReading sets it.
            this.isClipboardCatalog = name == "clpcat";
        }

        public Catalog(ObjectStore objectStore, string name, CatalogMode mode, IDac container)
            :
            base(objectStore, name, container)
        {
            this.mode = mode;
            this.isClipboardCatalog = name == "clpcat";
        }

        public Catalog(Catalog original) : base(original)
        {
            if (original == null)
            {
                throw new ArgumentNullException("original");
            }

            mode = original.mode;
            contentType = original.contentType;
            isClipboardCatalog = original.IsClipboardCatalog;
            assignedContents = ObjectReferenceList.Clone(original.assignedContents, this, assignedContents);
        }

        public override void SetChanged()
        {
            // Changes to a clipboard catalog never reach the base change flag through this method.
            if (!this.IsClipboardCatalog)
            {
                base.SetChanged();
            }
        }

        protected override void OnWriting(IFieldWriter writer)
        {
            if (writer == null)
            {
                throw new ArgumentNullException("writer");
            }

            // Base fields go first here and in OnReading. The field names written here are the
            // keys OnReading reads back, so the two lists must match.
            base.OnWriting(writer);
            writer.Write("mode", mode);
            writer.Write("contentType", contentType);
            ObjectReferenceList.Write(writer, "assignedContents", assignedContents);
        }

        protected override void OnReading(IFieldReader reader)
        {
            if (reader == null)
            {
                throw new ArgumentNullException("reader");
            }

            base.OnReading(reader);
            mode = reader.ReadValue<CatalogMode>("mode");
            contentType = reader.ReadValue<string>("contentType");
            assignedContents = ObjectReferenceList.Read(this, reader, "assignedContents");
        }

        public override void Close()
        {
            base.Close();
            // The manager is notified only after the base has closed the catalog.
            CatalogManager.OnCloseCatalog(this);
        }

        public virtual bool HasCatalogAssembly()
        {
            return GetChild(typeof(CatalogAssembly)) != null;
        }

        protected override void OnRemoved(AutomationComposite removeRoot)
        {
            base.OnRemoved(removeRoot);
            // The assigned-contents list reacts to the removed subtree before CatalogManager is
            // told of the removal.
            ObjectReferenceList.OnSourceRemoved(assignedContents, removeRoot);
            CatalogManager.OnCatalogRemoved(this);
        }

        protected override void OnSupplierRemoved(AutomationObject supplier)
        {
            base.OnSupplierRemoved(supplier);

            // Only a supplier actually in the list causes a memento, so an unrelated removal
            // leaves no undo state.
            if (assignedContents != null && assignedContents.Contains(supplier))
            {
                CreateMemento();
                assignedContents.Remove(supplier);
            }
        }

        protected override void OnResolveReferences(
            AutomationObject copyRoot, AutomationObject originalRoot, AutomationObject original)
        {
            base.OnResolveReferences(copyRoot, originalRoot, original);
            // After a copy, the original's assigned references are resolved against the copy and
            // original roots. The original must be a Catalog, or the cast throws.
            assignedContents = ObjectReferenceList.OnResolveReference(
                copyRoot, this, originalRoot, ((Catalog)original).assignedContents);
        }

        protected override void SetState(AutomationObject memento)
        {
            base.SetState(memento);
            SetState(memento as Catalog);
        }

        protected override void OnStoring()
        {
            // Only a normal catalog that is changed, or has no assembly yet, is scanned. The queue
            // gives a breadth-first walk: the catalog's real children first, then each
            // CatalogFolder's children as it is met. Other non-module children are not descended
            // into. A module whose ModuleType is missing or belongs to another member gets a new
            // module root. A module whose type is current, but where the module or its type
            // changed, only has the type's modify time refreshed. Example: a catalog with module A
            // and folder F holding module B visits A, then F, then B.
            if (mode == CatalogMode.Normal)
            {
                if (IsChanged() || !HasCatalogAssembly())
                {
                    Queue<ChildDictionary> childQueue = new Queue<ChildDictionary>();
                    childQueue.Enqueue(this.GetRealChildren());

                    while (childQueue.Count > 0)
                    {
                        foreach (AutomationObject child in childQueue.Dequeue())
                        {
                            AutomationModule module = child as AutomationModule;

                            if (module != null)
                            {
                                ModuleType mt = module.ModuleType;

                                if (mt == null || mt.Member != module)
                                {
                                    module.CreateModuleRoot();
                                }
                                else if (module.IsChanged() || mt.IsChanged())
                                {
                                    mt.SetLastModifyTime();
                                }
                            }
                            else
                            {
                                CatalogFolder catalogFolder = child as CatalogFolder;

                                if (catalogFolder != null)
                                {
                                    childQueue.Enqueue(catalogFolder.GetRealChildren());
                                }
                            }
                        }
                    }
                }
            }
        }

        public ModuleType GetModuleType(string name)
        {
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }
            else if (mode != CatalogMode.Normal)
            {
                throw new InvalidOperationException("Not a normal Catalog.");
            }

            // A normal catalog without an assembly returns null here instead of creating one;
            // GetCatalogAssembly is the path that creates it.
            CatalogAssembly catalogAssembly = CatalogAssembly;

            if (catalogAssembly != null)
            {
                return catalogAssembly.GetModuleType(name);
            }

            return null;
        }

        public override IFolder AddFolder()
        {
            // The new folder is keyed by the type name and given the localized default display
            // name. The named overload sets no display name.
            var folder = AddNew<CatalogFolder>(typeof(CatalogFolder).Name);
            folder.DisplayName = ModelResources.DefaultCatalogFolderName;
            return folder;
        }

        public override IFolder AddFolder(string name)
        {
            return AddNew<CatalogFolder>(name);
        }

        IModuleType ICatalog.GetModuleType(string name)
        {
            return GetModuleType(name);
        }

        protected override void OnNameChanged(string oldName)
        {
            // Loads the catalog completely before looking up the assembly. It then passes the old
            // and new names on, so each module type is told of the rename.
            ObjectManager.LoadCompletely(this);

            if (mode == CatalogMode.Normal)
            {
                CatalogAssembly catalogAssembly = CatalogAssembly;

                if (catalogAssembly != null)
                {
                    catalogAssembly.OnCatalogNameChanged(oldName, Name);
                }
            }
        }

        internal CatalogAssembly GetCatalogAssembly()
        {
            CatalogAssembly catalogAssembly = CatalogAssembly;

            // Creates the assembly child on demand, keyed by its type name, but only for a normal
            // catalog. Other modes get null.
            if (catalogAssembly == null && mode == CatalogMode.Normal)
            {
                catalogAssembly = AddNew<CatalogAssembly>(typeof(CatalogAssembly).Name);
            }
            
            return catalogAssembly;
        }

        private void SetState(Catalog original)
        {
            // Mode and the clipboard flag are copied without notification. Content type and the
            // assigned list raise PropertyChanged only when they differ. The list comparison is by
            // reference, so a different list instance with equal entries is still cloned and
            // reported.
            mode = original.mode;
            isClipboardCatalog = original.IsClipboardCatalog;

            if (contentType != original.contentType)
            {
                contentType = original.contentType;
                OnPropertyChanged("ContentType");
            }

            if (assignedContents != original.assignedContents)
            {
                assignedContents = ObjectReferenceList.Clone(original.assignedContents, this, assignedContents);
                OnPropertyChanged("AssignedContents");
            }
        }

        #region IDomainCatalog members

        [Browsable(false)]
        [Bindable(false)]
        public IList<IDomainObject> AssignedContents
        {
            get
            {
                // Created on first access, so callers always get a list. Each get returns a new
                // AssociationList wrapper over the same underlying list.
                if (assignedContents == null)
                {
                    assignedContents = new ObjectReferenceList(this);
                }

                return new AssociationList<IDomainObject>(assignedContents, "AssignedContents");
            }
        }

        [Browsable(false)]
        [Bindable(false)]
        public IList<IDomainCatalogFolder> SubFolders
        {
            get
            {
                // A new CompositionList is built on each get, filtering this catalog's children
                // with SubFolderFilter.
                return new CompositionList<IDomainCatalogFolder>(
                    this, "SubFolders", new SubFolderFilter(), new SimpleNaming());
            }
        }

        public bool IsClipboardCatalog
        {
            get { return isClipboardCatalog; }
        }

        IDomainModuleType IDomainCatalog.GetModuleType(string moduleTypeName)
        {
            return GetModuleType(moduleTypeName);
        }

        #endregion IDomainCatalog members

        #region ISyritiaCatalog members

        public ImageItem GetPicture(CultureInfo culture, bool thumb)
        {
            // Unlike the Picture property, which uses GlobalImage's virtual accessors, these
            // methods read and write the image for an explicitly given culture.
            return GlobalImage.GetStatic(
                this, 
                "Picture", 
                culture,
                thumb);
        }

        public void SetPicture(CultureInfo culture, ImageItem value)
        {
            GlobalImage.SetStatic(this, "Picture", culture, value);
        }
        #endregion ISyritiaCatalog members
    }
}
