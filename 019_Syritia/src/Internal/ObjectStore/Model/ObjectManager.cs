/*
 * Keeps the automation objects of one ObjectStore in an ObjectPool and is the central point for
 * creating, copying, finding, loading, saving and validating them. Objects are built through
 * per-type factories, which are cached, or through reflection, and are looked up by id, path or
 * root. Every copy operation (clone, copy, exemplar, transient, module copy) queues original/copy
 * pairs in copiedObjects or copiedProxies and resolves their references only after the new objects
 * exist. Lazy loading of composite parts goes through LoadContainer and the OnLoaded handlers,
 * which also retry the list of unresolved object references. Saving works on two levels: Store
 * records each IDac in dacList as started, committed or aborted, and CommitSaving or AbortSaving
 * then finishes all recorded containers as a group.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syritia.Components;
using Syritia.Internal.ObjectStore.Common;
using Syritia.Internal.ObjectStore.Data;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;

namespace Syritia.Internal.ObjectStore.Model
{
    /// <summary>
    /// Represents an object manager.
    /// </summary>
    public sealed class ObjectManager : IEnumerable<AutomationObject>
    {
        #region NestedTypes
        /// <summary>
        /// Outcome per container, recorded in dacList by StartStoring, CommitStoring and
        /// AbortStoring; CommitSaving acts only on Committed entries, while AbortSaving aborts
        /// every entry whatever its state.
        /// </summary>
        enum DacTransactionState
        {
            Started = 0,
            Committed,
            Aborted
        }
        #endregion

        #region Fields
        private ObjectStore objectStore = null;
        private ObjectPool objectPool = null;
        private GlobalStringPool globalStringPool = null;

        /// <summary>
        /// Maps a requested System.Type to the factory that builds it. A key can be an
        /// IDomainObject interface, cached by the public CreateObject, or a concrete
        /// AutomationObject type; once a key is present, later requests skip all reflection.
        /// Cleared by Close and OnSolutionClosed.
        /// </summary>
        private Dictionary<System.Type, IAutomationObjectFactory> automationObjectFactories = new Dictionary<System.Type, IAutomationObjectFactory>();
        /// <summary>
        /// Original/copy pairs queued by RegisterCopiedObject. Clone, copy, exemplar and module
        /// copy each clear it first and drain it once the copy exists, so it holds the pairs of
        /// only the operation in progress.
        /// </summary>
        private Queue<CopyEntry> copiedObjects = new Queue<CopyEntry>();
        /// <summary>
        /// Transient copies grouped by their parent composite; filled by RegisterTransient and
        /// drained per parent by OnChildrenFinished.
        /// </summary>
        private Dictionary<AutomationComposite, Queue<CopyEntry>> copiedProxies = new Dictionary<AutomationComposite, Queue<CopyEntry>>();
        /// <summary>
        /// References whose targets were not found yet; ResolveUnresolvedReferences retries them
        /// after each load and after deserialization, and RemoveUnresolvedReferences drops those of
        /// a closing root.
        /// </summary>
        private List<ObjRefBase> unresolvedObjRefs = new List<ObjRefBase>();
        /// <summary>
        /// Lock object used only by LoadContainer to serialize the loading of a composite's
        /// children.
        /// </summary>
        private object loadSyncRoot = new object();

        // save operation
        private Dictionary<IDac, DacTransactionState> dacList = new Dictionary<IDac, DacTransactionState>();

        /// <summary>
        /// Nesting depth of ResolveUnresolvedReferences; only the outermost call, at depth 1, walks
        /// the list.
        /// </summary>
        private int reentry;
        #endregion

        #region Ctor
        internal ObjectManager(ObjectStore objectStore)
        {
            this.objectStore = objectStore;
            this.globalStringPool = new GlobalStringPool(this);
            this.objectPool = new ObjectPool();
        }
        #endregion

        #region Properties
        public ObjectStore ObjectStore
        {
            get
            {
                return this.objectStore;
            }
        }

        /// <summary>
        /// Counts objects marked removed as well, because Store takes dirty removed objects out of
        /// the pool only after the save has been written.
        /// </summary>
        public int Count
        {
            get
            {
                return this.objectPool.Count;
            }
        }

        internal GlobalStringPool GlobalStringPool
        {
            get
            {
                return this.globalStringPool;
            }
        }

        /// <summary>
        /// Read from the store configuration on every access, so a change there is seen at once.
        /// </summary>
        internal bool SupportsModules
        {
            get
            {
                return this.objectStore.Configuration.SupportsModules;
            }
        }
        #endregion

        #region IEnumerable<AutomationObject> Members
        /// <summary>
        /// Enumerates the pool itself, across all roots, in the pool's own order.
        /// </summary>
        public IEnumerator<AutomationObject> GetEnumerator()
        {
            return this.objectPool.GetEnumerator();
        }
        #endregion

        #region IEnumerable Members
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
        #endregion

        #region Methods
        /// <summary>
        /// Registers an IAutomationObjectFactory instance for the specified type.
        /// </summary>
        /// <param name="type">A type.</param>
        /// <param name="factory">An IAutomationObjectFactory instance.</param>
        public void RegisterFactory(System.Type type, IAutomationObjectFactory factory)
        {
            if (type == null)
            {
                throw new System.ArgumentNullException("type");
            }
            if (factory == null)
            {
                throw new System.ArgumentNullException("factory");
            }

            // First registration wins: a second factory for a type already mapped is ignored
            // without error, including a factory cached earlier by CreateObject; only Close or
            // OnSolutionClosed clear the map.
            if (!this.automationObjectFactories.ContainsKey(type))
            {
                this.automationObjectFactories.Add(type, factory);
            }
        }

        /// <summary>
        /// Creates an AutomationObject instance.
        /// </summary>
        /// <typeparam name="T">The Type of the AutomationObject.</typeparam>
        /// <param name="root">The AutomationRoot.</param>
        /// <returns>An AutomationObject instance.</returns>
        public T CreateObject<T>(AutomationRoot root) where T : class
        {
            // Passes a null name, unlike CreateObject(Type, AutomationRoot), which uses type.Name;
            // the as-cast yields null when the result is not a T or when a CreatingDomainObject
            // handler cancelled.
            return this.CreateObject(typeof(T), root, null, null, null) as T;
        }
        /// <summary>
        /// Creates an AutomationObject instance.
        /// </summary>
        /// <typeparam name="T">The Type of the AutomationObject.</typeparam>
        /// <param name="root">The AutomationRoot.</param>
        /// <param name="name">The name.</param>
        /// <returns>An AutomationObject instance.</returns>
        public T CreateObject<T>(AutomationRoot root, string name) where T : class
        {
            return this.CreateObject(typeof(T), root, name, null, null) as T;
        }
        public T CreateObject<T>(AutomationRoot root, string name, object context) where T : class
        {
            return this.CreateObject(typeof(T), root, name, null, context) as T;
        }
        public T CreateObject<T>(AutomationRoot root, string name, InitializeArgs initArgs) where T : class
        {
            return this.CreateObject(typeof(T), root, name, initArgs, null) as T;
        }
        /// <summary>
        /// Creates an object.
        /// </summary>
        /// <param name="type">The Type of the object.</param>
        /// <param name="root">The AutomationRoot.</param>
        /// <returns>An AutomationObject instance.</returns>
        public AutomationObject CreateObject(System.Type type, AutomationRoot root)
        {
            if (type == null)
            {
                throw new ArgumentNullException("type");
            }

            // The name defaults to the simple name of the requested type, e.g. typeof(IPump) gives
            // "IPump", taken before any interface mapping changes the type.
            return this.CreateObject(type, root, type.Name, null, null);
        }
        /// <summary>
        /// Creates an object.
        /// </summary>
        /// <param name="type">The Type of the object.</param>
        /// <param name="root">The AutomationRoot.</param>
        /// <param name="name">The name.</param>
        /// <returns>An AutomationObject instance.</returns>
        public AutomationObject CreateObject(System.Type type, AutomationRoot root, string name)
        {
            return this.CreateObject(type, root, name, null, null);
        }
        /// <summary>
        /// Creates an object.
        /// </summary>
        /// <param name="type">The Type of the object.</param>
        /// <param name="root">The AutomationRoot.</param>
        /// <param name="name">The name.</param>
        /// <param name="initArgs">Initialize arguments.</param>
        /// <returns>An AutomationObject instance.</returns>
        public AutomationObject CreateObject(System.Type type, AutomationRoot root, string name, InitializeArgs initArgs, object context)
        {
            if (type == null)
            {
                throw new System.ArgumentNullException("type");
            }
            if (root == null)
            {
                throw new ArgumentNullException("root");
            }

            IAutomationObjectFactory factory;
            // On a cache miss the type is resolved once, its factory is built and stored under the
            // requested type (cacheType), so a later request for the same interface goes straight
            // to that factory and CreatingDomainObject is not raised again for it.
            if (!this.automationObjectFactories.TryGetValue(type, out factory))
            {
                System.Type cacheType = type;

                if (type.IsInterface)
                {
                    System.Type actualType = type;
                    // Only IDomainObject itself or interfaces derived from it can be mapped; any
                    // other interface is rejected before the event is raised.
                    if (!(actualType == typeof(IDomainObject) || Helper.IsSubinterfaceOf(actualType, typeof(IDomainObject))))
                    {
                        throw new System.ArgumentException("Not an interface derived from IDomainObject.");
                    }
                    // Handlers may cancel, which returns null with nothing cached, so the event
                    // fires again on the next request; or they may replace ActualType to map a
                    // different interface.
                    if (this.CreatingDomainObject != null)
                    {
                        var e = new CreatingDomainObjectEventArgs(actualType);
                        Helper.RaiseEvent(this.CreatingDomainObject, context, e);
                        if (e.Cancel)
                        {
                            return null;
                        }
                        actualType = e.ActualType;
                    }

                    // IDomainCatalogFolder maps straight to CatalogFolder; every other interface
                    // is mapped by naming convention.
                    if (actualType == typeof(IDomainCatalogFolder))
                    {
                        type = typeof(CatalogFolder);
                    }
                    else
                    {
                        // Worked example: interface Ns.Sub.IPump in assembly Lib loses its first
                        // character to give Pump and is tried as "Ns.Sub.Pump, Lib", then
                        // "Ns.Sub.Pump, LibImpl", then "Ns.Internal.Sub.Pump, LibImpl"; the last
                        // attempt passes throwOnError true, so a failed lookup throws instead of
                        // returning null.
                        System.String asmName = actualType.Assembly.GetName().Name;
                        System.String simpleName = actualType.Name.Substring(1);
                        type = System.Type.GetType(System.String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.{1}, {2}",
                                                                        actualType.Namespace, simpleName, asmName));
                        if (type == null)
                        {
                            type = System.Type.GetType(System.String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.{1}, {2}Impl",
                                                                            actualType.Namespace, simpleName, asmName));
                            if (type == null)
                            {
                                System.String nameSpace = actualType.Namespace;
                                System.Int32 n = nameSpace.IndexOf('.');
                                type = System.Type.GetType(System.String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.Internal.{1}.{2}, {3}Impl",
                                                                                nameSpace.Substring(0, n), nameSpace.Substring(n + 1), simpleName, asmName), true);
                            }
                        }
                    }
                }

                // Mapped types and types passed in directly must both derive from
                // AutomationObject; the type is then created with its parameterless constructor
                // and cast to IAutomationObjectFactory, so the class acts as its own factory, and
                // a class without that interface fails with InvalidCastException.
                if (!type.IsSubclassOf(typeof(AutomationObject)))
                {
                    throw new System.ArgumentException("Invalid type.", "type");
                }

                factory = (IAutomationObjectFactory)System.Activator.CreateInstance(type);
                this.automationObjectFactories.Add(cacheType, factory);
            }

            // The same factory instance serves every later request for this key, with the given
            // name and initialize arguments.
            return factory.Create(root, name, initArgs);
        }
        /// <summary>
        /// Creates an AutomationObject instance.
        /// </summary>
        /// <param name="original">The original AutomationObject instance.</param>
        /// <param name="parent">The parent AutomationComposite instance.</param>
        /// <returns>An AutomationObject instance.</returns>
        internal AutomationObject CreateObject(AutomationObject original, AutomationComposite parent, CopyArguments arguments)
        {
            // A null original yields null instead of an exception.
            if (original == null)
            {
                return null;
            }

            AutomationObject obj;
            System.Type type = original.GetType();
            IAutomationObjectFactory factory;
            // There are three ways to build the copy: a cached factory; a type that implements
            // IAutomationObjectFactory, created once and cached before use; or a constructor
            // taking (original, parent, arguments).
            if (this.automationObjectFactories.TryGetValue(type, out factory))
            {
                obj = factory.Create(original, parent, arguments);
            }
            else
            {
                if (type.GetInterface(typeof(IAutomationObjectFactory).Name) != null)
                {
                    factory = (IAutomationObjectFactory)System.Activator.CreateInstance(type);
                    this.automationObjectFactories.Add(type, factory);
                }
                if (factory != null)
                {
                    obj = factory.Create(original, parent, arguments);
                    // A factory must return exactly the original's runtime type; a subclass or any
                    // other type throws, while a null result falls through to the Unknown type
                    // error below.
                    if (obj != null && obj.GetType() != type)
                    {
                        throw new GeneralSyritiaException(String.Format(
                            System.Globalization.CultureInfo.InvariantCulture, "Factory creates instances of Type {0}, expected Type is {1}!",
                            obj.GetType().FullName, type.FullName));
                    }
                }
                else
                {
                    obj = System.Activator.CreateInstance(type, new object[] { original, parent, arguments }) as AutomationObject;
                }
            }

            // Reached when a factory returned null or when the constructor result is not an
            // AutomationObject.
            if (obj == null)
            {
                throw new GeneralSyritiaException("Unknown type: " + type.FullName);
            }
            return obj;
        }
        internal AutomationObject CreateObject(AutomationRoot root, AutomationComposite container, System.Type type, Int32 id, string name, Int32 index, Int16 switches, Int32 parentId)
        {
            AutomationObject obj;
            // The parent is looked up before the pool check; a parent id that does not resolve to
            // a composite gives a null parent.
            AutomationComposite parent = this.GetObject(root, parentId) as AutomationComposite;
            obj = this.objectPool.GetObject(root, id);

            // An object already pooled for this root and id is returned as it is, so loading the
            // same record twice yields one instance.
            if (obj != null)
            {
                return obj;
            }
            IAutomationObjectFactory factory;
            if (this.automationObjectFactories.TryGetValue(type, out factory))
            {
                obj = factory.Create(root, container, id, name, index, switches, parent)
                    ;
            }
            else
            {
                // Unlike the copy path, a factory found here is cached only after it has produced
                // a non-null object of exactly the requested type, so a factory whose result is
                // null is created again on the next call.
                if (type.GetInterface(typeof(IAutomationObjectFactory).Name) != null)
                {
                    factory = (IAutomationObjectFactory)System.Activator.CreateInstance(type);
                }
                if (factory != null)
                {
                    obj = factory.Create(root, container, id, name, index, switches, parent);
                    if (obj != null)
                    {
                        if (obj.GetType() != type)
                        {
                            throw new GeneralSyritiaException(String.Format(
                                System.Globalization.CultureInfo.InvariantCulture, "Factory creates instances of Type {0}, expected Type is {1}!",
                                obj.GetType().FullName, type.FullName));
                        }
                        this.automationObjectFactories.Add(type, factory);
                    }
                }
                else
                {
                    // The fallback constructor takes (root, container, id, name, index, switches,
                    // parent); unlike the copy path, a null result is returned to the caller
                    // instead of throwing.
                    obj = System.Activator.CreateInstance(type, new object[] { root, container, id, name, index, switches, parent }) as AutomationObject;
                }
            }

            return obj;
        }
        /// <summary>
        /// Creates the root through reflection with the constructor arguments (objectStore,
        /// instanceId, name, switches, container); the new root is not added to the pool here.
        /// </summary>
        internal AutomationRoot CreateRoot(System.Type type, Int32 instanceId, string name, Int32 index, Int16 switches, IDac container)
        {
            return (AutomationRoot)System.Activator.CreateInstance(type, new object[] { this.objectStore, instanceId, name, switches, container });
        }
        /// <summary>
        /// Project counterpart of CreateRoot; the type needs a constructor taking (ObjectStore,
        /// string, IDac).
        /// </summary>
        internal Project CreateProject(System.Type type, string name, IDac container)
        {
            return (Project)System.Activator.CreateInstance(type, new object[] { this.objectStore, name, container });
        }
        /// <summary>
        /// Catalog counterpart; the constructor also receives the CatalogMode.
        /// </summary>
        internal Catalog CreateCatalog(System.Type type, string name, CatalogMode mode, IDac container)
        {
            return (Catalog)System.Activator.CreateInstance(type, new object[] { this.objectStore, name, mode, container });
        }
        /// <summary>
        /// Determines whether an AutomationRoot has modifications.
        /// An AutomationRoot is considered dirty, if any of its containd objects is dirty or an instruction for
        /// extended saving has been issued.
        /// </summary>
        /// <param name="root">The AutomationRoot.</param>
        /// <returns>true, if the AutomationRoot instance has modifications; otherwise false.</returns>
        public bool IsDirty(AutomationRoot root)
        {
            if (root == null)
            {
                throw new ArgumentNullException("root");
            }
            // A root that is not in this manager's pool is rejected with ArgumentException before
            // any dirty check.
            if (!this.objectPool.Contains(root))
            {
                throw new ArgumentException("Unknown AutomationRoot!");
            }

            // A pending deep save counts as dirty even when no object changed, in line with Store,
            // which then writes every non-transient object of the root.
            if (root.DeepSavingRequested)
            {
                return true;
            }

            return root.IsChanged();
        }
        /// <summary>
        /// Determines whether an object with the specified id is contained and not removed.
        /// </summary>
        /// <param name="objectId">An object id.</param>
        /// <returns>true, if the object is contained and not removed; otherwise false.</returns>
        public bool Contains(long objectId)
        {
            // Objects marked removed can still be pooled until Store drops them, so they are
            // filtered here and reported as absent.
            var obj = this.objectPool[objectId];
            return obj != null && !obj.IsRemoved;
        }
        /// <summary>
        /// Determines whether the ObjectManager contains a specific value.
        /// </summary>
        /// <param name="obj">The AutomationObject to locate in the current List<T>.</param>
        /// <returns>true, if the AutomationObject is found in the Pool; otherwise false.</returns>
        public bool Contains(AutomationObject obj)
        {
            return this.objectPool.Contains(obj);
        }
        /// <summary>
        /// Marks the object for removal out of the ObjectStore.
        /// </summary>
        /// <param name="obj">The AutomationObject instance.</param>
        public static void RemoveObject(AutomationObject obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }
            obj.Remove();
        }
        /// <summary>
        /// Gets an object with the identifier specified in <c>objectId</c>.
        /// </summary>
        /// <param name="objectId">The object identifier.</param>
        /// <returns>An AutomationObject instance if an object with the specified id was found; otherwise null.</returns>
        public AutomationObject GetObject(long objectId)
        {
            AutomationObject obj = null;
            // Id 0 is never looked up and always yields null; objects marked removed are hidden
            // the same way.
            if (objectId != 0)
            {
                obj = this.objectPool[objectId];
                if (obj != null && obj.IsRemoved)
                {
                    obj = null;
                }
            }
            return obj;
        }
        /// <summary>
        /// Gets an object with the specified path.
        /// </summary>
        /// <param name="path">An object path.</param>
        /// <returns>An AutomationObject instance if an object with the specified path was found; otherwise null.</returns>
        public AutomationObject GetObject(string[] path)
        {
            // An absolute path starts with a null entry followed by the root name; e.g. {null,
            // "Plant", "Area", "Pump"} selects root "Plant" and passes {"Area", "Pump"} to its
            // Select, while {null, "Plant"} passes an empty sub path.
            if (path != null && path.Length > 1 && path[0] == null)
            {
                var root = this.ObjectStore.GetRoot(path[1]);
                if (root != null)
                {
                    var subPath = new string[path.Length - 2];
                    System.Array.Copy(path, 2, subPath, 0, path.Length - 2);
                    return root.Select(subPath);
                }
            }
            return null;
        }
        /// <summary>
        /// Gets an object with the specified path.
        /// </summary>
        /// <param name="path">An ObjectPath instance.</param>
        /// <returns>An AutomationObject instance if an object with the specified path was found; otherwise null.</returns>
        public AutomationObject GetObject(ObjectPath path)
        {
            if (path == null)
            {
                throw new ArgumentNullException("path");
            }
            // Relative paths are rejected because resolution here always starts from a root name,
            // never from a context object.
            if (path.IsRelative)
            {
                throw new ArgumentException("Must be a absolute path expression.", "path");
            }
            return this.GetObject(path.Path);
        }
        /// <summary>
        /// Gets an object with the specified path. Any objects further down the object tree are ignored although they
        /// are contained in the specified path expression.
        /// </summary>
        /// <param name="path">An object path.</param>
        /// <returns>An AutomationObject instance if an object with the specified path expression was found; otherwise null.</returns>
        internal AutomationObject GetAvailableObject(string[] path)
        {
            AutomationObject obj = null;
            if (path != null && path.Length > 1 && path[0] == null)
            {
                var root = this.ObjectStore.GetRoot(path[1]);
                if (root != null)
                {
                    obj = root;
                    // Walks one name at a time from the root and checks Available before indexing;
                    // the first unavailable name, or a non-composite in the middle of the path,
                    // ends the walk with null, and {null, "Plant"} returns the root itself.
                    for (int n = 2; n < path.Length; n++)
                    {
                        string childName = path[n];
                        var composite = obj as AutomationComposite;
                        if (composite == null || !composite.Available(childName))
                        {
                            return null;
                        }
                        obj = composite[childName];
                    }
                }
            }

            return obj;
        }
        internal static AutomationObject GetAvailableObject(AutomationComposite obj, string[] path)
        {
            // Same walk as above but starting at the given composite; an empty path returns obj
            // itself.
            AutomationObject subobject = obj;
            foreach (string name in path)
            {
                var composite = subobject as AutomationComposite;
                if (composite == null || !composite.Available(name))
                {
                    return null;
                }
                subobject = composite[name];
            }
            return subobject;
        }
        internal AutomationObject GetObject(AutomationRoot root, Int32 id)
        {
            // A null root yields null instead of throwing.
            if (root == null)
            {
                return null;
            }
            return this.objectPool.GetObject(root, id);
        }
        /// <summary>
        /// Creates a new id.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <returns>The created id.</returns>
        internal Int32 CreateInstanceId(IDac container)
        {            
            // Persistent ids come from the container's generator; the root overload below uses the
            // root's container, so both draw from the same generator for a given container.
            return container.Generator.CreateId();
        }
        internal Int32 CreateInstanceId(AutomationRoot root)
        {
            return root.Container.Generator.CreateId();
        }
        internal Int32 CreateTransientId(AutomationRoot root)
        {
            // Transient ids come from the same generator through CreateTransientId rather than
            // CreateId.
            return root.Container.Generator.CreateTransientId();
        }
        internal Int32 CreateTransientId(IDac container)
        {
            return container.Generator.CreateTransientId();
        }
        internal void RegisterObject(AutomationObject obj)
        {
            this.objectPool.Add(obj);
        }
        internal void UnregisterObject(AutomationObject obj)
        {
            this.objectPool.Remove(obj);
        }
        internal void RegisterCopiedObject(AutomationObject original, AutomationObject copy)
        {
            // The copy is pooled at once and queued, so that CreateClone, CreateCopy,
            // CreateExemplar or CopyModule can resolve its references once the copy exists.
            this.objectPool.Add(copy);
            this.copiedObjects.Enqueue(new CopyEntry(original, copy));
        }
        internal void RegisterTransient(AutomationObject original, AutomationObject transient)
        {
            // Unlike RegisterCopiedObject, entries are grouped per parent and wait for
            // OnChildrenFinished of that parent; transient.Parent is a dictionary key, so a null
            // parent makes the lookup throw.
            this.objectPool.Add(transient);

            Queue<CopyEntry> entries;
            if (!this.copiedProxies.TryGetValue(transient.Parent, out entries))
            {
                entries = new Queue<CopyEntry>();
                this.copiedProxies.Add(transient.Parent, entries);
            }
            entries.Enqueue(new CopyEntry(original, transient));
        }
        internal AutomationObject GetTransient(AutomationObject original, AutomationComposite parent)
        {
            // Reuses a transient with the same parent and name, found by a linear scan over the
            // root's pooled objects, so repeated requests give one transient per name; a new one
            // is created only when none exists.
            foreach (var obj in this.objectPool[parent.Root])
            {
                if (obj.IsTransient && obj.Parent == parent && obj.Name == original.Name)
                {
                    return obj;
                }
            }
            return this.CreateTransient(original, parent);
        }
        internal AutomationObject CreateTransient(AutomationObject original, AutomationComposite parent)
        {
            return this.CreateObject(original, parent, new CopyArguments(original, CopyMode.CreateTransient));
        }
        internal AutomationObject CreateClone(AutomationObject originalRoot, AutomationRoot root)
        {
            // Clearing first discards leftover pairs; the pairs queued while CreateObject builds
            // the clone are then resolved against the new copy and the original root, in the order
            // they were queued.
            this.copiedObjects.Clear();
            var copy = this.CreateObject(originalRoot, root, new CopyArguments(originalRoot, CopyMode.Clone));
            while (this.copiedObjects.Count > 0)
            {
                var copyEntry = this.copiedObjects.Dequeue();
                copyEntry.Copy.ResolveReferences(copy, originalRoot, copyEntry.Original);
            }

            return copy;
        }
        internal AutomationObject CreateCopy(AutomationObject originalRoot, AutomationRoot root)
        {
            this.copiedObjects.Clear();
            // Differs from CreateClone only in the CopyMode and in the global string step below.
            var copy = this.CreateObject(originalRoot, root, new CopyArguments(originalRoot, CopyMode.Copy));
            while (this.copiedObjects.Count > 0)
            {
                var copyEntry = this.copiedObjects.Dequeue();
                copyEntry.Copy.ResolveReferences(copy, originalRoot, copyEntry.Original);
            }

            // Global string fields hold codes into the source store's string pool, which mean
            // nothing in another store's pool, so they are registered again in the target pool
            // only when the stores differ.
            if (!root.ObjectStore.Equals(originalRoot.ObjectStore))
            {
                this.CopyGlobalResources(originalRoot, copy);
            }

            return copy;
        }

        private Dictionary<AutomationObject, FieldDictionary> GetFields(AutomationObject target)
        {
            // For a composite the map holds each item produced by enumerating it, keyed by that
            // object; any other target maps only to itself. A duplicate item would make Add throw.
            var composite = target as AutomationComposite;
            var result = new Dictionary<AutomationObject, FieldDictionary>();
            if (composite != null)
            {
                foreach (var item in composite)
                {
                    result.Add(item, item.Fields);
                }
            }
            else
            {
                result.Add(target, target.Fields);
            }
            return result;
        }

        private void CopyGlobalResources(AutomationObject source, AutomationObject target)
        {
            // A copy that belongs to no store has no target pool, so its global strings are left
            // as they are.
            if (target.ObjectStore == null)
            {
                return;
            }

            var sourcePool = source.ObjectStore.ObjectManager.GlobalStringPool;
            var targetPool = target.ObjectStore.ObjectManager.GlobalStringPool;

            foreach (var fieldPair in this.GetFields(target))
            {
                var fields = fieldPair.Value;
                // ToList takes a snapshot of the fields first, because the loop removes and
                // rewrites entries of the object's Fields while iterating.
                foreach (var fieldName in fields.ToList())
                {
                    var globalString = fieldName.Value as GlobalString;
                    if (globalString != null)
                    {
                        // Each global string is copied by value: all culture texts stored under
                        // its source code are put into the target pool, which returns a new code;
                        // the field is then removed and written again as a GlobalString with the
                        // same Parent and the new code.
                        var globalResource = new CultureString(0, sourcePool.GetStrings(globalString.Code));
                        var code = targetPool.SetString(globalResource);
                        fieldPair.Key.Fields.Remove(fieldName.Key);
                        fieldPair.Key.Fields.WriteValue(fieldName.Key, new GlobalString(globalString.Parent, code));
                    }
                }
            }
        }

        internal AutomationObject CreateExemplar(AutomationModule module, AutomationRoot root)
        {
            if (module == null)
            {
                throw new ArgumentNullException("module");
            }

            // In a Solution-type store, exemplars inside project objects are built from the module
            // as returned by GetLocalModule, which may first copy it into the project catalog.
            if (this.objectStore.Solution.SolutionType == SolutionType.Solution && root.IsProjectObject)
            {
                module = this.GetLocalModule(module);
            }

            this.copiedObjects.Clear();
            // References are resolved against the exemplar and the module, so links inside the
            // module are mapped onto the exemplar's own objects.
            var exemplar = this.CreateObject(module, root, new CopyArguments(module, CopyMode.CreateExemplar));
            while (this.copiedObjects.Count > 0)
            {
                var copyEntry = this.copiedObjects.Dequeue();
                copyEntry.Copy.ResolveReferences(exemplar, module, copyEntry.Original);
            }

            return exemplar;
        }

        internal AutomationModule GetLocalModule(AutomationModule module)
        {
            if (module == null)
            {
                throw new ArgumentNullException("module");
            }
            // Only the head of a module that lives in a catalog can be localized; anything else
            // throws before anything is copied.
            if (!module.IsCatalogObject)
            {
                throw new ArgumentException("Not a catalog object.", "module");
            }
            if (!module.IsModuleHead)
            {
                throw new ArgumentException("Not the head object of a module.", "module");
            }

            // A module already in a local catalog, or in a solution without a project catalog, is
            // returned unchanged.
            if (!(module.Root as Catalog).IsLocal)
            {
                if (this.objectStore.Solution.Catalogs.ProjectCatalog != null)
                {
                    // At first we have to check all referenced modules, in order to copy complete module types
                    // that are contained in extended libraries.
                    var stack = new Stack<AutomationModule>();
                    var collection = new Queue<AutomationComposite>();
                    // Breadth-first walk over the module's composite descendants: each exemplar
                    // found adds the module behind its ExemplarType, and only children that have
                    // members are queued for further descent.
                    collection.Enqueue(module);
                    while (collection.Count > 0)
                    {
                        AutomationComposite currentObject = collection.Dequeue();
                        foreach (var member in currentObject.GetChildren<AutomationComposite>())
                        {
                            var exemplar = member as AutomationModule;
                            if (exemplar != null && exemplar.IsExemplar)
                            {
                                if (exemplar.ExemplarType != null)
                                {
                                    var refModule = exemplar.ExemplarType.Member;
                                    if (refModule != null)
                                    {
                                        stack.Push(refModule);
                                    }
                                }
                            }
                            if (member.Count > 0)
                            {
                                collection.Enqueue(member);
                            }
                        }
                    }

                    // Referenced modules are localized first, recursively, so their types exist in
                    // the project catalog before this module is looked up or copied.
                    while (stack.Count > 0)
                    {
                        this.GetLocalModule(stack.Pop());
                    }

                    var catalog = this.objectStore.Solution.Catalogs.ProjectCatalog;
                    ModuleType moduleType = module.ModuleHead.ModuleType;
                    var ma = catalog.GetCatalogAssembly();
                    // The lookup is by module type name; e.g. a type named "Valve" already present
                    // in the project catalog assembly makes its Member the result, and nothing is
                    // copied.
                    var lmt = ma.GetModuleType(moduleType.Name);
                    if (lmt == null)
                    {
                        module = this.CopyModule(module, catalog);
                    }
                    else
                    {
                        module = lmt.Member;
                    }
                }
            }

            return module;
        }

        internal void OnEmptyChildren(AutomationComposite parent)
        {
            // Only composites that are parts trigger a load when their children are found empty.
            if (parent.IsPart)
            {
                this.LoadContainer(parent);
            }
        }

        internal AutomationObject OnMissingObject(AutomationRoot root, Int32[] containerPath, Int32 id)
        {
            // containerPath lists container ids from the outermost one down to the direct parent
            // of id, and the first must already be pooled. Each later id is looked up and, if
            // missing, the previous container's children are loaded once, provided they were never
            // loaded. Finally the direct parent is loaded if needed and id is looked up; a null or
            // empty path just looks id up.
            if (containerPath != null && containerPath.Length > 0)
            {
                Int32 parentId = containerPath[0];
                var containerObj = this.GetObject(root, parentId) as AutomationComposite;
                if (containerObj == null)
                {
                    return null;
                }

                for (int n = 1; n < containerPath.Length; n++)
                {
                    parentId = containerPath[n];

                    var co = this.GetObject(root, parentId);
                    if (co == null && containerObj.ChildrenStatus == ChildrenStatus.None)
                    {
                        this.LoadContainer(containerObj);
                        co = this.GetObject(root, parentId);
                    }

                    containerObj = co as AutomationComposite;
                    if (containerObj == null)
                    {
                        return null;
                    }
                }

                if (containerObj.ChildrenStatus == ChildrenStatus.None)
                {
                    this.LoadContainer(containerObj);
                }
            }
            return this.GetObject(root, id);
        }
        /// <summary>
        /// Saves an AutomationRoot.
        /// </summary>
        /// <param name="root">The AutomationRoot.</param>
        /// <param name="client">The client who requested persisting.</param>
        internal void Store(AutomationRoot root, TransactionDomain client)
        {
            if (root == null)
            {
                throw new ArgumentNullException("root");
            }
            if (client == null)
            {
                throw new ArgumentNullException("client");
            }

            // Read-only roots are skipped entirely, so their container never enters dacList and
            // CommitSaving does not touch it.
            if (root.ReadOnly)
            {
                return;
            }

            // removeList gathers dirty removed objects, which leave the pool after the writes;
            // cleanupList gathers dirty objects whose top object is not the root, which are
            // discarded before anything is written.
            var removeList = new List<AutomationObject>();
            var cleanupList = new List<AutomationObject>();

            root.Storing();

            var removedObjects = root.GetRemovedObjects();
            // The task count drives the progress display: one per object from GetRemovedObjects,
            // one per dirty removed pool object and one per dirty object under the root; e.g. 2
            // removed plus 3 changed objects give 5.
            int taskCount = removedObjects.Count;
            foreach (var obj in this.objectPool[root])
            {
                if (obj.IsDirty || root.DeepSavingRequested)
                {
                    if (obj.IsRemoved)
                    {
                        removeList.Add(obj);
                        taskCount++;
                    }
                    else if (obj.GetTop() != obj.Root)
                    {
                        cleanupList.Add(obj);
                    }
                    else
                    {
                        var composite = obj as AutomationComposite;
                        if (composite != null)
                        {
                            composite.CompleteChildren();
                        }
                        taskCount++;
                    }
                }
            }

            if (cleanupList.Count > 0)
            {
                foreach (var cleanupObj in cleanupList)
                {
                    // These objects are taken out of the pool and disposed before any write, so
                    // the save loop below never sees them.
                    this.objectPool.Remove(cleanupObj);
                    this.objectStore.OnDisposing(cleanupObj);
                    cleanupObj.Dispose();
                }
                cleanupList.Clear();
            }

            // With no tasks and no string pool changes, the container is still started and
            // committed, so it is recorded in dacList as Committed and finished by CommitSaving
            // together with the others.
            if (taskCount > 0 || this.GlobalStringPool.Changed)
            {
                // A root that was already saved adds one further progress step to the counted
                // tasks.
                if (root.IsSaved) // version 1.x?
                {
                    taskCount++;
                }

                // The revision is raised once per Store call that has work to do, before any
                // object is written.
                root.IncrementRevisionVersion();

                var dac = root.Container;
                this.StartStoring(dac);
                var pg = ProgressService.Progress.CreateSubProgress();
                int progressIndex = 0;

                string statusMessage = String.Format(System.Globalization.CultureInfo.CurrentCulture, ModelResources.StatusSaving, this.objectStore.Solution.DisplayName, taskCount);
                pg.Begin(statusMessage, taskCount);
                try
                {
                    pg.Progress(0, statusMessage);
                    foreach (var obj in this.objectPool[root])
                    {
                        // Transient objects are never written; other objects are stored when
                        // Modified or Created or when a deep save is requested, and removed from
                        // the container when their status is Removed.
                        if (!obj.IsTransient)
                        {
                            if (obj.Status == ObjectStatus.Modified || (obj.Status == ObjectStatus.Created || root.DeepSavingRequested))
                            {
                                dac.Store(obj);
                                pg.Progress(++progressIndex);
                            }
                            else if (obj.Status == ObjectStatus.Removed)
                            {
                                dac.Remove(obj);
                                pg.Progress(++progressIndex);
                            }
                        }
                    }

                    // Objects from GetRemovedObjects, fetched before the classification pass, are
                    // removed from the container after the pool objects.
                    foreach (var obj in removedObjects)
                    {
                        dac.Remove(obj);
                        pg.Progress(++progressIndex);
                    }

                    // Only marks the container as Committed in dacList; the container's own commit
                    // runs later in CommitSaving.
                    this.CommitStoring(dac);

                    root.Stored();

                    // The global string pool has to be saved after committing the transaction, because otherwise the
                    // lexicon container may experience deadlocks when new version of the root container is written.
                    this.GlobalStringPool.ClearChanged();

                    // Removed objects leave the pool only after all writes succeeded, and objects
                    // the client registered as originator are left undisposed.
                    foreach (var removeObj in removeList)
                    {
                        this.objectPool.Remove(removeObj);
                        if (!client.IsRegisteredOriginator(removeObj))
                        {
                            this.objectStore.OnDisposing(removeObj);
                            removeObj.Dispose();
                        }
                    }
                }
                catch
                {
                    // Any failure marks the container Aborted and rethrows; the container's own
                    // AbortStoring runs in AbortSaving.
                    this.AbortStoring(dac);
                    throw;
                }
                finally
                {
                    pg.End();
                }
            }
            else
            {
                this.StartStoring(root.Container);
                this.CommitStoring(root.Container);
            }
        }

        /// <summary>
        /// Saves an GlobalStringPool.
        /// </summary>
        /// <param name="lexicon">A Lexicon instance.</param>
        internal void Store(Lexicon lexicon)
        {
            if (!lexicon.ReadOnly)
            {
                // The container is recorded in dacList before the task count is checked, so even a
                // lexicon with nothing to write is committed by CommitSaving.
                this.StartStoring(lexicon.Container);
                var pg = ProgressService.Progress.CreateSubProgress();

                // Pending string pool tasks size the progress; with none, the lexicon is only
                // marked stored, its container marked committed and the pool's change flag
                // cleared.
                int taskCount = this.globalStringPool.Tasks;
                if (taskCount > 0)
                {
                    string statusMessage = String.Format(System.Globalization.CultureInfo.CurrentCulture, ModelResources.StatusSaving, this.objectStore.Solution.DisplayName);
                    pg.Begin(statusMessage, taskCount);
                    try
                    {
                        pg.Progress(0, statusMessage);
                        this.globalStringPool.Store(lexicon.Container, pg);
                        lexicon.Stored();
                        this.CommitStoring(lexicon.Container);
                    }
                    catch
                    {
                        this.AbortStoring(lexicon.Container);
                        throw;
                    }
                    finally
                    {
                        pg.End();
                    }
                }
                else
                {
                    lexicon.Stored();
                    this.CommitStoring(lexicon.Container);
                    this.GlobalStringPool.ClearChanged();
                }
            }
        }
        internal void OnRedo(System.Collections.Generic.ICollection<AutomationObject> createdObjects, System.Collections.Generic.ICollection<AutomationObject> removedObjects)
        {
            // Removals are redone before creations; recreated objects are added to the pool only
            // if missing, so redo never creates a duplicate pool entry.
            foreach (var obj in removedObjects)
            {
                obj.OnRedoRemove();
            }

            foreach (var obj in createdObjects)
            {
                obj.OnRedoCreate();
                if(!this.objectPool.Contains(obj))
                {
                    this.objectPool.Add(obj);
                }
            }
        }
        internal void OnUndo(System.Collections.Generic.ICollection<AutomationObject> createdObjects, System.Collections.Generic.ICollection<AutomationObject> removedObjects)
        {
            // Mirror of OnRedo: removed objects are restored and pooled again first, then created
            // objects leave the pool before their own undo hook runs.
            foreach (var obj in removedObjects)
            {
                obj.OnUndoRemoved();
                if (!this.objectPool.Contains(obj))
                {
                    this.objectPool.Add(obj);
                }
            }

            foreach (var obj in createdObjects)
            {
                this.objectPool.Remove(obj);
                obj.OnUndoCreated();
            }
        }
        internal void OnClosingRoot(AutomationRoot root)
        {
            // Pending references of the root are dropped before its objects leave the pool, so
            // later resolution passes no longer try them.
            this.RemoveUnresolvedReferences(root);
            this.objectPool.OnClosingRoot(root);
        }
        internal void OnCloseDac(IDac container)
        {
            this.globalStringPool.OnCloseDac(container);
            this.objectPool.OnCloseDac(container);
        }
        internal void LoadCompletely(AutomationRoot root)
        {
            // Candidates are gathered before any load, because loading can add objects to the pool
            // being enumerated; only parts whose children were never loaded qualify, and objects
            // added by these loads are not checked again here.
            var stack = new List<AutomationComposite>();
            foreach (var item in this.objectPool[root])
            {
                var container = item as AutomationComposite;
                if (container != null && container.IsPart && container.ChildrenStatus == ChildrenStatus.None)
                {
                    stack.Add(container);
                }
            }

            foreach (var current in stack)
            {
                this.LoadContainer(current);
            }

            root.ConfirmDeepLoading();
        }
        internal void OnLoaded(AutomationRoot root)
        {
            var modules = new List<AutomationModule>();
            // Every pooled object of the root notifies its parent, so a parent with several
            // children receives ChildrenLoaded once per child; modules are gathered for the
            // deep-load step.
            foreach (var obj in this.objectPool[root])
            {
                var parent = obj.Parent;
                if (parent != null)
                {
                    parent.ChildrenLoaded();
                }

                var module = obj as AutomationModule;
                if (module != null)
                {
                    modules.Add(module);
                }
            }

            // Resolution runs after all parents were notified, so pending references can find
            // objects loaded in this pass.
            this.ResolveUnresolvedReferences();

            // With deep loading requested, each module head whose children were never loaded is
            // loaded as well, which continues through LoadContainer and OnLoaded(container).
            if (root.DeepLoadingRequested)
            {
                foreach (var module in modules)
                {
                    if (module.IsModuleHead && module.ChildrenStatus == ChildrenStatus.None)
                    {
                        this.LoadContainer(module);
                    }
                }

                root.ConfirmDeepLoading();
            }
        }

        internal void OnLoaded(AutomationComposite container)
        {
            var modules = new List<AutomationModule>();
            foreach (var obj in this.objectPool[container.Root])
            {
                // Limited to objects whose Part is this container, excluding the container itself.
                if (!ReferenceEquals(obj, container) && ReferenceEquals(obj.Part, container))
                {
                    var parent = obj.Parent;
                    if (parent != null)
                    {
                        parent.ChildrenLoaded();
                    }

                    var module = obj as AutomationModule;
                    if (module != null)
                    {
                        modules.Add(module);
                    }
                }
            }

            this.ResolveUnresolvedReferences();

            // Unlike the root overload, ConfirmDeepLoading is not called here.
            if (container.Root.DeepLoadingRequested)
            {
                foreach (var module in modules)
                {
                    if (module.IsModuleHead && module.ChildrenStatus == ChildrenStatus.None)
                    {
                        this.LoadContainer(module);
                    }
                }
            }
        }

        internal void OnChildrenFinished(AutomationComposite parent)
        {
            Queue<CopyEntry> entries;
            // The entries were queued by RegisterTransient; the first entry sets the mapping: its
            // original's module head, and the level between them, locate the matching ancestor of
            // the copy through MoveUp, and that pair serves every entry of this parent.
            if (this.copiedProxies.TryGetValue(parent, out entries))
            {
                if (entries.Count > 0)
                {
                    var entry = entries.Peek();
                    var originalModuleHead = entry.Original.ModuleHead;
                    var copyModuleHead = entry.Copy.MoveUp(originalModuleHead.GetLevel(entry.Original));
                    while (entries.Count > 0)
                    {
                        entry = entries.Dequeue();
                        // Errors are traced per entry, so one failed resolution does not stop the
                        // rest; the parent's queue is removed afterwards even when it was empty.
                        try
                        {
                            entry.Copy.ResolveReferences(copyModuleHead, originalModuleHead, entry.Original);
                        }
                        catch (Exception ex)
                        {
                            Syritia.ObjectStore.Tracing.TraceError(ex, "Resolving references failed.");
                        }
                    }
                }
                this.copiedProxies.Remove(parent);
            }
        }
        internal void OnDeserialized()
        {
            this.ResolveUnresolvedReferences();
        }

        internal void OnToPersistent(AutomationObject obj, Int32 id)
        {
            // On becoming persistent the pool is updated before the root is told;
            // OnBackToTransient reverses the order, notifying the root first and updating the pool
            // last.
            this.objectPool.OnToPersistent(obj, id);
            obj.Root.OnObjectAssigned(obj);
        }

        internal void OnBackToTransient(AutomationObject obj, Int32 id)
        {
            obj.Root.OnObjectUnassigned(obj);
            this.objectPool.OnBackToTransient(obj, id);
        }

        internal void OnOpenCatalogFailed(Catalog catalog)
        {
            // A catalog that failed to open is taken out of the pool; null is ignored.
            if (catalog != null)
            {
                this.objectPool.Remove(catalog);
            }
        }

        internal void OnOpenProjectFailed(Project project)
        {
            // Same handling for a project that failed to open.
            if (project != null)
            {
                this.objectPool.Remove(project);
            }
        }

        internal bool ContainsObjectPool(AutomationObject obj)
        {
            return this.objectPool.Contains(obj);
        }

        internal void RegisterUnresolvedObjRef(ObjRefBase obj)
        {
            this.unresolvedObjRefs.Add(obj);
        }

        internal void OnSolutionClosed()
        {
            // Empties every cache, queue and pool; registered factories are lost too, so
            // RegisterFactory calls must be made again afterwards.
            this.automationObjectFactories.Clear();
            this.copiedObjects.Clear();
            this.copiedProxies.Clear();
            this.globalStringPool.Clear();
            this.unresolvedObjRefs.Clear();
            this.objectPool.Clear();
        }

        internal void OnDacRegistered(IDac container)
        {
            this.globalStringPool.OnDacRegistered(container);
        }

        internal void Close()
        {
            // Like OnSolutionClosed, but also calls the static DefaultImageAttribute.Clear.
            DefaultImageAttribute.Clear();

            this.objectPool.Clear();
            this.globalStringPool.Clear();

            this.automationObjectFactories.Clear();
            this.unresolvedObjRefs.Clear();
            this.copiedObjects.Clear();
            this.copiedProxies.Clear();
        }

        /// <summary>
        /// Validates all catalogs and projects of the solution as well as the global string pool.
        /// </summary>
        /// <param name="report">A ValidationReport instance.</param>
        internal void Validate(ValidationReport report)
        {
            // Catalogs come first, then projects, and the global string pool is validated once at
            // the end.
            foreach (var catalog in this.ObjectStore.Solution.Catalogs)
            {
                this.OnValidate(report, catalog);
            }

            foreach (var project in this.ObjectStore.Solution.Projects)
            {
                this.OnValidate(report, project);
            }

            this.globalStringPool.Validate(report);
        }

        /// <summary>
        /// Validates an AutomationRoot and its AutomationObjects as well as the global string pool.
        /// </summary>
        /// <param name="root">An AutomationRoot instance.</param>
        internal void Validate(ValidationReport report, AutomationRoot root)
        {
            // A null root skips object validation but still validates the string pool.
            if (root != null)
            {
                this.OnValidate(report, root);
            }

            this.globalStringPool.Validate(report);
        }

        internal void StartSaving()
        {
            // Forgets the containers of any earlier save; it must come before the Store calls of a
            // save, because StartStoring adds each container with Dictionary.Add and a leftover
            // entry for the same container would throw.
            this.dacList.Clear();
        }

        internal void CommitSaving()
        {
            foreach (var item in this.dacList)
            {
                var dac = item.Key;
                // Only containers whose Store run reached CommitStoring are committed; started or
                // aborted ones are left alone, and the list is cleared either way.
                if (item.Value == DacTransactionState.Committed)
                {
                    dac.CommitStoring();
                }
            }
            this.dacList.Clear();
        }

        internal void AbortSaving()
        {
            foreach (var item in this.dacList)
            {
                // Every recorded container is aborted, including those marked Committed, so a
                // failure while saving one root rolls back all of them.
                item.Key.AbortStoring();
            }
            this.dacList.Clear();
        }

        #endregion

        #region Private

        private void OnValidate(ValidationReport report, AutomationRoot root)
        {
            root.Validate(report);

            // Depth-first walk with an explicit stack; children are copied into a list first so
            // that validation may change a container's children without disturbing the loop, and
            // exceptions are reported as errors on the child instead of stopping the walk.
            var stack = new Stack<AutomationComposite>();
            stack.Push(root);
            while (stack.Count > 0)
            {
                var container = stack.Pop();
                foreach (var child in new List<AutomationObject>(container.GetChildren()))
                {
                    try
                    {
                        child.Validate(report);
                    }
                    catch (Exception ex)
                    {
                        report.ReportError(child, ex.Message);
                    }

                    var cont = child as AutomationComposite;
                    if (cont != null)
                    {
                        stack.Push(cont);
                    }
                }
            }

            // Pool check: a null entry is reported against the manager, and an object pooled under
            // this root but pointing to another Root is reported with both roots.
            foreach (var obj in this.objectPool[root])
            {
                if (obj == null)
                {
                    report.ReportError(this, "Object pool contains a null reference.");
                }
                else if (obj.Root != root)
                {
                    report.ReportError(obj, "Assigned to different AutomationRoot instances: {0}, {1}!", obj.Root, root);
                }
            }
        }

        private void StartStoring(IDac container)
        {
            // Dictionary.Add throws if the container is already listed, so each container can be
            // started only once between StartSaving and the next CommitSaving or AbortSaving; its
            // own StartStoring runs only after it has been listed.
            this.dacList.Add(container, DacTransactionState.Started);
            container.StartStoring();
        }

        private void CommitStoring(IDac container)
        {
            // Containers that were never started are ignored; the same holds in AbortStoring.
            if (this.dacList.ContainsKey(container))
            {
                this.dacList[container] = DacTransactionState.Committed;
            }
        }

        private void AbortStoring(IDac container)
        {
            if (this.dacList.ContainsKey(container))
            {
                this.dacList[container] = DacTransactionState.Aborted;
            }
        }

        private void LoadContainer(AutomationComposite container)
        {
            // Double-checked: the status is tested before and inside the lock, so concurrent
            // callers load a container at most once; OnLoaded runs only when Load reports more
            // than zero.
            if (container.ChildrenStatus == ChildrenStatus.None)
            {
                lock (this.loadSyncRoot)
                {
                    var root = container.Root;
                    if (container.ChildrenStatus == ChildrenStatus.None)
                    {
                        if (root.Container.Load(container) > 0)
                        {
                            this.OnLoaded(container);
                        }
                    }
                }
            }
        }

        private void RemoveUnresolvedReferences(AutomationRoot root)
        {
            // The index advances only when nothing was removed, because RemoveAt shifts the next
            // entry into the current slot; e.g. with entries for roots A, A, B and root A, both A
            // entries go at index 0 and B remains.
            int index = 0;
            while (index < this.unresolvedObjRefs.Count)
            {
                if (this.unresolvedObjRefs[index].Root == root)
                {
                    this.unresolvedObjRefs.RemoveAt(index);
                }
                else
                {
                    index++;
                }
            }
        }

        private void ResolveUnresolvedReferences()
        {
            // The depth is raised before the try and lowered in finally, so an exception in
            // DoResolve still restores it; nested calls made from inside DoResolve see depth 2 and
            // return without touching the list being walked.
            this.reentry++;
            try
            {
                if (this.reentry == 1)
                {
                    int index = 0;
                    while (index < this.unresolvedObjRefs.Count)
                    {
                        // Resolved references are removed in place with the same index rule as
                        // RemoveUnresolvedReferences; the others stay for the next pass.
                        if (this.unresolvedObjRefs[index].DoResolve())
                        {
                            this.unresolvedObjRefs.RemoveAt(index);
                        }
                        else
                        {
                            index++;
                        }
                    }
                }
            }
            finally
            {
                this.reentry--;
            }
        }

        private AutomationModule CopyModule(AutomationModule module, Catalog catalog)
        {
            if (module == null)
            {
                throw new ArgumentNullException("module");
            }
            if (catalog == null)
            {
                throw new ArgumentNullException("catalog");
            }
            if (module.ModuleHead == null)
            {
                throw new ArgumentException("Not a module.", "module");
            }

            // Stack must be used herewith, otherwise circular module references may result in a
            // restless loop.
            var types = new Stack<ModuleType>();
            // The chain runs from the module's own type up through BaseType, and popping gives the
            // topmost base first; e.g. Derived based on Base yields Base, then Derived, so a base
            // type exists in the catalog before a type that extends it.
            for (var moduleType = module.ModuleHead.ModuleType; moduleType != null; moduleType = moduleType.BaseType)
            {
                types.Push(moduleType);
            }

            AutomationModule newModule = null;
            var targetAssembly = catalog.GetCatalogAssembly();
            while (types.Count > 0)
            {
                var tmpModuleType = types.Pop();
                var targetModuleAssembly = targetAssembly.GetModuleType(tmpModuleType.Name);
                // Types already present in the catalog assembly under the same name are skipped;
                // if every type in the chain is present, nothing is created and null is returned.
                if (targetModuleAssembly == null)
                {
                    this.copiedObjects.Clear();
                    var type = tmpModuleType.Member;
                    // The module type is copied into the catalog assembly, and its queued pairs
                    // are resolved against it before the module instance is copied.
                    targetModuleAssembly = this.CreateObject(tmpModuleType, catalog, new CopyArguments(tmpModuleType, CopyMode.CopyModule)) as ModuleType;
                    targetAssembly.Add(targetModuleAssembly);

                    while (this.copiedObjects.Count > 0)
                    {
                        var copyEntry = this.copiedObjects.Dequeue();
                        copyEntry.Copy.ResolveReferences(targetModuleAssembly, tmpModuleType, copyEntry.Original);
                    }

                    var folders = new Stack<IFolder>();
                    // The original module's folder path, from the outermost folder down, is
                    // rebuilt in the catalog: missing folders are added with the source's display
                    // name and description, and existing ones are reused.
                    IFolder folder = module.Parent as IFolder;
                    while (folder != null)
                    {
                        folders.Push(folder);
                        folder = folder.Parent as IFolder;
                    }

                    var target = (IFolder)catalog;
                    while (folders.Count > 0)
                    {
                        var f = folders.Pop();
                        if (!target.Contains(f.Name))
                        {
                            target = target.AddFolder(f.Name);
                            target.DisplayName = f.DisplayName;
                            target.Description = f.Description;
                        }
                        else
                        {
                            target = (IFolder)target[f.Name];
                        }
                    }

                    this.copiedObjects.Clear();
                    // The member of the type being copied goes into the rebuilt folder, and its
                    // references are resolved with that member as the original; with several types
                    // in the chain, the last module copied is returned.
                    newModule = this.CreateObject(type, catalog, new CopyArguments(tmpModuleType, CopyMode.CopyModule)) as AutomationModule;
                    target.Add(newModule);
                    while (this.copiedObjects.Count > 0)
                    {
                        var copyEntry = this.copiedObjects.Dequeue();
                        copyEntry.Copy.ResolveReferences(newModule, type, copyEntry.Original);
                    }
                }
            }

            return newModule;
        }
        #endregion

        #region CopyEntry
        // small class, should not be boxed
        private struct CopyEntry
        {            
            /// <summary>
            /// Value type pairing one original with its copy; copying an entry copies both
            /// references, not the objects.
            /// </summary>
            public AutomationObject Original;
            public AutomationObject Copy;

            public CopyEntry(AutomationObject original, AutomationObject copy)
            {
                this.Original = original;
                this.Copy = copy;
            }
        }
        #endregion
        
        #region Events
        /// <summary>
        /// Raised when an IDomainObject interface has no cached factory yet; handlers receive the
        /// context argument of CreateObject through Helper.RaiseEvent and can cancel or change
        /// ActualType.
        /// </summary>
        public event EventHandler<CreatingDomainObjectEventArgs> CreatingDomainObject;
        #endregion
    }
}
