using System;
using System.Globalization;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.DomainObjects.Remoting;
using Syritia.ObjectStore.Model;

namespace Syritia.ObjectStore.DomainObjects.Remoting
{
    /// <summary>Copies an object store to another project.</summary>
    public abstract class RemoteCopier
    {
        /// <summary>The destination object store.</summary>
        private IObjectStore dstObjectStore;

        /// <summary>The source object store.</summary>
        private RObjectStore srcObjectStore;
        
        /// <summary>The destination objects.</summary>
        private Dictionary<IDomainObject, RDomainObject> objectMapping = new Dictionary<IDomainObject, RDomainObject>();

        /// <summary>The destination objects.</summary>
        private Dictionary<long, IDomainObject> reverseObjectMapping = new Dictionary<long, IDomainObject>();
        
        /// <summary>Maps a local catalog's ID to its destination.</summary>
        private Dictionary<long, IDomainCatalog> catalogMapping = new Dictionary<long, IDomainCatalog>();

        /// <summary>Maps a source folder's ID to its destination.</summary>
        private Dictionary<long, IDomainObject> folderMapping = new Dictionary<long, IDomainObject>();

        /// <summary>Maps an image's ID to its destination.</summary>
        private Dictionary<int, int> imageMapping = new Dictionary<int, int>();

        /// <summary>The corresponding destination objects that are to be resolved.</summary>
        private List<IDomainObject> toResolve = new List<IDomainObject>();

        /// <summary>Recreates a domain model using a different implementation.</summary>
        /// <param name="dstObjectStore">The destination object store.</param>
        /// <param name="srcObjectStore">The source object store.</param>
        protected RemoteCopier(IObjectStore dstObjectStore, RObjectStore srcObjectStore)
        {
            this.dstObjectStore = dstObjectStore;
            this.srcObjectStore = srcObjectStore;
        }

        /// <summary>Gets the destination object store.</summary>
        protected IObjectStore DestinationObjectStore { get { return dstObjectStore; } }
        
        /// <summary>Gets the source object store.</summary>
        protected RObjectStore SourceObjectStore { get { return srcObjectStore; } }

        /// <summary>Copies the model to another file.</summary>
        /// <param name="destinationFile">The destination files.</param>
        public void Copy(string destinationFile)
        {
            if (!srcObjectStore.Solution.IsOpen)
            {
                // The copy reads everything from the open source solution, so a closed one is
                // rejected before the destination file is created.
                throw new System.InvalidOperationException("Source solution is closed.");
            }

            ITransactionDomain transactions = dstObjectStore.CurrentTransactionDomain;

            transactions.StartTransaction("New Solution");
            try
            {
                CultureInfo defaultCulture = srcObjectStore.GlobalStringPool.DefaultCulture;
                if (!CultureInfo.CurrentUICulture.Equals(defaultCulture))
                {
                    // Switches the thread's UI culture to the source pool's default culture so
                    // culture-dependent reads and writes during the copy use the same default
                    // culture as the source.
                    Thread.CurrentThread.CurrentUICulture = srcObjectStore.GlobalStringPool.DefaultCulture;
                }

                // Only the four known solution types create a destination file; any other type
                // commits an empty transaction and the later steps run against whatever solution
                // is current.
                if (srcObjectStore.Solution.SolutionType == SolutionType.Solution)
                {
                    dstObjectStore.Solution.New(destinationFile);
                }
                else if (srcObjectStore.Solution.SolutionType == SolutionType.Catalog)
                {
                    dstObjectStore.Solution.NewCatalog(destinationFile);
                }
                else if (srcObjectStore.Solution.SolutionType == SolutionType.Clipboard)
                {
                    dstObjectStore.Solution.NewClipboard(destinationFile);
                }
                else if (srcObjectStore.Solution.SolutionType == SolutionType.Lexicon)
                {
                    dstObjectStore.Solution.NewLexicon(destinationFile);
                }
                transactions.CommitTransaction();
            }
            catch (System.Exception)
            {
                // If creating the destination fails, the transaction is rolled back and the
                // half-created solution is closed before the exception is rethrown.
                transactions.RollbackTransaction();
                dstObjectStore.Solution.Close();
                throw;
            }

            // Languages must exist in the destination before the string pool and images are
            // copied, since localized entries are written per culture.
            UpdateSolution();
            CopyStringPool();

            // Catalogs are copied before the working item so that objects in the working item can
            // find their suppliers among catalog objects already registered.
            CopyCatalogs();

            transactions.StartTransaction("Copy Working Item");
            try
            {
                CopyWorkingItem();
                transactions.CommitTransaction();
            }
            catch (System.Exception)
            {
                transactions.RollbackTransaction();
                dstObjectStore.Solution.Close();
                throw;
            }

            // Only warnings are written here; the solution is still saved and closed even if
            // associations stay unresolved.
            ReportUnresolvedAssociations();

            dstObjectStore.Solution.Save();
            dstObjectStore.Solution.Close();
        }
        
        /// <summary>Gets a destination catalog root.</summary>
        /// <param name="srcRoot">The source catalog root.</param>
        /// <returns>The destination domain root.</returns>
        protected IDomainRoot GetCorrespondingRoot(RDomainRoot srcRoot)
        {
            // A project root maps to either the working project or a named project; every other
            // root is treated as a catalog and looked up by name.
            if (srcRoot is RDomainProject)
            {
                if (srcRoot.IsWorkingItem)
                {
                    return dstObjectStore.Solution.WorkingProject;
                }
                else
                {
                    return dstObjectStore.Solution.Projects[srcRoot.Name];
                }
            }

            if (srcRoot.IsWorkingItem)
            {
                return dstObjectStore.Solution.WorkingCatalog;
            }

            return dstObjectStore.Solution.Catalogs[srcRoot.Name];
        }

        /// <summary>Gets the destination module corresponding to a module in the source module store.</summary>
        /// <param name="module">An RDomainModule in the source object store.</param>
        /// <returns>The corresponding module in the destination object store or <b>empty reference</b>.</returns>
        protected IDomainModule GetDestinationModule(RDomainModule module)
        {
            return (IDomainModule)GetDestinationObject(module);
        }

        /// <summary>Copies a domain object to the destination object store.</summary>
        /// <param name="srcObj">The object to be copied.</param>
        /// <returns>The new corresponding destination object.</returns>
        protected IDomainObject CopyDomainObject(RDomainObject srcObj)
        {
            // Objects that are not overridden are skipped and yield null, so callers must accept a
            // null result.
            if (!srcObj.IsOverridden)
            {
                return null;
            }

            
            {
                RDomainModule srcModule = srcObj as RDomainModule;
                // An exemplar head is created through the subclass hook and registered before its
                // content is copied, so that children copied later can find it.
                if (srcModule != null && srcModule.IsExemplarHead)
                {
                    IDomainObject exemplar = OnCreateExemplar(srcModule);
                    RegisterObject(srcModule, exemplar);

                    CopyDomainObject(srcObj, exemplar);
                    return exemplar;
                }
            }

            // An object with a subject already exists in the destination under a copied module
            // head; its properties are copied onto that existing object, and null is returned
            // because nothing new was created.
            if (srcObj.Subject != null)
            {
                IDomainObject dstSubject = GetCorrespondingObject(srcObj);
                CopyDomainObject(srcObj, dstSubject);
                return null; // Return null because we did not create a new object.
            }

            IDomainObject dstObj = CreateDomainObject(srcObj);
            CopyDomainObject(srcObj, dstObj);
            return dstObj;
        }

        protected IDomainObject CreateDomainObject(RDomainObject srcObj)
        {
            // If the subclass cannot bind the interface type, nothing is created and null is
            // returned, and the object is never registered.
            System.Type dstInterfaceType = OnBindToType(srcObj.InterfaceType);
            if (dstInterfaceType != null)
            {
                IDomainRoot dstRoot = GetCorrespondingRoot(srcObj.Root);
                IDomainObject dstObj = dstObjectStore.DomainObjectManager.CreateDomainObject(dstInterfaceType, dstRoot, srcObj.Name);
                RegisterObject(srcObj, dstObj);
                return dstObj;
            }

            return null;
        }

        protected IDomainModule CreateSpecializedModule(RDomainModule srcModule)
        {
            // The base module must already be copied; CopyModule ensures this by copying the base
            // before calling the specialization hook.
            RDomainModule srcBaseModule = srcModule.ModuleType.BaseType.Member;
            IDomainModule dstBaseModule = GetDestinationModule(srcBaseModule);

            IDomainRoot dstRoot = GetCorrespondingRoot(srcModule.Root);
            // A specialized module starts as a copy of its destination base module inside the
            // destination root, and its own values are applied afterwards.
            IDomainModule dstModule = (IDomainModule)dstObjectStore.DomainObjectManager.Copy(dstBaseModule, dstRoot);

            RegisterObject(srcModule, dstModule);
            
            return dstModule;
        }

        protected void CopyDomainObject(RDomainObject srcObj, IDomainObject dstObj)
        {
            // A null destination comes from a failed creation or lookup, so there is nothing to
            // fill in.
            if (dstObj == null)
            {
                return;
            }

            foreach (string propName in srcObj.GetDataProperties())
            {
                object propValue = srcObj.GetPropertyValue(propName);
                OnSetPropertyValue(dstObj, propName, propValue);
            }
            
            {
                RDomainModule srcModule = srcObj as RDomainModule;
                {
                    IDomainModule dstModule = dstObj as IDomainModule;
                    if (srcModule != null && dstModule != null)
                    {
                        dstModule.Image = srcModule.Image;
                    }
                }
            }

            foreach (string compositionName in srcObj.GetSingleCompositions())
            {
                RDomainObject srcChild = srcObj.GetChild(compositionName);
                if (srcChild != null)
                {
                    OnCopyChild(dstObj, compositionName, srcChild);
                }
            }

            foreach (string compositionName in srcObj.GetMultipleCompositions())
            {
                foreach (RDomainObject srcChild in srcObj.GetChildren(compositionName))
                {
                    OnCopyChild(dstObj, compositionName, srcChild);
                }
            }

            // Extended properties are copied last, after all data properties and children.
            CopyExtendedProperties(srcObj, dstObj);
        }

        /// <summary>Writes an information message formatted using the specified format.</summary>
        /// <param name="format">The format string.</param>
        /// <param name="args">The arguments for the format.</param>
        protected virtual void WriteInfo(string format, params object[] args) { dstObjectStore.MessageHandler.WriteInformation(String.Format(format, args)); }
        protected virtual void WriteWarning(string format, params object[] args) { dstObjectStore.MessageHandler.WriteWarning(String.Format(format, args)); }
        protected virtual void WriteError(string format, params object[] args) { dstObjectStore.MessageHandler.WriteError(String.Format(format, args)); }

        /// <summary>Gets the subfolders of a model object.</summary>
        /// <param name="obj">the model object.</param>
        /// <returns>The folder list.</returns>
        private static IList<RDomainCatalogFolder> GetSubFolders(RDomainObject obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }

            RDomainCatalog catalog = obj as RDomainCatalog;
            if (catalog != null)
            {
                return catalog.SubFolders;
            }

            RDomainCatalogFolder folder = obj as RDomainCatalogFolder;
            if (folder != null)
            {
                return folder.SubFolders;
            }

            // Only catalogs and catalog folders have subfolders; any other object is a caller
            // error.
            throw new ArgumentException("Invalid Type.", "obj");
        }
        
        /// <summary>Copies all global catalogs to the destination object store.</summary>
        private void CopyCatalogs()
        {
            foreach (RDomainCatalog catalog in srcObjectStore.DomainObjectManager.Catalogs)
            {
                CopyCatalog(catalog);
            }
        }

        /// <summary>Copies a catalog and dependents to the destination object store.</summary>
        /// <param name="srcCatalog">The source catalog.</param>
        private void CopyCatalog(RDomainCatalog srcCatalog)
        {
            // Catalogs shared by several others are copied once; the mapping serves as the visited
            // set for this recursion.
            if (GetDestinationCatalog(srcCatalog) != null)
            {
                return;
            }

            // Copy catalogs referenced by this one first.
            foreach (RDomainCatalog usedCatalog in srcCatalog.UsedCatalogs)
            {
                if (GetDestinationCatalog(usedCatalog) == null)
                {
                    // Used catalogs are copied first so that associations into them can be
                    // resolved when this catalog's contents are copied.
                    CopyCatalog(usedCatalog);
                }
            }

            ISolution dstSolution = dstObjectStore.Solution;

            if (srcCatalog.IsLocal)
            {
                IDomainCatalog dstCatalog = OnCreateLocalCatalog(dstSolution, srcCatalog.Name, srcCatalog.Mode);
                // If the subclass declines to create the local catalog, it is not registered, so
                // it will be attempted again if another catalog uses it.
                if (dstCatalog != null)
                {
                    RegisterCatalog(srcCatalog, dstCatalog);
                    
                    // Images and repository entries are copied outside the catalog transaction.
                    CopyImagePool(srcCatalog, dstCatalog);
                    CopyRepository(srcCatalog, dstCatalog);

                    dstObjectStore.CurrentTransactionDomain.StartTransaction("CopyCatalog");
                    try
                    {
                        // The whole folder tree is created and registered before any content is
                        // copied, so content can be placed in any folder by ID.
                        CopyCatalogStructure(dstCatalog, srcCatalog);

                        foreach (RDomainObject folderContent in srcCatalog.Contents)
                        {
                            CopyFolderContent(dstCatalog, folderContent);
                        }

                        foreach (RDomainCatalogFolder subFolder in srcCatalog.SubFolders)
                        {
                            CopySubFolder(subFolder);
                        }

                        CopyExtendedProperties(srcCatalog, dstCatalog);
                        // Resolving again before commit lets the catalog's own associations be set
                        // within the same transaction.
                        ResolveAssociations();

                        dstObjectStore.CurrentTransactionDomain.CommitTransaction();
                    }
                    catch (Exception)
                    {
                        dstObjectStore.CurrentTransactionDomain.RollbackTransaction();
                        throw;
                    }
                }
            }
            else
            {
                IDomainCatalog dstCatalog = OnAddGlobalCatalog(dstSolution, srcCatalog.ConnectionString, srcCatalog.Name);
                // A global catalog is only attached through its connection string; its contents
                // are not copied.
                RegisterCatalog(srcCatalog, dstCatalog);
            }
        }

        /// <summary>Copies the structure fo a catalog folder.</summary>
        /// <param name="dstFolder">The destination folder.</param>
        /// <param name="srcFolder">The source folder.</param>
        private void CopyCatalogStructure(IDomainObject dstFolder, RDomainObject srcFolder)
        {
            IList<IDomainCatalogFolder> dstFolders = GetSubFolders(dstFolder);
            IList<RDomainCatalogFolder> srcFolders = GetSubFolders(srcFolder);

            foreach (RDomainCatalogFolder srcSubFolder in srcFolders)
            {
                IDomainObject dstSubFolder = OnGetDestinationFolder(srcSubFolder);
                dstFolders.Add((IDomainCatalogFolder)dstSubFolder);
                // RegisterFolder throws on a null folder, so OnGetDestinationFolder must always
                // return a folder.
                RegisterFolder(srcSubFolder, dstSubFolder);
                CopyCatalogStructure(dstSubFolder, srcSubFolder);
            }
        }

        /// <summary>Copies the content of a subfolder.</summary>
        /// <param name="srcFolder">The source folder.</param>
        private void CopySubFolder(RDomainCatalogFolder srcFolder)
        {
            IDomainObject dstFolder = GetDestinationFolder(srcFolder);
            foreach (RDomainObject folderContent in srcFolder.Contents)
            {
                CopyFolderContent(dstFolder, folderContent);
            }

            foreach (RDomainCatalogFolder srcSubFolder in srcFolder.SubFolders)
            {
                CopySubFolder(srcSubFolder);
            }

            CopyExtendedProperties(srcFolder, dstFolder);
        }

        /// <summary>Copies the working item project or catalog.</summary>
        private void CopyWorkingItem()
        {
            // A destination solution has either a working catalog or a working project, and that
            // decides which source working item is copied.
            if (dstObjectStore.Solution.WorkingCatalog != null)
            {
                RDomainCatalog srcWorkingCatalog = srcObjectStore.DomainObjectManager.WorkingCatalog;
                IDomainCatalog dstWorkingCatalog = dstObjectStore.DomainObjectManager.WorkingCatalog;
                if (srcWorkingCatalog != null && dstWorkingCatalog != null)
                {
                    CopyImagePool(srcWorkingCatalog, dstWorkingCatalog);
                    CopyRepository(srcWorkingCatalog, dstWorkingCatalog);
                    CopyCatalogStructure(dstWorkingCatalog, srcWorkingCatalog);

                    foreach (RDomainObject folderContent in srcWorkingCatalog.Contents)
                    {
                        CopyFolderContent(dstWorkingCatalog, folderContent);
                    }

                    foreach (RDomainCatalogFolder subFolder in srcWorkingCatalog.SubFolders)
                    {
                        CopySubFolder(subFolder);
                    }

                    CopyExtendedProperties(srcWorkingCatalog, dstWorkingCatalog);
                }
            }
            else if (dstObjectStore.Solution.WorkingProject != null)
            {
                RDomainProject srcWorkingProject = srcObjectStore.DomainObjectManager.WorkingProject;
                IDomainProject dstWorkingProject = dstObjectStore.DomainObjectManager.WorkingProject;
                if (srcWorkingProject != null && dstWorkingProject != null)
                {
                    CopyImagePool(srcWorkingProject, dstWorkingProject);
                    CopyRepository(srcWorkingProject, dstWorkingProject);

                    // A project has no folder tree, so its contents go directly into the root's
                    // content list and associations are resolved after each item.
                    IList<IDomainObject> dstContents = dstWorkingProject.Contents;
                    foreach (RDomainObject srcFolderContent in srcWorkingProject.Contents)
                    {
                        OnCopyContent(dstContents, srcFolderContent);
                        ResolveAssociations();
                    }

                    CopyExtendedProperties(srcWorkingProject, dstWorkingProject);
                }
            }
        }

        /// <summary>Copies the content of a the folder.</summary>
        /// <param name="dstFolder">The catalog folder or catalog root.</param>
        /// <param name="srcContent">The content to be copied.</param>
        private void CopyFolderContent(IDomainObject dstFolder, RDomainObject srcContent)
        {
            IList<IDomainObject> dstContents = GetContents(dstFolder);

            RDomainModule module = srcContent as RDomainModule;
            // Non-exemplar module heads go through CopyModule so their base modules are copied
            // first; everything else is handed to the content hook.
            if (module != null && module.IsModuleHead && !module.IsExemplarHead)
            {
                CopyModule(module);
            }
            else
            {
                OnCopyContent(dstContents, srcContent);
                ResolveAssociations();
            }
        }

        /// <summary>Copies extended properties of an object.</summary>
        /// <param name="srcObj">The source object.</param>
        /// <param name="dstObj">The destination object.</param>
        private void CopyExtendedProperties(RDomainObject srcObj, IDomainObject dstObj)
        {
            // Extended properties can only be created on composites, so other destinations
            // silently get none.
            if (dstObj is IComposite)
            {
                foreach (RProperty prop in srcObj.ExtendedProperties)
                {
                    OnCopyExtendedProperty(prop, dstObj, CreateExtendedProperty);
                }
            }
        }

        /// <summary>Creates an extended property.</summary>
        /// <param name="obj">The parent object.</param>
        /// <param name="name">The name of the extended property.</param>
        /// <param name="value">The value of the extended property.</param>
        /// <returns>The new extended property.</returns>
        private static IProperty CreateExtendedProperty(IDomainObject obj, string name, object value)
        {
            IComposite p = (IComposite)obj;
            return p.CreateProperty<object>(name, value);
        }

        /// <summary>Gets a destination object corresponding to a subject in the source object store.</summary>
        /// <param name="srcObj">An RDomainObject in the source object store.</param>
        /// <returns>The corresponding object in the destination object store or empty reference.</returns>
        private IDomainObject GetCorrespondingObject(RDomainObject srcObj)
        {
            IDomainObject dstObj = null;
            RDomainModule srcModuleHead = srcObj.ModuleHead;
            if (srcModuleHead != null)
            {
                // A subject is found by its path relative to its module head, so the head must
                // already be copied and registered for the lookup to work.
                string dependencyPath = srcObj.PathRelativeFromModuleHead;
                if (dependencyPath != null)
                {
                    IDomainModule dstModuleHead = (IDomainModule)GetDestinationObject(srcModuleHead);
                    if (dstModuleHead != null)
                    {
                        dstObj = dstObjectStore.DomainObjectManager.GetDomainObject(dstModuleHead, dependencyPath);
                    }
                }
            }

            if (dstObj != null)
            {
                RegisterObject(srcObj, dstObj);
            }

            return dstObj;
        }
        
        /// <summary>Copies a module to the destination object store.</summary>
        /// <param name="srcModule">The module to be copied.</param>
        private void CopyModule(RDomainModule srcModule)
        {
            IDomainModule dstModule = GetDestinationModule(srcModule);
            if (dstModule == null)
            {
                IDomainObject dstFolder = GetDestinationFolder(srcModule.Parent);
                RDomainCatalog srcParentCatalog = srcModule.Parent as RDomainCatalog;
                if (dstFolder == null && srcParentCatalog != null)
                {
                    dstFolder = GetCorrespondingRoot(srcParentCatalog);
                }

                IList<IDomainObject> dstContents = GetContents(dstFolder);

                var srcModuleType = srcModule.ModuleType.BaseType;
                var srcBaseModule = srcModuleType != null ? srcModuleType.Member : null;
                if (srcBaseModule != null)
                {
                    // Base modules are copied recursively before the derived module. For example,
                    // with C based on B and B on A, the order is A, B, then C, and any module
                    // already mapped is skipped.
                    CopyModule(srcBaseModule);
                    OnCopySpecializedModule(dstContents, srcModule);
                }
                else
                {
                    OnCopyModule(dstContents, srcModule);
                }

                ResolveAssociations();
            }
        }

        /// <summary> Establishes associations between destination objects. </summary>
        private void ResolveAssociations()
        {
            RDomainObject srcObj;

            // Resolve remaining associations.
            foreach (IDomainObject dstObj in toResolve.ToArray())
            {
                bool updateMappedObject = true;

                if (objectMapping.TryGetValue(dstObj, out srcObj))
                {
                    foreach (string association in srcObj.GetSingeAssociations())
                    {
                        RDomainObject supplier = srcObj.GetSupplier(association);
                        if (supplier != null)
                        {
                            IDomainObject supp = GetDestinationSupplier(supplier);
                            // A false return leaves the object in the list so it can be tried
                            // again once more suppliers have been copied; a null supplier is still
                            // passed to the hook.
                            if (!OnSetSupplier(dstObj, association, supp))
                            {
                                updateMappedObject = false;
                            }
                        }
                    }

                    foreach (string association in srcObj.GetMultipleAssociations())
                    {
                        foreach (RDomainObject supplier in srcObj.GetSuppliers(association))
                        {
                            IDomainObject supp = GetDestinationSupplier(supplier);
                            if (!OnAddSupplier(dstObj, association, supp))
                            {
                                updateMappedObject = false;
                            }
                        }
                    }
                }

                // Objects with no source mapping are also removed because nothing can be resolved
                // for them.
                if (updateMappedObject)
                {
                    toResolve.Remove(dstObj);
                }
            }
        }

        /// <summary>Gets the destination object corresponding to an object in the source object store.</summary>
        /// <param name="obj">An RDomainObject in the source object store.</param>
        /// <returns>The corresponding object in the destination object store or <b>empty reference</b>.</returns>
        private IDomainObject GetDestinationSupplier(RDomainObject obj)
        {
            IDomainObject dstSupplier;
            reverseObjectMapping.TryGetValue(obj.Id, out dstSupplier);
            return dstSupplier;
        }

        /// <summary>Registers an object mapping.</summary>
        /// <param name="srcObj">The source object.</param>
        /// <param name="dstObj">The destination object.</param>
        private void RegisterObject(RDomainObject srcObj, IDomainObject dstObj)
        {
            // Registering the same source ID or destination object twice throws, because both
            // dictionaries use Add.
            objectMapping.Add(dstObj, srcObj);
            reverseObjectMapping.Add(srcObj.Id, dstObj);
            toResolve.Add(dstObj);
        }

        /// <summary>Gets the destination object corresponding to an object in the source object store.</summary>
        /// <param name="obj">An RDomainObject in the source object store.</param>
        /// <returns>The corresponding object in the destination object store or <b>empty reference</b>.</returns>
        private IDomainObject GetDestinationObject(RDomainObject obj)
        {
            IDomainObject dstObj;
            reverseObjectMapping.TryGetValue(obj.Id, out dstObj);
            return dstObj;
        }

        /// <summary>Registers a source and destination catalog.</summary>
        /// <param name="srcCatalog">The source catalog.</param>
        /// <param name="dstCatalog">The destination catalog.</param>
        private void RegisterCatalog(RDomainCatalog srcCatalog, IDomainCatalog dstCatalog)
        {
            catalogMapping.Add(srcCatalog.Id, dstCatalog);
        }

        private IDomainCatalog GetDestinationCatalog(RDomainCatalog catalog)
        {
            IDomainCatalog dstCatalog;
            catalogMapping.TryGetValue(catalog.Id, out dstCatalog);
            return dstCatalog;
        }

        private IDomainObject GetDestinationFolder(RDomainObject folder)
        {
            IDomainObject dstFolder;
            folderMapping.TryGetValue(folder.Id, out dstFolder);
            return dstFolder;
        }

        private void RegisterFolder(RDomainCatalogFolder srcFolder, IDomainObject dstFolder)
        {
            if (srcFolder == null)
            {
                throw new ArgumentNullException("srcFolder");
            }

            if (dstFolder == null)
            {
                throw new ArgumentNullException("dstFolder");
            }

            folderMapping.Add(srcFolder.Id, dstFolder);
        }

        /// <summary>Copies values in the global string pool of the source object store to that of the destination.</summary>
        private void CopyStringPool()
        {
            var srcGlobalPool = srcObjectStore.GlobalStringPool;
            var dstGlobalPool = dstObjectStore.GlobalStringPool;

            KeyValuePair<CultureInfo, string>[][] items = srcGlobalPool.Items;

            foreach (KeyValuePair<CultureInfo, string>[] item in items)
            {
                OnCopyGlobalStringPoolEntry(dstGlobalPool, item);
            }
        }

        // <summary>Copies metadata and supported languages from the source object store to that of the destination.</summary>
        private void UpdateSolution()
        {
            ISolution dstSolution = dstObjectStore.Solution;
            RSolution srcSolution = srcObjectStore.Solution;

            foreach (CultureInfo srcCulture in srcSolution.Languages)
            {
                if (!dstSolution.Languages.Contains(srcCulture))
                {
                    dstSolution.AddLanguage(srcCulture);
                }
            }

            // Copy localized metadata
            var srcMetaData = srcSolution.GetMetadata();
            {
                var dstMetadataService = dstSolution as ISolutionInfoService;
                if (dstMetadataService != null)
                {
                    ISolutionInfo dstMetadata = dstMetadataService.GetMetadata();
                    OnCopyingMetadata(srcMetaData, dstMetadata);
                    dstMetadata.Save();
                }
            }
        }

        /// <summary>Gets the contents list of an object.</summary>
        /// <param name="obj">the model object.</param>
        /// <returns>The content list.</returns>
        private static IList<IDomainObject> GetContents(IDomainObject obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }

            IDomainCatalog catalog = obj as IDomainCatalog;
            if (catalog != null)
            {
                return catalog.Contents;
            }

            IDomainCatalogFolder folder = obj as IDomainCatalogFolder;
            if (folder != null)
            {
                return folder.Contents;
            }

            throw new ArgumentException("Invalid Type.", "obj");
        }

        /// <summary>Gets the subfolders of a model object.</summary>
        /// <param name="obj">the model object.</param>
        /// <returns>The folder list.</returns>
        private static IList<IDomainCatalogFolder> GetSubFolders(IDomainObject obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }

            IDomainCatalog catalog = obj as IDomainCatalog;
            if (catalog != null)
            {
                return catalog.SubFolders;
            }

            IDomainCatalogFolder folder = obj as IDomainCatalogFolder;
            if (folder != null)
            {
                return folder.SubFolders;
            }

            throw new ArgumentException("Invalid Type.", "obj");
        }

        /// <summary>Reports unresolved associations.</summary>
        private void ReportUnresolvedAssociations()
        {
            if (toResolve.Count > 0)
            {
                RDomainObject srcObj;
                IDomainObject dstObj;

                foreach (IDomainObject obj in toResolve.ToArray())
                {
                    if (objectMapping.TryGetValue(obj, out srcObj))
                    {
                        // Only suppliers that have no destination object at all are reported;
                        // hooks that returned false for a supplier that does exist produce no
                        // warning here.
                        foreach (string association in srcObj.GetSingeAssociations())
                        {
                            RDomainObject supplier = srcObj.GetSupplier(association);
                            if (supplier != null)
                            {
                                dstObj = GetDestinationSupplier(supplier);
                                if (dstObj== null)
                                {
                                    WriteWarning("Unresolved Association {0}: {1}", association, supplier.Path);
                                }
                            }
                        }

                        foreach (string association in srcObj.GetMultipleAssociations())
                        {
                            foreach (RDomainObject supplier in srcObj.GetSuppliers(association))
                            {
                                dstObj = GetDestinationSupplier(supplier);
                                if (dstObj == null)
                                {
                                    WriteWarning("Unresolved Association: '{0}.{1}' -> '{2}'", srcObj.Path, association, supplier.Path);
                                }
                            }
                        }
                    }
                }
            }
        }
        
        /// <summary>Copies the global and localized values of the repository entries on a catalog.</summary>
        /// <param name="srcRoot">The source catalog root.</param>
        /// <param name="dstRoot">The destination catalog root.</param>
        private void CopyRepository(RDomainRoot srcRoot, IDomainRoot dstRoot)
        {
            IRepository srcRepository = srcRoot;
            IRepository dstRepository = dstRoot as IRepository;
            if (srcRepository != null && dstRepository != null)
            {
                foreach (int key in srcRepository.Keys)
                {
                    OnCopyRepositoryEntry(srcRepository, key, dstRepository);
                }
            }
        }

        /// <summary>Copies the global and localized images of the pool on a catalog.</summary>
        /// <param name="srcRoot">The source catalog root.</param>
        /// <param name="dstRoot">The destination catalog root.</param>
        private void CopyImagePool(RDomainRoot srcRoot, IDomainRoot dstRoot)
        {
            // The image mapping is cleared for each root, so it only holds key pairs for the pool
            // that was copied most recently.
            imageMapping.Clear();

            IGlobalImagePool srcImagePool = srcRoot;
            IGlobalImagePool dstImagePool = dstRoot as IGlobalImagePool;
            if (srcImagePool != null && dstImagePool != null)
            {
                IList<CultureInfo> srcLanguages = srcObjectStore.Solution.Languages;

                CultureInfo dstDefaultCulture = dstImagePool.DefaultCulture;
                foreach (int srcKey in srcImagePool.Keys)
                {
                    string srcName = srcImagePool.GetName(srcKey);

                    int dstKey = OnCopyDefaultImage(srcImagePool, srcKey, srcName, dstImagePool);
                    // Maps a source image key to the key the destination pool assigned, since keys
                    // are not preserved; a duplicate source key would throw.
                    imageMapping.Add(srcKey, dstKey);

                    foreach (CultureInfo culture in srcLanguages)
                    {
                        // The destination default culture was written by the default image copy,
                        // so only the other languages are copied as localized images.
                        if (!culture.Equals(dstDefaultCulture))
                        {
                            srcName = srcImagePool.GetName(srcKey, culture);
                            OnCopyLocalizedImage(srcImagePool, srcKey, srcName, culture, dstImagePool, dstKey);
                        }
                    }
                }
            }
        }
        
        /// <summary>Called to copy a single global pool entry.</summary>
        /// <param name="dstStringPool">The destination string pool.</param>
        /// <param name="entry">The source pool entry.</param>
        protected abstract void OnCopyGlobalStringPoolEntry(IGlobalStringPool dstStringPool, KeyValuePair<CultureInfo, string>[] entry);

        /// <summary>Called to copy metadata.</summary>
        /// <param name="srcMetadata"> The source metadata.</param>
        /// <param name="dstMetadata"> The destination metadata.</param>
        protected abstract void OnCopyingMetadata(ISolutionInfo srcMetadata, ISolutionInfo dstMetadata);
              
        /// <summary>Called to add a global catalog to the destination solution.</summary>
        /// <param name="solution">The destination solution.</param>
        /// <param name="connectionString">The catalog connection string.</param>
        /// <param name="catalogName">The catalog name.</param>
        /// <returns>The new catalog on the solution.</returns>
        protected abstract IDomainCatalog OnAddGlobalCatalog(ISolution solution, string connectionString, string catalogName);

        /// <summary>Called to add a local catalog to the destination solution.</summary>
        /// <param name="solution">The destination solution.</param>
        /// <param name="catalogName">The catalog name.</param>
        /// <param name="mode">The CatalogMode.</param>
        /// <returns>The new catalog on the solution.</returns>
        protected abstract IDomainCatalog OnCreateLocalCatalog(ISolution solution, string catalogName, CatalogMode mode);
 
        /// <summary>Called to set a property on the destination object.</summary>
        /// <param name="obj">The destination object.</param>
        /// <param name="propertyName">The property to be set.</param>
        /// <param name="value">The value to be set.</param>
        protected abstract void OnSetPropertyValue(IDomainObject obj, string propertyName, object value);
        
        /// <summary>Called to create or find the destination content for a source content.</summary>
        /// <param name="dstContents">The destination content list.</param>
        /// <param name="srcContent">The source folder content.</param>
        protected abstract void OnCopyContent(IList<IDomainObject> dstContents, RDomainObject srcContent);

        protected abstract void OnUpdateModuleType(IDomainModuleType dstModuleType, RDomainModuleType srcModuleType);
        protected abstract void OnCopyModule(IList<IDomainObject> dstContents, RDomainModule srcModule);
        protected abstract void OnCopySpecializedModule(IList<IDomainObject> dstContents, RDomainModule srcModule);
        protected abstract IDomainModule OnCreateExemplar(RDomainModule srcExemplar);

        /// <summary>Called when a child in the source is copied to the destination.</summary>
        /// <param name="dstObj">The parent in the destination object store.</param>
        /// <param name="compositionName">The name of the composition.</param>
        /// <param name="srcChild">The child obejct in the source object store.</param>
        protected abstract void OnCopyChild(IDomainObject dstObj, string compositionName, RDomainObject srcChild);

        /// <summary>Called to bind a qualified interface type name to a concrete .NET type.</summary>
        /// <param name="qualifiedName">The interface type name.</param>
        /// <returns>The implementing CLR type.</returns>
        protected abstract System.Type OnBindToType(string qualifiedName);
        protected abstract bool OnAddSupplier(IDomainObject consumer, string associationName, IDomainObject supplier);
        protected abstract bool OnSetSupplier(IDomainObject consumer, string associationName, IDomainObject supplier);
        protected abstract IDomainObject OnGetDestinationFolder(RDomainCatalogFolder srcFolder);

        protected abstract void OnCopyRepositoryEntry(IRepository srcRepository, int srcKey, IRepository dstRepository);

        protected abstract int OnCopyDefaultImage(IGlobalImagePool srcPool, int srcKey, string name, IGlobalImagePool dstPool);
        protected abstract void OnCopyLocalizedImage(IGlobalImagePool srcPool, int srcKey, string name, CultureInfo culture, IGlobalImagePool dstPool, int dstKey);

        protected abstract void OnCopyExtendedProperty(RProperty srcProp, IDomainObject dstObj, CreateExtendedPropertyDelegate createExtendedProperty);

        public delegate IProperty CreateExtendedPropertyDelegate(IDomainObject obj, string propertyName, object value);
    }
}
