/*
 * Tracks, during one transaction, which persistent containers need rewriting and which parts were
 * removed, each map keyed by InstanceId. Start clears both maps and opens the transaction. Update
 * and Remove throw unless one is open. Commit and Abort both empty the maps and close it, so
 * callers must read ChangedContainers and RemovedContainers before either. Clear resets everything
 * without checking for an open transaction.
 */
using System;
using System.Collections.Generic;

namespace Syritia.Internal.ObjectStore.Data.File {
	internal sealed class ContainerIndex {

		/// <summary>
		/// Parts removed in the current transaction; the indexer write in Remove lets the same part
		/// be removed twice without an exception.
		/// </summary>
		private Dictionary<int, IPersistentObject> removedContainer = new Dictionary<int, IPersistentObject>();
		/// <summary>
		/// Containers to rewrite. Each id appears once: later calls for an already queued id keep
		/// the first object stored.
		/// </summary>
		private Dictionary<int, IPersistentObject> changedContainer = new Dictionary<int, IPersistentObject>();
		private bool transaction;

		public IEnumerable<IPersistentObject> ChangedContainers {
			get {
				// Returns the dictionary's live value view, so Commit, Abort or Clear empty it,
				// and enumerating it while Update or Remove adds an entry throws.
				return changedContainer.Values;
			}
		}

		public IEnumerable<IPersistentObject> RemovedContainers {
			get {
				return removedContainer.Values;
			}
		}

		public void Update(IPersistentObject obj) {
			if (obj == null) {
				throw new ArgumentNullException("obj");
			}
			if (!transaction) {
				throw new InvalidOperationException("No transaction started.");
			}

			// compound entity
			if (obj.Part != null) {

				// root
				if (!changedContainer.ContainsKey(obj.Part.InstanceId)) {
					// When the object has a Part, that Part is queued as the container rather than
					// the Root.
					changedContainer.Add(obj.Part.InstanceId, obj.Part);
				}
				// part
				if (obj.IsPart && !changedContainer.ContainsKey(obj.InstanceId)) {
					// An object that is itself a part is also queued under its own id, alongside
					// its Part.
					changedContainer.Add(obj.InstanceId, obj);
				}
			// root entity
			} else if (!changedContainer.ContainsKey(obj.Root.InstanceId)) {
				// With no Part, the Root is queued, so an update to any object reaches its root
				// container.
				changedContainer.Add(obj.Root.InstanceId, obj.Root);
			}
		}

		public void Remove(IPersistentObject obj) {
			if (obj == null) {
				throw new ArgumentNullException("obj");
			}
			if (!transaction) {
				throw new InvalidOperationException("No transaction started.");
			}

			// part
			if (obj.IsPart) {
				// Only parts are recorded as removed; removing a root object records just its
				// container below.
				removedContainer[obj.InstanceId] = obj;
			}

			// compound entity
			if (obj.Part != null) {
				// The Part that held the removed object is marked changed as well.
				if (!changedContainer.ContainsKey(obj.Part.InstanceId)) {
					changedContainer.Add(obj.Part.InstanceId, obj.Part);
				}
			// root entity
			} else if (!changedContainer.ContainsKey(obj.Root.InstanceId)) {
				changedContainer.Add(obj.Root.InstanceId, obj.Root);
			}
		}

		public void Start() {
			if (transaction) {
				throw new InvalidOperationException("Transaction already in progress.");
			}
			// reset state
			removedContainer.Clear();
			changedContainer.Clear();
			transaction = true;
		}

		public void Commit() {
			if (!transaction) {
				throw new InvalidOperationException("No transaction started.");
			}
			// clear state
			changedContainer.Clear();
			removedContainer.Clear();
			transaction = false;
		}

		public void Abort() {
			if (!transaction) {
				throw new InvalidOperationException("No transaction started.");
			}
			// reset state
			changedContainer.Clear();
			removedContainer.Clear();
			transaction = false;
		}

		public void Clear() {
			transaction = false;
			// reset state
			removedContainer.Clear();
			changedContainer.Clear();
		}
	}
}
