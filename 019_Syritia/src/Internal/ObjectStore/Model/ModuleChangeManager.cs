/*
 * Tracks which modules have exemplars registered and uses that mapping to push committed module
 * changes out to the exemplars, record a per-module change history, and apply saved catalog
 * updates. moduleExemplarMapping is the central state: Register, OnLoaded and LoadExemplars fill
 * it, and Unregister, OnClosingRoot, OnDisposing and Close shrink it. OnCommittingTransaction and
 * LoadExemplars both walk it breadth-first, so a change or load spreads from a module to its
 * exemplars and on to their exemplars. RegisterUpdate has to run before the first exemplar of a
 * catalog's module is registered. That first registration installs the catalog's module updates
 * once into moduleUpdateMapping and then applies them to the exemplar, directly or through
 * UpdateCommand.
 */
namespace Syritia.Internal.ObjectStore.Model
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;

    using Syritia.Internal.ObjectStore.Common;
    using Syritia.ObjectStore;

    using Debug = System.Diagnostics.Debug;

    /// <summary>
    /// Manages module membership.
    /// </summary>
    public sealed class ModuleChangeManager : IListSource
    {
        /// <summary>
        /// Stores the object store.
        /// </summary>
        private ObjectStore objectStore;

        /// <summary>
        /// Stores the mapping module -> exemplars.
        /// </summary>
        private Dictionary<AutomationModule, List<AutomationModule>> moduleExemplarMapping =
            new Dictionary<AutomationModule, List<AutomationModule>>();

        /// <summary>
        /// Stores the mapping module -> changes.
        /// </summary>
        private Hashtable moduleHistoryMapping = new Hashtable();

        /// <summary>
        /// Stores the mapping module -> updates.
        /// </summary>
        private Hashtable moduleUpdateMapping = new Hashtable();

        /// <summary>
        /// Stores the mapping catalog -> modules.
        /// </summary>
        private Hashtable updateMapping = new Hashtable();

        /// <summary>
        /// Stores the loaded modules.
        /// </summary>
        private Dictionary<AutomationModule, object> loadedModules =
            new Dictionary<AutomationModule, object>();

        /// <summary>
        /// Stores a flag if an updates has been installed.
        /// </summary>
        private Hashtable installedUpdates = new Hashtable();

        /// <summary>
        /// Stores one version per catalog.
        /// </summary>
        /// <remarks>
        /// RegisteredUpdate may only contain one version per catalog.
        /// When updates of multiple catalogs are present, it is checked
        /// if the version is the same for all of them.
        /// </remarks>
        private Hashtable updateVersions = new Hashtable();

        /// <summary>
        /// Create a new instance of <see cref="ModuleChangeManager"/>.
        /// </summary>
        /// <param name="theProjectDomain"></param>
        internal ModuleChangeManager(ObjectStore theProjectDomain)
        {
            // The stored object store supplies the ObjectManager, the Solution's projects,
            // catalogs and roots, and the transaction domain that Register checks before choosing
            // how to run an update.
            this.objectStore = theProjectDomain;
        }
        #region Properties

        /// <summary>
        /// Gets the object store.
        /// </summary>
        /// <value>The object store.</value>
        public ObjectStore ObjectStore
        {
            get
            {
                return this.objectStore;
            }
        }

        /// <summary>
        /// Gets the number of registered modules.
        /// </summary>
        /// <value>The number of registered modules.</value>
        public int CountRegisteredModules
        {
            get
            {
                // Counts the mapping's keys, that is, modules with an exemplar list; Unregister
                // and OnClosingRoot drop a key once its list is empty.
                return this.moduleExemplarMapping.Count;
            }
        }

        /// <summary>
        /// Gets the number of registered exemplars.
        /// </summary>
        /// <value>The number of registered exemplars.</value>
        public int CountRegisteredExemplars
        {
            get
            {
                int count = 0;
                // Only valid exemplars are counted, so this can be lower than the sum of the list
                // lengths when invalid or transient entries remain registered.
                foreach (List<AutomationModule> exemplars in this.moduleExemplarMapping.Values)
                {
                    foreach (AutomationModule exemplar in exemplars)
                    {
                        if (exemplar.IsValid)
                        {
                            count++;
                        }
                    }
                }
                return count;
            }
        }

        /// <summary>
        /// Gets the number of changed modules.
        /// </summary>
        /// <value>The number of changed modules.</value>
        public int CountChangedModules
        {
            get
            {
                // Counts modules that have a history entry, whether it came from LoadHistory or
                // OnCommittingTransaction, including new modules whose history holds no objects.
                return this.moduleHistoryMapping.Count;
            }
        }

        /// <summary>
        /// Gets the number of change history entries.
        /// </summary>
        /// <value>The number of change history entries.</value>
        public int CountChangeHistoryEntries
        {
            get
            {
                int count = 0;
                // Sums the changed-object entries of every history; a module recorded as new adds
                // zero, because OnCommittingTransaction records no objects for it.
                foreach (ModuleHistory changes in this.moduleHistoryMapping.Values)
                {
                    count += changes.Count;
                }
                return count;
            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Register an update for a catalog and a module observer.
        /// </summary>
        /// <param name="observer">Module that has changed.</param>
        /// <param name="subject">Catalog that contains updates.</param>
        public void RegisterUpdate(AutomationRoot observer, Catalog subject, Version version)
        {
            // Observers are kept per catalog in a list created on first use, and they are not
            // de-duplicated, so registering the same root twice stores it twice.
            ArrayList observers = (ArrayList)updateMapping[subject];
            if (observers == null)
            {
                observers = new ArrayList();
                updateMapping[subject] = observers;
            }
            observers.Add(observer);

            // The first version given for a catalog is kept and a repeat of the same version is
            // accepted. The observer is appended before this check, so it stays in the list even
            // when a different version makes the call throw.
            if (!updateVersions.Contains(subject))
            {
                updateVersions.Add(subject, version);
            }
            else if (version != (Version)updateVersions[subject])
            {
                throw new ApplicationException("Unable to register different updates.");
            }
        }

        /// <summary>
        /// Load the saved update history.
        /// </summary>
        /// <param name="catalog">The corresponding catalog.</param>
        /// <param name="moduleUpdates">The module updates.</param>
        public void LoadHistory(Catalog catalog, ModuleUpdateDictionary moduleUpdates)
        {
            // Each saved module path is resolved through the object manager; modules that no
            // longer resolve are skipped without any error.
            ObjectManager manager = ObjectStore.ObjectManager;

            foreach (ModuleUpdate update in moduleUpdates.Values)
            {
                AutomationModule module = (AutomationModule)manager.GetObject(
                    ObjectPath.ToPath(update.Path));

                if (module == null)
                {
                    continue;
                }

                // The saved IsNew flag is passed on, so a module recorded as new stays marked new
                // and OnCommittingTransaction records no per-object changes for it.
                var history = new ModuleHistory(module, update.IsNew);

                foreach (ChangedObject changedObject in update.ChangedObjects.Values)
                {
                    // Changed-object paths are relative to the module; objects that cannot be
                    // selected any more are dropped from the rebuilt history.
                    var obj = module.Select(ObjectPath.ToPath(changedObject.Path));
                    if (obj != null)
                    {
                        history.Add(obj, changedObject);
                    }
                }

                // Hashtable.Add throws on a duplicate key, so the call fails if the module already
                // has a history, for example from an earlier LoadHistory or a committed change.
                this.moduleHistoryMapping.Add(module, history);
            }
        }

        /// <summary>
        /// Register an exemplar with its subject.
        /// </summary>
        /// <param name="exemplar"></param>
        public void Register(AutomationModule exemplar)
        {
            // Unlike OnLoaded, which ignores unsuitable elements, this public entry point rejects
            // null and anything that is not a subject-bearing exemplar or module head.
            if (exemplar == null)
            {
                throw new ArgumentNullException("exemplar");
            }

            if (exemplar.Subject == null || !exemplar.IsExemplarHead && !exemplar.IsModuleHead)
            {
                throw new ArgumentException("Not an exemplar.", "exemplar");
            }

            // The private overload does the bookkeeping and may install and apply a pending
            // catalog update when this is the module's first exemplar.
            this.Register(exemplar.Subject, exemplar);
            Syritia.ObjectStore.Tracing.TraceInformation("Register exemplar {0}", exemplar);

            // Only an exemplar head whose root is also its top object triggers OnExemplarAdded;
            // module heads are registered without that notification.
            if (exemplar.IsExemplarHead && exemplar.Root == exemplar.GetTop())
            {
                exemplar.Root.OnExemplarAdded(exemplar);
            }
        }

        /// <summary>
        /// Unregister an exemplar from its subject.
        /// </summary>
        /// <param name="exemplar"></param>
        public void Unregister(AutomationModule exemplar)
        {
            if (exemplar == null)
            {
                throw new ArgumentNullException("exemplar");
            }

            // A null subject, or an exemplar that is not in its subject's list, makes the call a
            // silent no-op.
            AutomationModule module = exemplar.Subject;
            if (module != null)
            {
                List<AutomationModule> exemplars;
                this.moduleExemplarMapping.TryGetValue(module, out exemplars);
                if (exemplars != null && exemplars.Contains(exemplar))
                {
                    exemplars.Remove(exemplar);

                    Syritia.ObjectStore.Tracing.TraceInformation("Unegister exemplar {0}", exemplar.Name);

                    // The root is only notified when the exemplar was actually removed from the
                    // list.
                    exemplar.Root.OnExemplarRemoved(exemplar);

                    // Unregister module, if no more exemplars. 
                    if (exemplars.Count == 0)
                    {
                        // Dropping the empty entry makes IsModule return false for the module and
                        // keeps CountRegisteredModules equal to the number of modules that still
                        // have exemplars.
                        this.moduleExemplarMapping.Remove(module);

                        Syritia.ObjectStore.Tracing.TraceInformation("Module {0} unused.", module);
                    }
                }
            }
        }

        /// <summary>
        /// Close the project context.
        /// </summary>
        public void Close()
        {
            // Clears five of the maps; installedUpdates and updateVersions keep their entries, so
            // a catalog whose update was installed earlier is not installed again by Register.
            this.moduleExemplarMapping.Clear();
            this.moduleHistoryMapping.Clear();
            this.moduleUpdateMapping.Clear();
            this.updateMapping.Clear();
            this.loadedModules.Clear();
        }

        /// <summary>
        /// Check if an object is a module.
        /// </summary>
        /// <param name="obj">The possible module.</param>
        public bool IsModule(AutomationModule obj)
        {
            // A module counts only while it has an entry in the exemplar mapping, which means at
            // least one exemplar has been registered for it and not all have been removed again.
            return obj != null && moduleExemplarMapping.ContainsKey(obj);
        }

        /// <summary>
        /// Check if an object is an exemplar.
        /// </summary>
        /// <param name="obj">The possible exemplar.</param>
        public bool IsExemplar(AutomationModule obj)
        {
            // This is a linear scan over every exemplar list, so its cost grows with the total
            // number of registered exemplars.
            foreach (List<AutomationModule> exemplars in this.moduleExemplarMapping.Values)
            {
                if (exemplars.Contains(obj))
                {
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// Gets all exemplars of a module.
        /// </summary>
        /// <param name="module">The module.</param>
        /// <returns>A list of exemplars.</returns>
        public IList<AutomationModule> GetExemplars(AutomationModule module)
        {
            // A module that is not registered gives an empty list; Dictionary.ContainsKey throws
            // ArgumentNullException for a null module.
            var list = new List<AutomationModule>();
            if (moduleExemplarMapping.ContainsKey(module))
            {
                foreach (AutomationModule exemplar in moduleExemplarMapping[module])
                {
                    if (exemplar.IsValid)
                    {
                        list.Add(exemplar);
                    }
                }
            }

            // Callers get a read-only wrapper over a new list that holds only the valid exemplars,
            // so they cannot alter the registration through it.
            return list.AsReadOnly();
        }

        /// <summary>
        /// Gets all modules that differ from the saved version.
        /// </summary>
        /// <param name="catalog">The catalog which contains the changes.</param>
        /// <returns>A dictionary of modules and changed objects.</returns>
        public IDictionary GetChangedModules(Catalog catalog)
        {
            Hashtable changedModules = new Hashtable();

            foreach (DictionaryEntry entry in this.moduleHistoryMapping)
            {
                AutomationModule module = (AutomationModule)entry.Key;
                // Only valid modules whose root is the given catalog are returned; histories of
                // other catalogs and of invalid modules are skipped.
                if (module.IsValid && module.Root == catalog)
                {
                    var history = (ModuleHistory)entry.Value;
                    // The result holds what FilteredClone returns, not the live history object
                    // kept in moduleHistoryMapping.
                    changedModules.Add(module, history.FilteredClone());
                }
            }

            return changedModules;
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// This event occurs before a catalog gets closed.
        /// </summary>
        /// <param name="name">Name of the catalog.</param>
        internal void OnClosingRoot(AutomationRoot name)
        {
            // The loop runs over a copy because entries are removed from moduleExemplarMapping
            // inside it, and enumerating a Dictionary while it is modified throws.
            var exemplars = new Dictionary<AutomationModule, List<AutomationModule>>(this.moduleExemplarMapping);

            foreach (KeyValuePair<AutomationModule, List<AutomationModule>> mapping in exemplars)
            {
                AutomationModule module = mapping.Key;
                // A module owned by the closing root loses its whole entry, including exemplars
                // that live in other roots.
                if (module.Root == name)
                {
                    this.moduleExemplarMapping.Remove(module);
                    continue;
                }

                List<AutomationModule> list = mapping.Value;
                // The list is copied before removing, but the removals go to the live list held in
                // moduleExemplarMapping.
                foreach (AutomationModule exemplar in new List<AutomationModule>(list))
                {
                    if (exemplar.Root == name)
                    {
                        list.Remove(exemplar);
                    }
                }

                // A module whose exemplars all belonged to the closing root is unregistered
                // completely.
                if (list.Count == 0)
                {
                    this.moduleExemplarMapping.Remove(module);
                }
            }

            // Remove all history entries that are based on this catalog.
            foreach (AutomationModule module in new ArrayList(this.moduleHistoryMapping.Keys))
            {
                // Keys are copied into an ArrayList first, so removing from the Hashtable does not
                // disturb the enumeration.
                if (module.Root == name)
                {
                    this.moduleHistoryMapping.Remove(module);
                }
            }

            // Remove all module updates that are based on the catalog.
            foreach (AutomationModule module in new ArrayList(moduleUpdateMapping.Keys))
            {
                // updateMapping and loadedModules are not touched here; only the exemplar, history
                // and update maps are pruned by root.
                if (module.Root == name)
                {
                    this.moduleUpdateMapping.Remove(module);
                }
            }
        }

        /// <summary>
        /// This event occurs during the close process and may be
        /// used to clean up program structures.
        /// </summary>
        /// <param name="obj">The object which gets deleted.</param>
        internal void OnDisposing(AutomationObject obj)
        {
            // obj may be any AutomationObject, so the module-specific steps are skipped when the
            // cast gives null.
            var module = obj as AutomationModule;

            if (module != null && moduleExemplarMapping.ContainsKey(module))
            {
                // Removing a disposed module drops all of its exemplar registrations without
                // calling OnExemplarRemoved for them, and it also forgets that its exemplars were
                // loaded.
                this.moduleExemplarMapping.Remove(module);
                this.loadedModules.Remove(module);
            }

            // A module can also be an exemplar of another module; Unregister then removes it from
            // that list and notifies its root.
            if (IsExemplar(module))
            {
                this.Unregister(module);
            }

            // If obj owns a history, the whole history goes; otherwise the histories are searched
            // for obj as a changed object.
            if (moduleHistoryMapping.Contains(obj))
            {
                moduleHistoryMapping.Remove(obj);
            }
            else
            {
                // The values are used as IDictionary, so each ModuleHistory must support that
                // interface. Only the first history containing obj is changed, because of the
                // break.
                foreach (IDictionary history in moduleHistoryMapping.Values)
                {
                    if (history.Contains(obj))
                    {
                        history.Remove(obj);
                        break;
                    }
                }
            }

            if (moduleUpdateMapping.Contains(obj))
            {
                moduleUpdateMapping.Remove(obj);
            }
        }

        /// <summary>
        /// This event occurs before an object is checked in and may be used to create
        /// an up to date memento.
        /// </summary>
        /// <param name="obj">The AutomationObject that gets checked in.</param>
        internal void OnCreateMemento(AutomationObject obj)
        {
            // Only catalog objects inside a module lead to loading, so the module's exemplars
            // across the solution are loaded before the memento is built; LoadExemplars returns at
            // once for a module it has already loaded.
            if (obj.IsCatalogObject)
            {
                AutomationModule module = obj.ModuleHead;
                if (module != null)
                {
                    this.LoadExemplars(module);
                }
            }
        }

        /// <summary>
        /// This event occurs after a transaction has been performed.
        /// </summary>
        /// <param name="transaction">The transaction.</param>
        internal void OnCommittingTransaction(Transaction transaction)
        {
            // The originators are copied into a new list before the loop, so the loop does not
            // enumerate the transaction's own collection.
            foreach (AutomationObject obj in new List<AutomationObject>(transaction.Originators))
            {
                if (obj.IsRemoved)
                {
                    continue;
                }

                AutomationObject target = obj;
                AutomationModule module = target.ModuleHead;

                // Objects that are invalid, outside a catalog or not inside a module are neither
                // propagated nor recorded in history.
                if (!target.IsValid || !target.IsCatalogObject || module == null)
                {
                    continue;
                }

                // The path runs from the module head to the changed object. Where the
                // transaction's renamed-object map has an entry, that string is used for the
                // segment instead of the current name.
                string[] path = GetPath(module, target, transaction.GetRenamedObjects());
                // The walk is breadth-first. If module A has exemplar B and B has exemplar C, A's
                // object updates B's copy, B is queued, and B's copy at the same path then updates
                // C's copy.
                var queue = new Queue<AutomationModule>();
                queue.Enqueue(module);
                while (queue.Count > 0)
                {
                    module = queue.Dequeue();

                    // The source switches to the copy in the module being processed, so each level
                    // updates from its direct source. If the path is missing there, the previous
                    // level's object stays the source.
                    AutomationObject moduleObject = module.Select(path);
                    if (moduleObject != null)
                    {
                        target = moduleObject;
                    }

                    List<AutomationModule> exemplars;
                    if (this.moduleExemplarMapping.TryGetValue(module, out exemplars))
                    {
                        foreach (AutomationModule exemplar in exemplars)
                        {
                            // Invalid exemplars are skipped unless they are transient, which also
                            // keeps them from being queued.
                            if (!exemplar.IsValid && !exemplar.IsTransient)
                            {
                                continue;
                            }

                            AutomationObject exemplarObject = exemplar.Select(path);
                            var m = exemplarObject as AutomationModule;
                            // A module found at the path but without a subject is not treated as a
                            // copy of the changed object and is not updated.
                            if (m != null && m.Subject == null)
                            {
                                exemplarObject = null;
                            }

                            if (exemplarObject != null)
                            {
                                exemplarObject.Update(target);
                            }

                            // Only exemplars that have exemplars of their own are queued, so the
                            // walk ends at exemplars without further registrations.
                            if (this.moduleExemplarMapping.ContainsKey(exemplar))
                            {
                                queue.Enqueue(exemplar);
                            }
                        }
                    }
                }

                // module was reused as the walk variable, so the changed object's own module head
                // is read again for the history step.
                module = obj.ModuleHead;

                // History is kept only when the module's root has a major version of at least 1;
                // for example, a root at version 0.9 records nothing.
                if (module.Root.Version.Major < 1)
                {
                    continue;
                }

                bool isRenamed = transaction.IsRenamed(obj);

                // The Hashtable indexer returns null for a missing key, so the first change to a
                // module creates its history here.
                ModuleHistory moduleChanges = this.moduleHistoryMapping[module] as ModuleHistory;
                if (moduleChanges == null)
                {
                    // A new module started to change
                    bool isNew = transaction.IsCreated(module);
                    moduleChanges = new ModuleHistory(module, isNew);
                    this.moduleHistoryMapping.Add(module, moduleChanges);
                }

                // A module created as new keeps no per-object entries, since everything in it
                // counts as changed.
                if (moduleChanges.IsNew)
                {
                    continue;
                }

                ChangedObject datasources;
                // The first change to an object creates its entry and stores its old name if this
                // transaction renamed it.
                if (!moduleChanges.TryGetValue(obj, out datasources))
                {
                    // A new change occurs.
                    datasources = new ChangedObject();
                    if (isRenamed)
                    {
                        datasources.OldName = transaction.GetOldName(obj);
                    }
                    moduleChanges.Add(obj, datasources);
                }
                else if (isRenamed && !datasources.IsRenamed)
                {
                    // A later rename sets OldName only if no rename was recorded yet, so the
                    // earliest name survives: after X is renamed to Y in one commit and Y to Z in
                    // a later one, OldName stays X.
                    datasources.OldName = transaction.GetOldName(obj);
                }
            }
        }

        /// <summary>
        /// Load all exemplars with their modules and their exemplars.
        /// </summary>
        /// <param name="module"></param>
        internal void LoadExemplars(AutomationModule module)
        {
            // Only the starting module is checked against loadedModules; modules reached through
            // the queue are processed again even if they were loaded before.
            if (this.loadedModules.ContainsKey(module))
            {
                return;
            }

            var queue = new Queue<AutomationModule>();
            queue.Enqueue(module);
            while (queue.Count > 0)
            {
                module = queue.Dequeue();

                // The cast requires the module's root to be a Catalog and throws
                // InvalidCastException otherwise.
                var catalog = (Catalog)module.Root;
                // The module's own catalog, every project using that catalog and every catalog
                // using it are asked for the module's exemplars before the mapping is read, so
                // whatever those calls register is included below.
                catalog.GetExemplars(module);

                foreach (Project project in this.objectStore.Solution.Projects.GetCatalogUsers(catalog))
                {
                    project.GetExemplars(module);
                }

                foreach (Catalog user in this.objectStore.Solution.Catalogs.GetCatalogUsers(catalog))
                {
                    user.GetExemplars(module);
                }

                List<AutomationModule> exemplars;
                if (this.moduleExemplarMapping.TryGetValue(module, out exemplars))
                {
                    foreach (AutomationModule exemplar in exemplars)
                    {
                        // Invalid exemplars are skipped unless transient, the same filter that
                        // OnCommittingTransaction uses.
                        if (!exemplar.IsValid && !exemplar.IsTransient)
                        {
                            continue;
                        }
                        // Module-head exemplars that still hold the RecursiveLazy children status
                        // are loaded now.
                        if (exemplar.IsModuleHead && exemplar.ChildrenStatus == RetrievePolicy.RecursiveLazy)
                        {
                            exemplar.Load();
                        }

                        // Exemplars that are themselves modules with exemplars are queued, so
                        // loading spreads down the chain.
                        if (this.moduleExemplarMapping.ContainsKey(exemplar))
                        {
                            queue.Enqueue(exemplar);
                        }
                    }
                }

                // The check is needed because a module may be dequeued more than once, and
                // Dictionary.Add would throw on the second insertion.
                if (!this.loadedModules.ContainsKey(module))
                {
                    this.loadedModules.Add(module, null);
                }
            }
        }

        internal void LoadIfModule(AutomationModule obj)
        {
            // Only objects that already have registered exemplars trigger loading; any other
            // object is ignored.
            if (this.IsModule(obj))
            {
                this.LoadExemplars(obj);
            }
        }

        internal void OnSolutionOpened()
        {
            // Only the update observers are cleared, so update registrations made for an earlier
            // solution do not carry over into this one.
            this.updateMapping.Clear();
        }

        /// <summary>
        /// Assures that the given exemplar and its subject are registered.
        /// </summary>
        /// <param name="moduleElement"></param>
        internal void OnLoaded(AutomationModule moduleElement)
        {
            // Unlike the public Register, this silently ignores null elements, elements without a
            // subject, and elements that are neither exemplar nor module heads.
            if (moduleElement != null && moduleElement.Subject != null)
            {
                if (moduleElement.IsExemplarHead || moduleElement.IsModuleHead)
                {
                    this.Register(moduleElement.Subject, moduleElement);
                    // Only exemplar heads raise OnExemplarLoaded; module heads are registered
                    // without a notification.
                    if (moduleElement.IsExemplarHead)
                    {
                        moduleElement.Root.OnExemplarLoaded(moduleElement);
                    }
                }
            }
        }

        /// <summary>
        /// This event occurs before a module is removed and before the exemplars are removed.
        /// </summary>
        /// <param name="moduleElement">The module.</param>
        internal static void OnRemoved(AutomationModule moduleElement)
        {
            // Only the root is notified; the mapping is left as it is, and Unregister or
            // OnDisposing are the methods that remove entries.
            moduleElement.Root.OnExemplarRemoved(moduleElement);
        }

        /// <summary>
        /// Check if a catalog is in use.
        /// </summary>
        /// <param name="catalog">The catalog.</param>
        /// <returns>True, if in use.</returns>
        internal bool InUse(Catalog catalog)
        {
            // A catalog without a catalog assembly is never reported as in use.
            CatalogAssembly catalogExtensions = catalog.CatalogAssembly;
            if (catalogExtensions != null)
            {
                foreach (ModuleType type in catalogExtensions.ModuleTypes)
                {
                    foreach (AutomationRoot root in this.objectStore.Solution.Roots)
                    {
                        // The catalog's own root is excluded, and the search stops at the first
                        // other root that uses any of the catalog's module types.
                        if (catalog != root && root.UseModule(type))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Validates the data model.
        /// </summary>
        /// <param name="report">Validation report.</param>
        internal void Validate(ValidationReport report)
        {
            // The four counts come first as information, then each inconsistency is reported as an
            // error.
            report.ReportInformation(this, "{0} modules registered.", this.CountRegisteredModules);
            report.ReportInformation(this, "{0} exemplars registered.", this.CountRegisteredExemplars);
            report.ReportInformation(this, "{0} modules changed.", this.CountChangedModules);
            report.ReportInformation(
                this, "{0} entries in the change history.", this.CountChangeHistoryEntries);

            foreach (KeyValuePair<AutomationModule, List<AutomationModule>> entry in
                this.moduleExemplarMapping)
            {
                AutomationModule module = entry.Key;
                List<AutomationModule> exemplars = entry.Value;

                // Removed modules are tolerated; a module that is invalid but not removed is
                // reported and its exemplars are skipped.
                if (!module.IsValid && !module.IsRemoved)
                {
                    report.ReportError(this, "Contains invalid module {0}.", module.ToString(true));
                    continue;
                }

                if (!module.IsCatalogObject)
                {
                    report.ReportError(this, "Module {0} is not a catalog element.", module.ToString(true));
                    continue;
                }

                foreach (AutomationModule exemplar in exemplars)
                {
                    // Removed and transient exemplars are tolerated; any other invalid exemplar is
                    // reported and not checked further.
                    if (!exemplar.IsValid && !exemplar.IsRemoved && !exemplar.IsTransient)
                    {
                        report.ReportError(this, "Contains invalid exemplar {0}.", exemplar.ToString(true));
                        continue;
                    }

                    // This check and the subject check below are independent, so one exemplar can
                    // produce two errors.
                    if (exemplar.Subject == null || (!exemplar.IsExemplarHead && !exemplar.IsModuleHead))
                    {
                        report.ReportError(
                            exemplar, "Is registered by the ModuleChangeManager but not the root of an exemplar.");
                    }

                    if (exemplar.Subject != module)
                    {
                        // The subject text falls back to the literal <null>, so formatting the
                        // message never dereferences a null subject.
                        string subjectText = exemplar.Subject != null ? exemplar.Subject.ToString(true) : "<null>";
                        report.ReportError(
                            exemplar,
                            "Inconsistent module exemplar relation: module={0}; exemplar.Subject={1}.",
                            module.ToString(true),
                            subjectText);
                    }
                }
            }

            foreach (DictionaryEntry mapping in this.moduleHistoryMapping)
            {
                AutomationModule module = (AutomationModule)mapping.Key;
                // The history check uses the same rule as the exemplar check: removed entries
                // pass, and invalid ones that are not removed are reported.
                if (!module.IsValid && !module.IsRemoved)
                {
                    report.ReportError(this, "Contains invalid module {0} in change history.", module.ToString(true));
                    continue;
                }

                // History values are read as IDictionary, so each entry's key must be an
                // AutomationObject for the cast below.
                IDictionary changedObjects = (IDictionary)mapping.Value;
                foreach (DictionaryEntry change in changedObjects)
                {
                    var obj = (AutomationObject)change.Key;
                    if (!obj.IsValid && !obj.IsRemoved)
                    {
                        report.ReportError(
                            this, "Contains invalid changed object {0} in change history.", obj.ToString(true));
                    }
                }
            }
        }
        #endregion

        #region Non-Public Methods

        /// <summary>
        /// Register an exemplar.
        /// </summary>
        /// <param name="module">The module.</param>
        /// <param name="exemplar">The exemplar.</param>
        private void Register(AutomationModule module, AutomationModule exemplar)
        {
            // An exemplar placed inside its own module is rejected before any state changes.
            if (module.IsDescendant(exemplar))
            {
                throw new ArgumentException("A module cannot contain an exemplar of itself.");
            }

            List<AutomationModule> exemplars;
            // Only the exemplar that creates a module's entry goes through the update handling
            // below; exemplars registered later are just appended.
            if (!this.moduleExemplarMapping.TryGetValue(module, out exemplars))
            {
                exemplars = new List<AutomationModule>();
                this.moduleExemplarMapping.Add(module, exemplars);
                exemplars.Add(exemplar);

                // The cast requires the module's root to be a Catalog and throws
                // InvalidCastException otherwise.
                var catalog = (Catalog)module.Root;

                // checked, if update available for this project
                if (this.updateMapping.Contains(catalog))
                {
                    // installedUpdates makes InstallUpdate run at most once per catalog, using the
                    // version stored by RegisterUpdate.
                    if (!this.installedUpdates.Contains(catalog))
                    {
                        this.installedUpdates.Add(catalog, null);
                        this.InstallUpdate(catalog, (Version)this.updateVersions[catalog]);
                    }

                    // This is the observer list for the same catalog, since module.Root is the
                    // catalog used above.
                    var updatedModules = (ArrayList)this.updateMapping[module.Root];
                    // The update is applied only when the exemplar's root registered as an
                    // observer for this catalog.
                    if (updatedModules.Contains(exemplar.Root))
                    {
                        // Outside an active transaction the update runs as an UpdateCommand
                        // through the command mechanism; inside one it is applied directly, within
                        // the running transaction.
                        if (!this.objectStore.CurrentTransactionDomain.IsTransactionActive)
                        {
                            var command = new UpdateCommand(objectStore);
                            command.Module = module;
                            command.Exemplar = exemplar;
                            command.Execute();
                        }
                        else
                        {
                            this.Update(module, exemplar);
                        }
                    }
                }
            }
            else if (!exemplars.Contains(exemplar))
            {
                // The list is checked first so the same exemplar is never stored twice, even
                // though Register and OnLoaded can both be called for it.
                exemplars.Add(exemplar);
            }
        }

        /// <summary>
        /// Install update by reading module updates.
        /// </summary>
        /// <param name="catalog">The catalog.</param>
        /// <param name="version">The catalog version.</param>
        private void InstallUpdate(Catalog catalog, Version version)
        {
            ObjectManager manager = ObjectStore.ObjectManager;

            // Keys are module path strings and values are ModuleUpdate objects; modules that do
            // not resolve are skipped.
            IDictionary moduleUpdates = catalog.GetModuleUpdates(version);
            foreach (DictionaryEntry entry in moduleUpdates)
            {
                AutomationModule module = (AutomationModule)manager.GetObject(
                    ObjectPath.ToPath((string)entry.Key));

                if (module == null)
                {
                    continue;
                }

                var changedObjects = new Dictionary<AutomationObject, ChangedObject>();
                var moduleUpdate = (ModuleUpdate)entry.Value;
                foreach (ChangedObject changedObject in moduleUpdate.ChangedObjects.Values)
                {
                    // Changed-object paths are relative to the module, and objects that cannot be
                    // selected are dropped.
                    AutomationObject obj = module.Select(ObjectPath.ToPath(changedObject.Path));
                    if (obj != null)
                    {
                        changedObjects.Add(obj, changedObject);
                    }
                }
                // An existing entry is kept, so the first set of changed objects stored for a
                // module wins.
                if (!this.moduleUpdateMapping.Contains(module))
                {
                    this.moduleUpdateMapping.Add(module, changedObjects);
                }
            }
        }

        /// <summary>
        /// Update an exemplar.
        /// </summary>
        /// <param name="module">The module.</param>
        /// <param name="exemplar">The exemplar.</param>
        private void Update(AutomationModule module, AutomationModule exemplar)
        {
            // The Hashtable returns null for a module without update data, and the method then
            // returns without doing anything.
            var changedObjects = (IDictionary<AutomationObject, ChangedObject>)
                this.moduleUpdateMapping[module];
            if (changedObjects == null)
            {
                return;
            }

            // Paths are built from the old names of renamed objects, so the segments carry the
            // names from before the update.
            IDictionary<AutomationObject, string> renamedObjects = GetRenamedObjects(changedObjects);

            foreach (AutomationObject obj in changedObjects.Keys)
            {
                // Changed objects that are no longer valid are skipped.
                if (!obj.IsValid)
                {
                    continue;
                }
                string[] path = GetPath(module, obj, renamedObjects);
                // Objects missing from the exemplar are skipped without an error.
                AutomationObject target = exemplar.Select(path);
                if (target != null)
                {
                    Syritia.Internal.ObjectStore.Model.ObjectStore.WriteInfo(
                        ModelResources.UpdateExemplar, exemplar.ToString(true), module.ToString(true));
                    target.Update(obj);
                }
            }
            // OnUpdated is called once after all objects are updated, including when no target was
            // found.
            ObjectStore.ObjectManager.OnUpdated();
        }

        /// <summary>
        /// Builds a relative path from source to target: each null entry steps up to a parent, and
        /// the following entries are names down to the target. A null result means no path exists,
        /// and an empty array means the source is the target.
        /// </summary>
        private static string[] GetPath(
            AutomationObject source, AutomationObject target, IDictionary<AutomationObject, string> renamedObjects)
        {
            var modelElements = new List<string>();

            if (target == null)
            {
                return null;
            }

            if (target == source)
            {
                return new string[] { };
            }

            // A non-composite source starts from its parent, which adds one leading up-step.
            AutomationComposite container = source as AutomationComposite;
            if (container == null)
            {
                if (source.Parent == null)
                {
                    return null;
                }

                container = source.Parent;
                modelElements.Insert(0, null);
            }

            // The walk climbs until it reaches an ancestor for which IsDescendant reports the
            // target, adding one up-step per level, and it gives up at the top. For example, a
            // leaf L inside composite P, with target Q in P's sibling S, gives [null, null, "S",
            // "Q"].
            while (!container.IsDescendant(target))
            {
                modelElements.Insert(0, null);
                container = container.Parent;
                if (container == null)
                {
                    return null;
                }
            }

            // When the container is itself the target, the path holds only up-steps.
            if (container != target)
            {
                // Names are inserted at startIndex, after the up-steps, walking upward from the
                // target, so they end up in top-down order.
                int startIndex = modelElements.Count;
                AutomationComposite parent = target as AutomationComposite;
                if (parent == null)
                {
                    if (target.Parent == null)
                    {
                        return null;
                    }

                    parent = target.Parent;
                    // A non-composite target contributes its own name and then continues from its
                    // parent; a composite target gets its name from the loop below.
                    if (renamedObjects.ContainsKey(target))
                    {
                        modelElements.Add(renamedObjects[target]);
                    }
                    else
                    {
                        modelElements.Add(target.Name);
                    }
                }

                // For module M, child C and leaf T, the path is first [T], and then C is inserted
                // before it, giving [C, T].
                for (; parent != container; parent = parent.Parent)
                {
                    if (renamedObjects.ContainsKey(parent))
                    {
                        modelElements.Insert(startIndex, renamedObjects[parent]);
                    }
                    else
                    {
                        modelElements.Insert(startIndex, parent.Name);
                    }
                }
            }

            return modelElements.ToArray();
        }

        private static IDictionary<AutomationObject, string> GetRenamedObjects(
            IDictionary<AutomationObject, ChangedObject> changedObjects)
        {
            // Only entries flagged as renamed are kept, and each maps its object to the old name
            // stored for it.
            var renamedObjects = new Dictionary<AutomationObject, string>();

            foreach (KeyValuePair<AutomationObject, ChangedObject> entry in changedObjects)
            {
                ChangedObject changedObject = entry.Value;
                if (changedObject.IsRenamed)
                {
                    renamedObjects.Add(entry.Key, changedObject.OldName);
                }
            }

            return renamedObjects;
        }
        #endregion

        #region IListSource Members

        public bool ContainsListCollection
        {
            // Always reports true to data binding.
            get { return true; }
        }

        public IList GetList()
        {
            // Returns a new list of the registered modules, so binding sees the state at the time
            // of the call.
            return new List<AutomationModule>(moduleExemplarMapping.Keys);
        }
        #endregion

        /// <summary>
        /// A command to update an exemplar to the latest module version.
        /// </summary>
        /// <remarks>
        /// This is only required, since module updates may occur at arbitrary times instead
        /// of at the time the user wants to do it.
        /// </remarks>
        public class UpdateCommand : HiddenCommand
        {
            /// <summary>
            /// Stores the module.
            /// </summary>
            private AutomationModule module;

            /// <summary>
            /// Stores the exemplar.
            /// </summary>
            private AutomationModule exemplar;

            /// <summary>
            /// Gets the command name.
            /// </summary>
            /// <value>The command name.</value>
            public override string CommandName
            {
                get
                {
                    // The resource format string is given the exemplar, so the shown name comes
                    // from whatever exemplar is set at the time it is read.
                    return string.Format(Syritia.Properties.Resources.UpdateExemplarCommandName, exemplar);
                }
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="UpdateCommand"/> class.
            /// </summary>
            /// <param name="objectStore">The object store.</param>
            public UpdateCommand(ObjectStore objectStore)
                : base(objectStore)
            {
            }

            /// <summary>
            /// Gets or sets the module.
            /// </summary>
            /// <value>The module.</value>
            public AutomationModule Module
            {
                get { return this.module; }
                set { this.module = value; }
            }

            /// <summary>
            /// Gets or sets the exemplar.
            /// </summary>
            /// <value>The exemplar.</value>
            public AutomationModule Exemplar
            {
                get { return this.exemplar; }
                set { this.exemplar = value; }
            }

            /// <summary>
            /// Performs the execution.
            /// </summary>
            protected override void DoExecute()
            {
                // The nested class calls the outer class's private Update through the store's
                // ModuleChangeManager, so Module and Exemplar must be set before Execute.
                ObjectStore.ModuleChangeManager.Update(this.Module, this.Exemplar);
            }
        }
    }
}
