/*
 * A growable, array-backed list of context menu item configurations that implements ICollection,
 * IList and ICloneable, with static factories for synchronized and read-only wrappers. Live items
 * occupy mArray[0..mCount), and every mutation increments mVersion so that an enumerator can
 * detect changes made during iteration. Growth goes through EnsureCapacity and InternalCapacity,
 * which allocate a larger array and copy the live items into it. Both wrappers subclass this list
 * through the protected Tag constructor, which leaves their own array unallocated. Their
 * overridden members forward to the wrapped list, either under a ReaderWriterLock or by throwing
 * NotSupportedException for writes.
 */
using System;
using System.Collections;

namespace Syritia.UIFramework.Implementation {
	[Serializable]
	public class ContextMenuItemCollectionConfiguration : ICollection, IList, ICloneable {
		/// <summary>
		/// Slot count used by the parameterless constructor, by Clear, by growth from a zero-length
		/// array, and whenever InternalCapacity is set to zero or less.
		/// </summary>
		private const int DEFAULT_CAPACITY = 16;
		/// <summary>
		/// Slots at index mCount and beyond hold no live items; RemoveAt nulls the slot it vacates.
		/// </summary>
		private ContextMenuItemConfiguration[] mArray;
		private int mCount;
		/// <summary>
		/// Excluded from serialization, so a deserialized list starts again at version 0; only
		/// enumerators compare this value.
		/// </summary>
		[NonSerialized]
		private int mVersion;

		// Allow subclasses to avoid our default constructors
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected enum Tag { Default }

		/// <summary>
		/// The returned wrapper shares the given list rather than copying it, so changes made
		/// through either one are visible in both.
		/// </summary>
		public static ContextMenuItemCollectionConfiguration Synchronized(ContextMenuItemCollectionConfiguration list) {
			if(list == null) {
				throw new ArgumentNullException("list");
			}
			return new SyncSyritiaMenuItemCollection(list);
		}

		/// <summary>
		/// Writes through the returned wrapper throw NotSupportedException, but the underlying list
		/// can still be changed directly and those changes show through the wrapper.
		/// </summary>
		public static ContextMenuItemCollectionConfiguration ReadOnly(ContextMenuItemCollectionConfiguration list) {
			if(list == null) {
				throw new ArgumentNullException("list");
			}
			return new ReadOnlySyritiaMenuItemCollection(list);
		}

		public ContextMenuItemCollectionConfiguration() {
			mArray = new ContextMenuItemConfiguration[DEFAULT_CAPACITY];
		}

		/// <summary>
		/// A capacity of 0 is accepted; the first Add then grows the array to DEFAULT_CAPACITY,
		/// because EnsureCapacity treats a zero-length array specially.
		/// </summary>
		public ContextMenuItemCollectionConfiguration(int capacity) {
			mArray = new ContextMenuItemConfiguration[capacity];
		}

		/// <summary>
		/// Item references are shared with the source, not cloned. Because AddRangeInternal grows
		/// on an exact fit, a source of 5 items gives an array of 5, then EnsureCapacity(5) doubles
		/// it to 10. An empty source grows to 16.
		/// </summary>
		public ContextMenuItemCollectionConfiguration(ContextMenuItemCollectionConfiguration itemsConfiguration) {
			if(itemsConfiguration == null) {
				throw new ArgumentNullException("itemsConfiguration");
			}
			mArray = new ContextMenuItemConfiguration[itemsConfiguration.Count];
			AddRangeInternal(itemsConfiguration);
		}

		/// <summary>
		/// Behaves like the collection overload: an array of 3 items ends up with capacity 6, and
		/// an empty array ends up with 16.
		/// </summary>
		public ContextMenuItemCollectionConfiguration(ContextMenuItemConfiguration[] itemsArray) {
			if(itemsArray == null) {
				throw new ArgumentNullException("itemsArray");
			}
			mArray = new ContextMenuItemConfiguration[itemsArray.Length];
			AddRangeInternal(itemsArray);
		}

		// Allow subclasses to avoid our default constructors
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected ContextMenuItemCollectionConfiguration(Tag tag) {
		}

		public virtual int Count {
			get {
				return mCount;
			}
		}

		public virtual void CopyTo(ContextMenuItemConfiguration[] array) {
			this.CopyTo(array, 0);
		}

		/// <summary>
		/// GetUpperBound(0)+1 is the destination length. With a length of 10 and start 4, up to 6
		/// items fit; a 7th item makes this throw ArgumentException.
		/// </summary>
		public virtual void CopyTo(ContextMenuItemConfiguration[] array, int start) {
			if(array == null) {
				throw new ArgumentNullException("array");
			}
			if(mCount > (array.GetUpperBound(0) + 1 - start)) {
				throw new ArgumentException("Destination array was not long enough.");
			}

			Array.Copy(mArray, 0, array, start, mCount);
		}

		// ICollection
		public virtual bool IsSynchronized {
			get {
				// For a plain array this is false, so an unwrapped list reports itself as not
				// synchronized.
				return mArray.IsSynchronized;
			}
		}

		public virtual object SyncRoot {
			get {
				return mArray.SyncRoot;
			}
		}

		/// <summary>
		/// Valid indexes run from 0 to Count-1. The setter increments the version, so replacing an
		/// item also invalidates open enumerators.
		/// </summary>
		public virtual ContextMenuItemConfiguration this[int index] {
			get {
				ValidateIndex(index);
				return mArray[index];
			}
			set {
				ValidateIndex(index);
				++mVersion;
				mArray[index] = value;
			}
		}

		/// <summary>
		/// Returns the index the item was stored at, which is the count before adding: with 3 items
		/// it returns 3 and Count becomes 4.
		/// </summary>
		public virtual int Add(ContextMenuItemConfiguration item) {
			if(mCount == mArray.Length) {
				EnsureCapacity(mCount + 1);
			}

			mArray[mCount] = item;
			mVersion++;
			return mCount++;
		}

		/// <summary>
		/// Allocates a fresh default-size array instead of clearing the old one, which drops every
		/// reference and any larger capacity.
		/// </summary>
		public virtual void Clear() {
			++mVersion;
			mArray = new ContextMenuItemConfiguration[DEFAULT_CAPACITY];
			mCount = 0;
		}

		/// <summary>
		/// Makes a shallow copy whose capacity equals its count. It reads through the virtual Count
		/// and CopyTo, so cloning a wrapper yields a plain list of the wrapped items.
		/// </summary>
		public virtual object Clone() {
			int count = this.Count;
			ContextMenuItemCollectionConfiguration newColl = new ContextMenuItemCollectionConfiguration(count);
			this.CopyTo(newColl.mArray, 0);
			newColl.mCount = count;
			newColl.mVersion = mVersion;
			return newColl;
		}

		/// <summary>
		/// The search calls Equals on each stored item. ContextMenuItemConfiguration as shown does
		/// not override Equals, so this compares references.
		/// </summary>
		public virtual bool Contains(ContextMenuItemConfiguration item) {
			for(int i = 0; i != mCount; ++i) {
				if(mArray[i].Equals(item)) {
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Returns the first matching index in a linear scan, or -1 when nothing matches.
		/// </summary>
		public virtual int IndexOf(ContextMenuItemConfiguration item) {
			for(int i = 0; i != mCount; ++i) {
				if(mArray[i].Equals(item)) {
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Index may equal Count, which appends. Example: for [A,B,C], Insert(1,X) shifts 2 items
		/// right to give [A,X,B,C].
		/// </summary>
		public virtual void Insert(int index, ContextMenuItemConfiguration item) {
			ValidateIndex(index, true); // Sets ArgumentOutOfRangeException.

			if(mCount == mArray.Length) {
				EnsureCapacity(mCount + 1);
			}

			if(index < mCount) {
				Array.Copy(mArray, index, mArray, index + 1, mCount - index);
			}

			mArray[index] = item;
			mCount++;
			mVersion++;
		}

		/// <summary>
		/// Throws when the item is absent instead of ignoring the call.
		/// </summary>
		public virtual void Remove(ContextMenuItemConfiguration item) {
			int i = this.IndexOf(item);
			if(i < 0) {
				throw new ArgumentException("Cannot remove the specified item because it was not found in the specified Collection.");
			}
			mVersion++;
			RemoveAt(i);
		}

		/// <summary>
		/// Example: for [A,B,C,D], RemoveAt(1) sets mCount to 3 and shifts 2 items left, giving
		/// [A,C,D,D]; slot 3 is then cleared below.
		/// </summary>
		public virtual void RemoveAt(int index) {
			ValidateIndex(index); // Sets ArgumentOutOfRangeException.
			mCount--;

			if(index < mCount) {
				Array.Copy(mArray, index + 1, mArray, index, mCount - index);
			}

			// Copies a null over the now-unused last slot so the array stops referencing the item
			// that was shifted out of it.
			ContextMenuItemConfiguration[] temp = new ContextMenuItemConfiguration[1];
			Array.Copy(temp, 0, mArray, mCount, 1);
			mVersion++;
		}

		// IList
		public virtual bool IsFixedSize {
			get {
				return false;
			}
		}

		public virtual bool IsReadOnly {
			get {
				return false;
			}
		}

		// Additional Methods
		public virtual int Capacity {
			get {
				return this.InternalCapacity;
			}
			set {
				this.InternalCapacity = value;
			}
		}

		/// <summary>
		/// Returns the new Count, not the index of the first added item.
		/// </summary>
		public virtual int AddRange(ContextMenuItemCollectionConfiguration itemsConfiguration) {
			return this.AddRangeInternal(itemsConfiguration);
		}

		public virtual int AddRange(ContextMenuItemConfiguration[] itemsArray) {
			return this.AddRangeInternal(itemsArray);
		}

		/// <summary>
		/// On an empty list the target is 0, which InternalCapacity turns into DEFAULT_CAPACITY, so
		/// an empty list still keeps 16 slots.
		/// </summary>
		public virtual void TrimToSize() {
			this.Capacity = mCount;
		}

		// Private Helpers
		private void ValidateIndex(int index) {
			this.ValidateIndex(index, false);
		}

		/// <summary>
		/// With Count 3, reads and removals accept 0 to 2, while Insert, which passes true, also
		/// accepts 3.
		/// </summary>
		private void ValidateIndex(int index, bool allowEqualEnd) {
			int max = (allowEqualEnd) ? (mCount) : (mCount - 1);
			if(index < 0 || index > max) {
				throw new ArgumentOutOfRangeException("index", index, "Index was out of range.  Must be non-negative and less than the size of the collection.");
			}
		}

		/// <summary>
		/// Doubles the current length, but uses min when doubling is not enough: a length of 16
		/// with min 40 gives 40, not 32.
		/// </summary>
		private void EnsureCapacity(int min) {
			int newCapacity = ((mArray.Length == 0) ? DEFAULT_CAPACITY : mArray.Length * 2);
			if(newCapacity < min) {
				newCapacity = min;
			}
			this.InternalCapacity = newCapacity;
		}

		/// <summary>
		/// The &gt;= test grows the array even when the items would exactly fill it.
		/// </summary>
		private int AddRangeInternal(ContextMenuItemCollectionConfiguration x) {
			if(mCount + x.Count >= mArray.Length) {
				EnsureCapacity(mCount + x.Count);
			}
			// Copies through the other list's CopyTo, so a synchronized or read-only wrapper
			// supplies the items of the list it wraps.
			x.CopyTo(mArray, mCount);
			mCount += x.Count;
			mVersion++;
			return mCount;
		}

		private int AddRangeInternal(ContextMenuItemConfiguration[] x) {
			if(mCount + x.Length >= mArray.Length) {
				EnsureCapacity(mCount + x.Length);
			}

			Array.Copy(x, 0, mArray, mCount, x.Length);
			mCount += x.Length;
			mVersion++;
			return mCount;
		}

		/// <summary>
		/// Values below Count are raised to Count. Any other change of size allocates a new array
		/// and copies the live items into it, and zero or less gives DEFAULT_CAPACITY slots.
		/// </summary>
		private int InternalCapacity {
			get {
				return mArray.Length;
			}
			set {
				if(value < mCount) {
					value = mCount;
				}

				if(value != mArray.Length) {
					if(value > 0) {
						ContextMenuItemConfiguration[] newArray = new ContextMenuItemConfiguration[value];
						Array.Copy(mArray, newArray, mCount);
						mArray = newArray;
					}
					else {
						mArray = new ContextMenuItemConfiguration[DEFAULT_CAPACITY];
					}
				}
			}
		}

		// ICollection
		void ICollection.CopyTo(Array array, int start) {
			// Casts the array, so an array of any other element type throws InvalidCastException.
			this.CopyTo((ContextMenuItemConfiguration[]) array, start);
		}

		// IList
		object IList.this[int i] {
			// The untyped IList members cast their argument, so a value of another type throws
			// InvalidCastException, while null passes through.
			get {
				return this[i];
			}
			set {
				this[i] = (ContextMenuItemConfiguration) value;
			}
		}

		int IList.Add(object x) {
			return this.Add((ContextMenuItemConfiguration) x);
		}

		bool IList.Contains(object x) {
			return this.Contains((ContextMenuItemConfiguration) x);
		}

		int IList.IndexOf(object x) {
			return this.IndexOf((ContextMenuItemConfiguration) x);
		}

		void IList.Insert(int pos, object x) {
			this.Insert(pos, (ContextMenuItemConfiguration) x);
		}

		void IList.Remove(object x) {
			this.Remove((ContextMenuItemConfiguration) x);
		}

		void IList.RemoveAt(int pos) {
			this.RemoveAt(pos);
		}

		// IEnumerable
		public IEnumerator GetEnumerator() {
			// GetEnumerator is not virtual; on a wrapper it reads items through the wrapper's
			// overridden indexer and Count.
			return new Enumerator(this);
		}

		// Nested enumerator class
		private class Enumerator : IEnumerator {
			private ContextMenuItemCollectionConfiguration m_collection;
			private int m_index;
			/// <summary>
			/// Version seen when the enumerator was created; it is compared on every MoveNext.
			/// </summary>
			private int m_version;

			internal Enumerator(ContextMenuItemCollectionConfiguration tc) {
				m_collection = tc;
				m_index = -1;
				m_version = tc.mVersion;
			}

			/// <summary>
			/// Reads go through the indexer, so reading Current before the first MoveNext or after
			/// the end throws ArgumentOutOfRangeException.
			/// </summary>
			public ContextMenuItemConfiguration Current {
				get {
					return m_collection[m_index];
				}
			}

			// IEnumerator
			public bool MoveNext() {
				// The version check comes before advancing. Reset only rewinds the index and keeps
				// the old snapshot, so it cannot recover after a modification.
				if(m_version != m_collection.mVersion) {
					throw new InvalidOperationException("Collection was modified; enumeration operation may not execute.");
				}

				++m_index;
				return ((m_index < m_collection.Count) ? true : false);
			}

			public void Reset() {
				m_index = -1;
			}

			// IEnumerator
			object IEnumerator.Current {
				get {
					return Current;
				}
			}
		}

		// Nested Thread-Safe Wrapper class
		[Serializable]
		private class SyncSyritiaMenuItemCollection : ContextMenuItemCollectionConfiguration, System.Runtime.Serialization.IDeserializationCallback {
			/// <summary>
			/// Lock acquisitions wait without a time limit.
			/// </summary>
			private const int timeout = System.Threading.Timeout.Infinite; // Infinite
			private ContextMenuItemCollectionConfiguration collection;
			/// <summary>
			/// A ReaderWriterLock is not serialized, so OnDeserialization creates a new one.
			/// </summary>
			[NonSerialized]
			private System.Threading.ReaderWriterLock rwLock;

			internal SyncSyritiaMenuItemCollection(ContextMenuItemCollectionConfiguration list)
				: base(ContextMenuItemCollectionConfiguration.Tag.Default) {
				rwLock = new System.Threading.ReaderWriterLock();
				this.collection = list;
			}

			void System.Runtime.Serialization.IDeserializationCallback.OnDeserialization(object sender) {
				rwLock = new System.Threading.ReaderWriterLock();
			}

			/// <summary>
			/// Reads take the reader lock, so several can run at once; mutators take the writer
			/// lock for exclusive access. Each try/finally releases the lock even when the wrapped
			/// call throws.
			/// </summary>
			public override void CopyTo(ContextMenuItemConfiguration[] array) {
				rwLock.AcquireReaderLock(timeout);
				try {
					collection.CopyTo(array);
				}
				finally {
					rwLock.ReleaseReaderLock();
				}
			}

			public override void CopyTo(ContextMenuItemConfiguration[] array, int start) {
				rwLock.AcquireReaderLock(timeout);
				try {
					collection.CopyTo(array, start);
				}
				finally {
					rwLock.ReleaseReaderLock();
				}
			}

			public override int Count {
				get {
					int count = 0;
					rwLock.AcquireReaderLock(timeout);
					try {
						count = collection.Count;
					}
					finally {
						rwLock.ReleaseReaderLock();
					}
					return count;
				}
			}

			/// <summary>
			/// Always reports true, whatever the wrapped list reports.
			/// </summary>
			public override bool IsSynchronized {
				get {
					return true;
				}
			}

			/// <summary>
			/// SyncRoot, IsFixedSize and IsReadOnly are read without taking the lock.
			/// </summary>
			public override object SyncRoot {
				get {
					return collection.SyncRoot;
				}
			}

			public override ContextMenuItemConfiguration this[int i] {
				get {
					rwLock.AcquireReaderLock(timeout);
					try {
						return (collection[i]);
					}
					finally {
						rwLock.ReleaseReaderLock();
					}
				}
				set {
					rwLock.AcquireWriterLock(timeout);
					try {
						collection[i] = value;
					}
					finally {
						rwLock.ReleaseWriterLock();
					}
				}
			}

			public override int Add(ContextMenuItemConfiguration x) {
				int retVal = 0;
				rwLock.AcquireWriterLock(timeout);
				try {
					retVal = collection.Add(x);
				}
				finally {
					rwLock.ReleaseWriterLock();
				}
				return retVal;
			}

			public override void Clear() {
				rwLock.AcquireWriterLock(timeout);
				try {
					collection.Clear();
				}
				finally {
					rwLock.ReleaseWriterLock();
				}
			}

			public override bool Contains(ContextMenuItemConfiguration x) {
				bool retVal = false;
				rwLock.AcquireReaderLock(timeout);
				try {
					retVal = collection.Contains(x);
				}
				finally {
					rwLock.ReleaseReaderLock();
				}
				return retVal;
			}

			public override int IndexOf(ContextMenuItemConfiguration x) {
				int retVal = 0;
				rwLock.AcquireReaderLock(timeout);
				try {
					retVal = collection.IndexOf(x);
				}
				finally {
					rwLock.ReleaseReaderLock();
				}
				return retVal;
			}

			public override void Insert(int pos, ContextMenuItemConfiguration x) {
				rwLock.AcquireWriterLock(timeout);
				try {
					collection.Insert(pos, x);
				}
				finally {
					rwLock.ReleaseWriterLock();
				}
			}

			public override void Remove(ContextMenuItemConfiguration x) {
				rwLock.AcquireWriterLock(timeout);
				try {
					collection.Remove(x);
				}
				finally {
					rwLock.ReleaseWriterLock();
				}
			}

			public override void RemoveAt(int pos) {
				rwLock.AcquireWriterLock(timeout);
				try {
					collection.RemoveAt(pos);
				}
				finally {
					rwLock.ReleaseWriterLock();
				}
			}


			public override bool IsFixedSize {
				get {
					return collection.IsFixedSize;
				}
			}

			public override bool IsReadOnly {
				get {
					return collection.IsReadOnly;
				}
			}

			public override int Capacity {
				get {
					int retVal = 0;
					rwLock.AcquireReaderLock(timeout);
					try {
						retVal = collection.Capacity;
					}
					finally {
						rwLock.ReleaseReaderLock();
					}
					return retVal;
				}
				set {
					rwLock.AcquireWriterLock(timeout);
					try {
						collection.Capacity = value;
					}
					finally {
						rwLock.ReleaseWriterLock();
					}
				}
			}

			public override int AddRange(ContextMenuItemCollectionConfiguration x) {
				int retVal = 0;
				rwLock.AcquireWriterLock(timeout);
				try {
					retVal = collection.AddRange(x);
				}
				finally {
					rwLock.ReleaseWriterLock();
				}
				return retVal;
			}

			public override int AddRange(ContextMenuItemConfiguration[] x) {
				int retVal = 0;
				rwLock.AcquireWriterLock(timeout);
				try {
					retVal = collection.AddRange(x);
				}
				finally {
					rwLock.ReleaseWriterLock();
				}
				return retVal;
			}
		}

		// Nested Thread-Safe ReadOnly Wrapper class
		private class ReadOnlySyritiaMenuItemCollection : ContextMenuItemCollectionConfiguration {
			/// <summary>
			/// Reads forward to this list without any locking of their own, and every mutator
			/// throws NotSupportedException.
			/// </summary>
			private ContextMenuItemCollectionConfiguration m_collection;

			internal ReadOnlySyritiaMenuItemCollection(ContextMenuItemCollectionConfiguration list)
				: base(ContextMenuItemCollectionConfiguration.Tag.Default) {
				m_collection = list;
			}

			public override void CopyTo(ContextMenuItemConfiguration[] array) {
				m_collection.CopyTo(array);
			}

			public override void CopyTo(ContextMenuItemConfiguration[] array, int start) {
				m_collection.CopyTo(array, start);
			}

			public override int Count {
				get {
					return m_collection.Count;
				}
			}

			public override bool IsSynchronized {
				get {
					return m_collection.IsSynchronized;
				}
			}

			public override object SyncRoot {
				get {
					return m_collection.SyncRoot;
				}
			}

			public override ContextMenuItemConfiguration this[int i] {
				get {
					return m_collection[i];
				}
				set {
					throw new NotSupportedException("This is a Read Only Collection and can not be modified");
				}
			}

			public override int Add(ContextMenuItemConfiguration x) {
				throw new NotSupportedException("This is a Read Only Collection and can not be modified");
			}

			public override void Clear() {
				throw new NotSupportedException("This is a Read Only Collection and can not be modified");
			}

			public override bool Contains(ContextMenuItemConfiguration x) {
				return m_collection.Contains(x);
			}

			public override int IndexOf(ContextMenuItemConfiguration x) {
				return m_collection.IndexOf(x);
			}

			public override void Insert(int pos, ContextMenuItemConfiguration x) {
				throw new NotSupportedException("This is a Read Only Collection and can not be modified");
			}

			public override void Remove(ContextMenuItemConfiguration x) {
				throw new NotSupportedException("This is a Read Only Collection and can not be modified");
			}

			public override void RemoveAt(int pos) {
				throw new NotSupportedException("This is a Read Only Collection and can not be modified");
			}

			/// <summary>
			/// Always reports a fixed size and read-only, whatever the wrapped list reports.
			/// </summary>
			public override bool IsFixedSize {
				get {
					return true;
				}
			}

			public override bool IsReadOnly {
				get {
					return true;
				}
			}

			public override int Capacity {
				get {
					return (m_collection.Capacity);
				}
				set {
					throw new NotSupportedException("This is a Read Only Collection and can not be modified");
				}
			}

			public override int AddRange(ContextMenuItemCollectionConfiguration x) {
				throw new NotSupportedException("This is a Read Only Collection and can not be modified");
			}

			public override int AddRange(ContextMenuItemConfiguration[] x) {
				throw new NotSupportedException("This is a Read Only Collection and can not be modified");
			}
		}
	}
}
