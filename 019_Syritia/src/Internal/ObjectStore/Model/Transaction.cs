/*
 * Records what happens to AutomationObjects during one undoable unit of work. It tracks which
 * objects changed and which of their properties (the originators), which objects were created,
 * removed or renamed, and which objects were replaced by another (an old-to-new override map). The
 * lifecycle runs created, then Start to active, then Commit, which asks each originator for a
 * post-change memento, or Rollback to failed. Destroy releases the mementos, disposes removed
 * objects, clears the logs and lets the command dispose its resources. The ITransaction members
 * derive forward and inverse views from these logs: the inverse views swap the created and removed
 * sets and read the override map backwards, and the changed sets exclude created, removed and
 * overridden objects. Each view has a variant filtered to IDomainObject.
 */
using System;
using System.Collections.Generic;
using Syritia.ObjectStore;
using Syritia.Internal.ObjectStore.Common.Collections;
using Syritia.ObjectStore.Model;
using Syritia.ObjectStore.DomainObjects;

namespace Syritia.Internal.ObjectStore.Model {
    sealed class Transaction : ITransaction {
        
        /// <summary>
        /// Owning domain, which also supplies the ObjectStore used when Destroy disposes removed
        /// objects.
        /// </summary>
        private TransactionDomain domain;
        
        // To make it simpler to read the code
        private ObjectStore objectStore;

        // Keep track of the objects that were renamed, with their old names
        Dictionary<AutomationObject, string> renamedObjects;

        // Used as a log, including the originators that are the roots objects
        private Dictionary<AutomationObject, List<string>> originators = new Dictionary<AutomationObject, List<string>>();
        // List of all the objects that have been removed.
        private Dictionary<AutomationObject, object> removedObjects = new Dictionary<AutomationObject, object>();
        // List of all the objects that have been created
        private Dictionary<AutomationObject, object> createdObjects = new Dictionary<AutomationObject, object>();
        /// <summary>
        /// Maps each replaced object to its current replacement. OnOverride collapses chains, so a
        /// key is the first object replaced and its value is the latest replacement.
        /// </summary>
        private BidirDictionary<AutomationObject, AutomationObject> overridenObjects = new BidirDictionary<AutomationObject, AutomationObject>();
        private string name;
        /// <summary>
        /// Advanced by Start, Commit, Rollback and Destroy. All of these except Destroy check the
        /// current state first and throw InvalidOperationException on a mismatch.
        /// </summary>
        private TransactionState state;

        // The hidden flag can be set by any command that wants to create a transaction, but don't want to
        // show it on the undo/redo queue
        private bool hidden;

        // The command that created this transaction.
        private ICommand command;

        /// <summary>
        /// The transaction takes its name from the command. The command then receives the undo and
        /// redo callbacks and a Dispose call when the transaction is destroyed.
        /// </summary>
        internal Transaction(TransactionDomain domain, ICommand command) {
            if (domain == null) {
                throw new ArgumentNullException("domain");
            }
            if (command == null) {
                throw new ArgumentNullException("command");
            }

            this.domain = domain;
            this.objectStore = domain.ObjectStore;
            this.name = command.CommandName;
            this.command = command;
            this.state = TransactionState.created;
        }

        /// <summary>
        /// A transaction without a command: undo/redo callbacks and the command dispose are
        /// skipped, and IsEmpty can become true.
        /// </summary>
        internal Transaction(TransactionDomain domain, string name) {
            if (domain == null) {
                throw new ArgumentNullException("domain");
            }
            if (name == null) {
                throw new ArgumentNullException("name");
            }

            this.domain = domain;
            this.objectStore = domain.ObjectStore;
            this.name = name;
            this.state = TransactionState.created;
        }

        public TransactionDomain Domain {
            get {
                return this.domain;
            }
        }

        internal TransactionState State {
            get {
                return this.state;
            }
        }

        /// <summary>
        /// These collections are live key views of the internal dictionaries, so they reflect later
        /// changes and are emptied by Destroy.
        /// </summary>
        internal ICollection<AutomationObject> RemovedObjects {
            get {
                return this.removedObjects.Keys;
            }
        }

        internal ICollection<AutomationObject> CreatedObjects {
            get {
                return this.createdObjects.Keys;
            }
        }

        public ICollection<AutomationObject> Originators {
            get {
                return this.originators.Keys;
            }
        }

        public string Name {
            get {
                return this.name;
            }
        }

        public ICommand Command {
            get {
                return this.command;
            }
        }

        internal bool IsEmpty {
            get {
                // A transaction that has a command is never reported empty, even if nothing was
                // recorded.
                return this.originators.Count == 0 && this.removedObjects.Count == 0 && this.createdObjects.Count == 0 && this.overridenObjects.Count == 0 && this.command == null;
            }
        }

        internal bool Hidden {
            get {
                return this.hidden;
            }
            set {
                this.hidden = value;
            }
        }

        public bool IsCreated(AutomationObject obj) {
            return this.createdObjects.ContainsKey(obj);
        }

        /// <summary>
        /// Returns the originators of type T whose recorded property list contains propertyName.
        /// Originators registered with no property changes (a null list) are skipped. Example:
        /// Select&lt;Foo&gt;("Name") returns only Foo originators whose Name changed.
        /// </summary>
        public IList<T> Select<T>(string propertyName) where T : class {
            List<T> list = new List<T>();
            foreach (KeyValuePair<AutomationObject, List<string>> pair in this.originators) {
                T item = pair.Key as T;
                if (item != null && pair.Value != null && pair.Value.Contains(propertyName)) {
                    list.Add(item);                   
                }
            }            
            // The list is wrapped read-only so callers cannot alter the snapshot.
            return list.AsReadOnly();
        }

        public override string ToString() {
            return this.name;
        }

        /// <summary>
        /// Valid only once, from the created state.
        /// </summary>
        internal void Start() {
            if (this.state != TransactionState.created) {
                throw new InvalidOperationException("Invalid state.");
            }
            this.state = TransactionState.active;
        }

        internal void Commit() {
            if (this.state != TransactionState.active) {
                throw new InvalidOperationException("Invalid state.");
            }
            // The state becomes committed before the mementos are built. Each originator then
            // captures its after-change state for redo.
            this.state = TransactionState.committed;
            foreach (AutomationObject obj in this.originators.Keys) {
                obj.CreatePostMemento(this);
            }
        }

        internal void Rollback() {
            // Allowed from active or committed, so a committed transaction can still be marked
            // failed. No mementos are touched here.
            if (this.state != TransactionState.active && this.state != TransactionState.committed) {
                throw new InvalidOperationException("Invalid state.");
            }
            this.state = TransactionState.failed;
        }

        // Free all resources. No further action on the transaction should be done
        internal void Destroy() {
            // Mementos are released before the originator log is cleared, because the loop needs
            // the originator keys.
            foreach (AutomationObject obj in this.originators.Keys) {
                obj.DestroyMemento(this);
            }
            this.originators.Clear();

            ObjectManager objManager = this.objectStore.ObjectManager;
            foreach (AutomationObject obj in this.removedObjects.Keys) {
                // A removed object is disposed only if it is still removed and is not held by the
                // object manager's pool. OnDisposing is raised before Dispose.
                if (obj.IsRemoved && !objManager.ContainsObjectPool(obj)) {
                    this.objectStore.OnDisposing(obj);
                    obj.Dispose();
                }
            }
            this.removedObjects.Clear();
            this.createdObjects.Clear();            
            this.overridenObjects.Clear();
            this.state = TransactionState.destroyed;

            // Give the command the opportunity to dispose any managed resource.
            if (this.command != null) {
                // The command is disposed last, after the transaction has reached the destroyed
                // state.
                this.command.Dispose(this);
            }
        }

        internal void AddOriginator(AutomationObject originator) {
            // Registers the originator with a null property list, meaning no property has been
            // recorded yet. Calling this again for a known originator resets its list to null.
            this.originators[originator] = null;
        }

        internal void OnObjectCreated(AutomationObject obj) {
            // Dictionary.Add throws ArgumentException if the same object is reported as created
            // twice in one transaction.
            this.createdObjects.Add(obj, null);
        }

        internal void OnObjectRemoved(AutomationObject obj) {
            // An object both created and removed in this transaction drops out of the created set
            // and the originator log. It is still recorded as removed below.
            if (this.createdObjects.ContainsKey(obj)) {
                this.createdObjects.Remove(obj);
                // If this was the first time the object was created, just remove the transaction
                // as if it never existed. If not, we have to keep it to allow completeness to the undo action
                this.originators.Remove(obj);
            }
            // A removal is recorded once, even if reported repeatedly.
            if (!this.removedObjects.ContainsKey(obj)) {
                this.removedObjects.Add(obj, null);
            }
            // Any override pair involving the object is dropped, whether the object was the
            // replaced key or the replacing value.
            if (this.overridenObjects.ContainsKey(obj)) {
                this.overridenObjects.Remove(obj);
            }
            if (this.overridenObjects.ContainsValue(obj)) {
                AutomationObject oldObject = this.overridenObjects.ReverseLookup(obj);
                this.overridenObjects.Remove(oldObject);
            }
        }

        internal void OnOverride(AutomationObject oldObj, AutomationObject newObj) {
            // Collapses chains of replacements. If oldObj already replaced A (A to B) and B is now
            // overridden by C, the pair becomes A to C, not B to C. Otherwise a new
            // oldObj-to-newObj pair is stored.
            if (this.overridenObjects.ContainsValue(oldObj)) {
                AutomationObject obj = this.overridenObjects.ReverseLookup(oldObj);
                this.overridenObjects[obj] = newObj;
            } else {
                this.overridenObjects[oldObj] = newObj;
            }
        }

        internal bool ContainsOriginator(AutomationObject originator) {
            return this.originators.ContainsKey(originator);
        }

        /// <summary>
        /// With swapp set, the map is read backwards (replacement to replaced), which is what the
        /// inverse views use.
        /// </summary>
        internal IDictionary<AutomationObject, AutomationObject> GetOverriddenObjects(bool swapp) {
            if (swapp) {
                return this.overridenObjects.BackwardDictionary;
            } else {
                return this.overridenObjects.ForwardDictionary;
            }            
        }

        internal void OnRenamed(AutomationObject obj, string oldName) {
            // The dictionary is created lazily, only when the first rename occurs.
            if (this.renamedObjects == null) {                
                this.renamedObjects = new Dictionary<AutomationObject, string>();
            }
            // Only the first old name is kept. Renames A to B and then B to C store "A", so undo
            // restores the name from before the transaction.
            if (!this.renamedObjects.ContainsKey(obj)) {
                this.renamedObjects.Add(obj, oldName);
            }
        }

        internal IDictionary<AutomationObject, string> GetRenamedObjects() {
            // Returns a copy, which is empty if nothing was renamed, so callers cannot change the
            // internal map.
            IDictionary<AutomationObject, string> dict = new Dictionary<AutomationObject, string>();
            if (this.renamedObjects != null) {
                foreach (KeyValuePair<AutomationObject, string> pair in this.renamedObjects) {
                    dict.Add(pair.Key, pair.Value);
                }
            }
            return dict;
        }

        internal bool IsRenamed(AutomationObject obj) {
            // True only when a rename was recorded and its stored old name is not null.
            return this.renamedObjects != null && this.renamedObjects.ContainsKey(obj) && this.renamedObjects[obj] != null;
        }

        internal string GetOldName(AutomationObject obj) {
            if (this.renamedObjects != null && this.renamedObjects.ContainsKey(obj)) {
                return this.renamedObjects[obj];
            }
            return null;
        }

        #region ICommand members
        /// <summary>
        /// Undo/redo notifications are forwarded only when the transaction was created from a
        /// command.
        /// </summary>
        internal void Redoing() {
            if (this.command != null) {
                this.command.Redoing(this);
            }
        }

        internal void Redone() {
            if (this.command != null) {
                this.command.Redone(this);
            }
        }

        internal void Undone() {
            if (this.command != null) {
                this.command.Undone(this);
            }
        }

        internal void Undoing() {
            if (this.command != null) {
                this.command.Undoing(this);
            }
        }
        #endregion

        internal void OnPropertyChanged(AutomationObject obj, string propertyName) {
            List<string> propertyNames;
            // Properties are recorded only for objects already registered through AddOriginator.
            // Changes on other objects are ignored.
            if (this.originators.TryGetValue(obj, out propertyNames)) {
                // The list is created lazily on the first property change, and each property name
                // is stored once.
                if (propertyNames == null) {
                    propertyNames = new List<string>();
                    this.originators[obj] = propertyNames;
                }
                if (!propertyNames.Contains(propertyName)) {
                    propertyNames.Add(propertyName);
                }
            }
        }

        #region ITransaction members
        ITransactionDomain ITransaction.Domain {
            get {
                return this.domain;
            }
        }

        /// <summary>
        /// Objects changed in place, as seen when undoing. The set excludes created objects,
        /// removed objects, and objects that appear as a replacement in the override map.
        /// </summary>
        ICollection<IObject> ITransaction.GetInverseChangedObjects() {
            Dictionary<IObject, object> objects = new Dictionary<IObject, object>();
            foreach (AutomationObject obj in this.originators.Keys) {
                if (!objects.ContainsKey(obj) && !this.createdObjects.ContainsKey(obj) && !this.removedObjects.ContainsKey(obj) && !this.overridenObjects.ContainsValue(obj)) { 
                    objects.Add(obj, null);
                }
            }
            return objects.Keys;
        }

        /// <summary>
        /// Objects changed in place, as seen when redoing. The set excludes created objects,
        /// removed objects, and objects that were replaced by another.
        /// </summary>
        ICollection<IObject> ITransaction.GetChangedObjects() {
            Dictionary<IObject, object> objects = new Dictionary<IObject, object>();
            foreach (AutomationObject obj in this.originators.Keys) {
                if (!objects.ContainsKey(obj) && !this.createdObjects.ContainsKey(obj) && !this.removedObjects.ContainsKey(obj) && !this.overridenObjects.ContainsKey(obj)) {
                    objects.Add(obj, null);
                }
            }
            return objects.Keys;
        }

        /// <summary>
        /// Undoing recreates what was removed, so this returns the removed objects, except those
        /// that are the replacement side of an override.
        /// </summary>
        ICollection<IObject> ITransaction.GetInverseCreatedObjects() {
            Dictionary<IObject, object> objects = new Dictionary<IObject, object>();
            foreach (AutomationObject obj in this.removedObjects.Keys) {
                if (obj != null && !this.overridenObjects.ContainsValue(obj)) {
                    objects.Add(obj, null);
                }
            }
            return objects.Keys;
        }

        /// <summary>
        /// Objects created by this transaction, excluding those later replaced by another object.
        /// </summary>
        ICollection<IObject> ITransaction.GetCreatedObjects() {
            Dictionary<IObject, object> objects = new Dictionary<IObject, object>();
            foreach (AutomationObject obj in this.createdObjects.Keys) {
                if (obj != null && !this.overridenObjects.ContainsKey(obj)) {
                    objects.Add(obj, null);
                }
            }
            return objects.Keys;
        }

        /// <summary>
        /// Undoing removes what was created, so this returns the created objects, except those that
        /// are the replacement side of an override.
        /// </summary>
        ICollection<IObject> ITransaction.GetInverseRemovedObjects() {
            Dictionary<IObject, object> objects = new Dictionary<IObject, object>();
            foreach (AutomationObject obj in this.createdObjects.Keys) {
                if (obj != null && !this.overridenObjects.ContainsValue(obj)) {
                    objects.Add(obj, null);
                }
            }
            return objects.Keys;
        }

        /// <summary>
        /// Objects removed by this transaction, excluding those recorded as replaced.
        /// </summary>
        ICollection<IObject> ITransaction.GetRemovedObjects() {
            Dictionary<IObject, object> objects = new Dictionary<IObject, object>();
            foreach (AutomationObject obj in this.removedObjects.Keys) {
                if (obj != null && !this.overridenObjects.ContainsKey(obj)) {
                    objects.Add(obj, null);
                }
            }
            return objects.Keys;
        }

        /// <summary>
        /// Copies the override map as replacement-to-original pairs for undo.
        /// </summary>
        IDictionary<IObject, IObject> ITransaction.GetInverseOverridenObjects() {
            Dictionary<IObject, IObject> objects = new Dictionary<IObject, IObject>();

            foreach (KeyValuePair<AutomationObject, AutomationObject> pair in this.GetOverriddenObjects(true)) {
                objects.Add(pair.Key, pair.Value);
            }

            return objects;
        }

        /// <summary>
        /// Copies the override map as original-to-replacement pairs for redo.
        /// </summary>
        IDictionary<IObject, IObject> ITransaction.GetOverridenObjects() {
            Dictionary<IObject, IObject> objects = new Dictionary<IObject, IObject>();
            
            foreach (KeyValuePair<AutomationObject, AutomationObject> pair in this.GetOverriddenObjects(false)) {
                objects.Add(pair.Key, pair.Value);
            }
            
            return objects;
        }

        // Domain object versions
        ICollection<IDomainObject> ITransaction.GetInverseCreatedDomainObjects() {
            // Same selection as GetInverseCreatedObjects, but only objects that implement
            // IDomainObject are kept.
            Dictionary<IDomainObject, object> objects = new Dictionary<IDomainObject, object>();
            foreach (AutomationObject obj in this.removedObjects.Keys) {
                IDomainObject domainObj = obj as IDomainObject;
                if (domainObj != null && !this.overridenObjects.ContainsValue(obj)) {
                    objects.Add(domainObj, null);
                }
            }
            return objects.Keys;
        }

        ICollection<IDomainObject> ITransaction.GetCreatedDomainObjects() {
            Dictionary<IDomainObject, object> objects = new Dictionary<IDomainObject, object>();
            foreach (AutomationObject obj in this.createdObjects.Keys) {
                IDomainObject domainObj = obj as IDomainObject;
                if (domainObj != null && !this.overridenObjects.ContainsKey(obj)) {
                    objects.Add(domainObj, null);
                }
            }
            return objects.Keys;
        }

        ICollection<IDomainObject> ITransaction.GetInverseRemovedDomainObjects() {
            Dictionary<IDomainObject, object> objects = new Dictionary<IDomainObject, object>();
            foreach (AutomationObject obj in this.createdObjects.Keys) {
                IDomainObject domainObj = obj as IDomainObject;
                if (domainObj != null && !this.overridenObjects.ContainsValue(obj)) {
                    objects.Add(domainObj, null);
                }
            }
            return objects.Keys;
        }

        ICollection<IDomainObject> ITransaction.GetRemovedDomainObjects() {
            Dictionary<IDomainObject, object> objects = new Dictionary<IDomainObject, object>();
            foreach (AutomationObject obj in this.removedObjects.Keys) {
                IDomainObject domainObj = obj as IDomainObject;
                if (domainObj != null && !this.overridenObjects.ContainsKey(obj)) {
                    objects.Add(domainObj, null);
                }
            }
            return objects.Keys;
        }

        /// <summary>
        /// Keeps only override pairs where both ends implement IDomainObject. Mixed pairs are
        /// dropped from the domain view.
        /// </summary>
        IDictionary<IDomainObject, IDomainObject> ITransaction.GetInverseOverridenDomainObjects() {
            Dictionary<IDomainObject, IDomainObject> objects = new Dictionary<IDomainObject, IDomainObject>();

            foreach (KeyValuePair<AutomationObject, AutomationObject> pair in this.GetOverriddenObjects(true)) {
                IDomainObject keyDomainObject = pair.Key as IDomainObject;
                IDomainObject valueDomainObject = pair.Value as IDomainObject;
                if (keyDomainObject != null && valueDomainObject != null) {
                    objects.Add(keyDomainObject, valueDomainObject);
                }
            }
            
            return objects;
        }

        IDictionary<IDomainObject, IDomainObject> ITransaction.GetOverridenDomainObjects() {
            Dictionary<IDomainObject, IDomainObject> objects = new Dictionary<IDomainObject, IDomainObject>();

            foreach (KeyValuePair<AutomationObject, AutomationObject> pair in this.GetOverriddenObjects(false)) {
                IDomainObject keyDomainObject = pair.Key as IDomainObject;
                IDomainObject valueDomainObject = pair.Value as IDomainObject;
                if (keyDomainObject != null && valueDomainObject != null) {
                    objects.Add(keyDomainObject, valueDomainObject);
                }
            }
            return objects;
        }

        /// <summary>
        /// Domain-object filter of GetInverseChangedObjects, with the same exclusions.
        /// </summary>
        ICollection<IDomainObject> ITransaction.GetInverseChangedDomainObjects() {
            Dictionary<IDomainObject, object> objects = new Dictionary<IDomainObject, object>();
            foreach (AutomationObject obj in this.originators.Keys) {
                IDomainObject domainObj = obj as IDomainObject;
                if (domainObj != null && !objects.ContainsKey(domainObj) && !this.createdObjects.ContainsKey(obj) && !this.removedObjects.ContainsKey(obj) && !this.overridenObjects.ContainsValue(obj)) {
                    objects.Add(domainObj, null);
                }
            }
            return objects.Keys;
        }

        /// <summary>
        /// Domain-object filter of GetChangedObjects, with the same exclusions.
        /// </summary>
        ICollection<IDomainObject> ITransaction.GetChangedDomainObjects() {
            Dictionary<IDomainObject, object> objects = new Dictionary<IDomainObject, object>();
            foreach (AutomationObject obj in this.originators.Keys) {
                IDomainObject domainObj = obj as IDomainObject;
                if (domainObj != null && !objects.ContainsKey(domainObj) && !this.createdObjects.ContainsKey(obj) && !this.removedObjects.ContainsKey(obj) && !this.overridenObjects.ContainsKey(obj)) {
                    objects.Add(domainObj, null);
                }
            }
            return objects.Keys;
        }

        IList<string> ITransaction.GetChangedProperties(IDomainObject domainObj) {
            List<string> propertyNames;
            AutomationObject obj = domainObj as AutomationObject;
            // Returns the recorded property names as a read-only wrapper over the live list, so
            // later changes show through. The result is an empty list if the argument is not an
            // AutomationObject, is not an originator, or has no recorded properties.
            if (obj != null && this.originators.TryGetValue(obj, out propertyNames)) {
                if (propertyNames != null) {
                    return propertyNames.AsReadOnly();
                }
            }
            return new List<string>().AsReadOnly();
        }

        #endregion
    }
}
