using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

using Syritia.Internal.ObjectStore.Data;
using Syritia.Internal.ObjectStore.Model.Collections;

namespace Syritia.Internal.ObjectStore.Model
{
    /// <summary>
    /// A Pool for all AutomationObjects - this includes persistent objects, so make sure and load only what you need.
    /// </summary>
    internal sealed class ObjectPool : IEnumerable<AutomationObject>
    {
        /// <summary>
        /// Gets a flag indicating if the object is currently pooled.
        /// </summary>
        /// <param name="obj">The object to check.</param>
        /// <returns><c>true</c> if the object is pooled; otherwise, <c>false</c>.</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Most checks are fails")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "Must not throw when null")]
        public bool Contains(AutomationObject obj)
        {
            if (obj == null)
            {
                // A null object is reported as not pooled instead of throwing, so callers can
                // probe any value.
                return false;
            }

            // An object without a root or without a data container cannot have a pool key, so it
            // counts as not pooled.
            AutomationRoot root = obj.Root;
            if (root == null)
            {
                return false;
            }

            if (root.Container == null)
            {
                return false;
            }

            ContainerObjectCollection cocoll;
            // The pool is keyed first by the root's offset; the object must also be present in
            // that offset's collection.
            return dacObjectPools.TryGetValue(root.Offset, out cocoll) && cocoll.Contains(obj);
        }

        /// <summary>
        /// Adds an object to the pool. Typically you want to call
        /// the CreateObject method of the DataCache, invoked from the
        /// constructor of
        /// <see cref="AutomationObject"/>.
        /// </summary>
        /// <param name="obj">The object to add.</param>
        public void Add(AutomationObject obj)
        {
            ContainerObjectCollection cocoll;

            // A collection per offset is created lazily on the first Add, bound to the container
            // of the first object's root.
            if (!dacObjectPools.TryGetValue(obj.Root.Offset, out cocoll))
            {
                cocoll = new ContainerObjectCollection(obj.Root.Container);
                // Add assumes obj and obj.Root are not null; unlike Contains and Remove it does
                // not check them.
                dacObjectPools.Add(obj.Root.Offset, cocoll);
            }

            cocoll.Add(obj);
        }

        /// <summary>
        /// Removes an object from the pool. For internal use only.
        /// This method is called by <see cref="AutomationObject.Remove"/>.
        /// Not for direct usage in the consumer code.
        /// </summary>
        /// <param name="obj">The cs to remove.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="obj"/> is <c>null</c>.</exception>
        /// <exception cref="System.ArgumentException"><paramref name="obj"/> is is not assigned to a data container.</exception>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Most checks are fails")]
        public void Remove(AutomationObject obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }

            if (obj.Root == null)
            {
                throw new ArgumentException("Not assigned to a Root.", "obj");
            }

            if (obj.Root.Container == null)
            {
                throw new ArgumentException("Not assigned to a Data-Container.", "obj");
            }

            short key = obj.Root.Offset;

            // The indexer throws KeyNotFoundException if no object was ever added under this
            // offset.
            ContainerObjectCollection coll = dacObjectPools[key];
            coll.Remove(obj);
            // An empty collection is dropped so that Count, enumeration and OnCloseDac never see
            // stale per-offset entries.
            if (coll.Count == 0)
            {
                dacObjectPools.Remove(key);
            }
        }

        /// <summary>
        /// Gets the object with the specified container instance id pool.
        /// </summary>
        /// <param name="Root">The Root to which the object belongs.</param>
        /// <param name="instanceId">The instance id of the object.</param>
        /// <returns>The object or <c>null</c> of not found.</returns>
        public AutomationObject GetObject(AutomationRoot Root, int instanceId)
        {
            ContainerObjectCollection cocoll;

            // Root must not be null here; a missing offset yields null rather than an exception.
            if (dacObjectPools.TryGetValue(Root.Offset, out cocoll))
            {
                return cocoll[instanceId];
            }

            return null;
        }

        /// <summary>
        /// Gets the object with the specified container instance id pool.
        /// </summary>
        /// <value>The object or <c>null</c> of not found.</value>
        public AutomationObject this[long oid]
        {
            get
            {
                // The 64-bit id is split by machine byte order: the first four bytes give the
                // instance id and the next two the offset. On a little-endian machine, oid
                // 0x0003_0000_0007 gives instance id 7 and offset 3.
                byte[] keyBytes = BitConverter.GetBytes(oid);
                int instanceId = BitConverter.ToInt32(keyBytes, 0);
                short dacOffset = BitConverter.ToInt16(keyBytes, 4);

                ContainerObjectCollection cocoll;
                if (!dacObjectPools.TryGetValue(dacOffset, out cocoll))
                {
                    return null;
                }

                return cocoll[instanceId];
            }
        }

        /// <summary>
        /// Gets a read-only collection of persistent objects belonging to the specified
        /// Root.
        /// </summary>
        /// <value>The collection of persistent objects in the root.</value>
        public ICollection<AutomationObject> this[AutomationRoot root]
        {
            get
            {
                // This throws KeyNotFoundException when nothing from this root's offset is pooled,
                // instead of returning an empty collection.
                return dacObjectPools[root.Offset].GetRootObjects(root);
            }
        }

        /// <summary>
        /// Clears all pooled objects. You might want to call this after committing changes that should be able to roll back,
        /// if you consumer code depends on getting "fresh" instances.
        /// </summary>
        public void Clear()
        {
            // Pooled objects are simply dropped here; no collection is notified, unlike
            // OnCloseDac.
            dacObjectPools.Clear();
        }

        /// <summary>
        /// Called by AutomationRoot when closing a root, releasing pooled objects.
        /// </summary>
        /// <param name="root">The Root that was invalidetd by root.Invalidate.</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Internal method ")]
        public void OnClosingRoot(AutomationRoot root)
        {
            if (root == null)
            {
                throw new ArgumentNullException("root");
            }

            ContainerObjectCollection cocoll;
            if (dacObjectPools.TryGetValue(root.Offset, out cocoll))
            {
                // Objects are released per root, but the offset entry stays even if its collection
                // becomes empty.
                cocoll.OnClosingRoot(root);
            }
        }

        /// <summary>
        /// Called by the AutomationObjectManager before closing the data-container.
        /// </summary>
        /// <param name="container">The CsContainer.</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Internal method ")]
        public void OnCloseDac(IDac container)
        {
            // At most one collection matches a container, so the scan stops after the first match.
            // Returning right after Remove keeps the enumerator from being advanced over a changed
            // dictionary, which would throw.
            foreach (KeyValuePair<short, ContainerObjectCollection> entry in this.dacObjectPools)
            {
                ContainerObjectCollection cocoll = entry.Value;
                // The collection is notified before it is dropped from the dictionary, so it can
                // still reach its objects.
                if (cocoll.Container == container) // Identity intended
                {
                    cocoll.OnDacClosed();
                    this.dacObjectPools.Remove(entry.Key);
                    return;
                }
            }
        }

        /// <summary>
        /// Repositions the specified object to/in the correct mapping after transition to persistenece.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <param name="id">The id.</param>
        public void OnToPersistent(AutomationObject obj, int id)
        {
            // The entry filed under the old id is removed before re-adding, so the object is found
            // under its new id afterwards. The offset must already be pooled.
            var cocoll = dacObjectPools[obj.Root.Offset];
            cocoll.Remove(id);
            cocoll.Add(obj);
        }

        /// <summary>
        /// Repositions the specified object to/in the correct mapping after transition to transient
        /// (eg. discard after a rollback change).
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <param name="id">The old id.</param>
        public void OnBackToTransient(AutomationObject obj, int id)
        {
            var cocoll = dacObjectPools[obj.Root.Offset];
            // Same order as OnToPersistent: the old id is removed first, then the object is filed
            // under its current id.
            cocoll.Remove(id);
            cocoll.Add(obj);
        }

        /// <summary>
        /// Gets the total number of pooled objects.
        /// </summary>
        /// <value>The number of pooled objects.</value>
        public int Count
        {
            get
            {
                int count = 0;
                // This is summed on every call, so the cost grows with the number of offsets.
                foreach (ContainerObjectCollection cocoll in dacObjectPools.Values)
                {
                    count += cocoll.Count;
                }

                return count;
            }
        }

        /// <summary>
        /// Returns an enumerator that iterates through all pooled objects.
        /// MAY NOT be changed while enumerating.
        /// </summary>
        /// <returns>The enumerator.</returns>
        public IEnumerator<AutomationObject> GetEnumerator()
        {
            // The collections are copied into an array first, so the enumerator does not hold the
            // dictionary's own value enumerator.
            ContainerObjectCollection[] entries = new ContainerObjectCollection[dacObjectPools.Count];
            dacObjectPools.Values.CopyTo(entries, 0);
            return new Syritia.Internal.ObjectStore.Model.Collections.ObjectPoolEnumerator(entries);
        }

        /// <summary>
        /// Returns an enumerator that iterates through all pooled objects.
        /// MAY NOT be changed while enumerating.
        /// </summary>
        /// <returns>The enumerator.</returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        private Dictionary<short, ContainerObjectCollection> dacObjectPools = new Dictionary<short, ContainerObjectCollection>();
    }
}
