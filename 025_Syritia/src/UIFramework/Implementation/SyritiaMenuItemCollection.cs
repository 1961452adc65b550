/*
 * Stores SyritiaMenuItem references in a growable array: the live items are the first mCount slots
 * and the rest is spare capacity, which doubles on demand when it runs out. Every mutation bumps a
 * version counter, and the nested enumerator compares that counter to fail fast if the list
 * changes while it is being walked. The static Synchronized and ReadOnly factories return
 * subclasses that hold another instance and override each public member to forward to it, either
 * under a reader/writer lock or by throwing NotSupportedException on writes. Those wrappers are
 * built through a protected Tag constructor that leaves the base class's own array unallocated, so
 * their data lives only in the wrapped instance.
 */
using System;
using System.Collections;
using System.Threading;
using System.ComponentModel;

namespace Syritia.UIFramework.Implementation
{
    /// <summary>
    /// A strongly-typed collection of <see cref="SyritiaMenuItem"/> objects.
    /// </summary>
    [Serializable]
    public class SyritiaMenuItemCollection : ICollection, IList, ICloneable
    {
        #region Constants

        /// <summary>
        /// Starting array length for the parameterless constructor, for Clear, and for growth from
        /// an empty array.
        /// </summary>
        private const int DEFAULT_CAPACITY = 16;

        #endregion Constants

        #region Fields

        /// <summary>
        /// Backing storage; only indices 0 to mCount-1 hold items, and its length is the Capacity
        /// reported to callers.
        /// </summary>
        private SyritiaMenuItem[] mArray;
        /// <summary>
        /// Number of live items, and so also the index where the next Add writes.
        /// </summary>
        private int mCount=0;
        /// <summary>
        /// Change stamp checked by the enumerator; because it is not serialized, a deserialized
        /// instance restarts it at 0.
        /// </summary>
        [NonSerialized]
        private int mVersion=0;

        #endregion Fields

        #region Convenience Methods

        /// <summary>
        /// Creates a synchronized (thread-safe) wrapper for a SyritiaMenuItemCollection instance.
        /// </summary>
        public static SyritiaMenuItemCollection Synchronized(SyritiaMenuItemCollection list)
        {
            if (list == null)
            {
                throw new ArgumentNullException("list");
            }
            // The wrapper shares the given list rather than copying it, so writes made directly on
            // that list are still visible through the wrapper, just without its lock.
            return new SyncSyritiaMenuItemCollection(list);
        }

        /// <summary>
        /// Creates a read-only wrapper for a SyritiaMenuItemCollection instance.
        /// </summary>
        public static SyritiaMenuItemCollection ReadOnly(SyritiaMenuItemCollection list)
        {
            if (list == null)
            {
                throw new ArgumentNullException("list");
            }
            // The wrapper is a view over the given list, not a snapshot: later changes made
            // through the original reference show through it.
            return new ReadOnlySyritiaMenuItemCollection(list);
        }

        #endregion

        #region Enumerator

        /// <summary>
        /// Forward-only cursor that starts before the first item and reads through the collection's
        /// indexer, so Current throws ArgumentOutOfRangeException when it is positioned outside 0
        /// to Count-1.
        /// </summary>
        private class Enumerator : IEnumerator
        {
            #region Constructors

            internal Enumerator(SyritiaMenuItemCollection tc)
            {
                m_collection = tc;
                m_index = -1;
                // Stores the version at creation time; MoveNext compares it on each call to detect
                // changes to the list.
                m_version = tc.mVersion;
            }
            #endregion

            #region IEnumerator

            public SyritiaMenuItem Current
            {
                get { return m_collection[m_index]; }
            }

            public bool MoveNext()
            {
                // Any Add, Insert, Remove, set or Clear after this enumerator was made changes
                // mVersion, so the next MoveNext throws instead of reading shifted items.
                if (m_version != m_collection.mVersion)
                {
                    throw new InvalidOperationException("Collection was modified; enumeration operation may not execute.");
                }

                ++m_index;

                // The index is advanced before this test, so with Count 3 the calls return true,
                // true, true, then false with m_index at 3.
                return (m_index < m_collection.Count) ? true : false;
            }

            public void Reset()
            {
                // Only the position is rewound; the stored version stays as it was when the
                // enumerator was created.
                m_index = -1;
            }

            object IEnumerator.Current
            {
                get { return Current; }
            }

            #endregion

            #region Fields

            private SyritiaMenuItemCollection m_collection;
            private int m_index;
            private int m_version;

            #endregion Fields
        }

        #endregion Enumerator

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the SyritiaMenuItemCollection class
        /// that is empty and has the default initial capacity.
        /// </summary>
        public SyritiaMenuItemCollection()
        {
            // Array length 16, count 0; the first 16 Adds need no reallocation.
            mArray = new SyritiaMenuItem[DEFAULT_CAPACITY];
        }

        /// <summary>
        /// Initializes a new instance of the SyritiaMenuItemCollection class
        /// that has the specified initial capacity.
        /// </summary>
        /// <param name="capacity"> The number of elements that the new SyritiaMenuItemCollection is initially capable of storing.</param>
        public SyritiaMenuItemCollection(int capacity)
        {
            // A capacity of 0 is allowed; EnsureCapacity then grows straight to DEFAULT_CAPACITY
            // on the first Add.
            mArray = new SyritiaMenuItem[capacity];
        }

        /// <summary>
        /// Initializes a new instance of the SyritiaMenuItemCollection class
        /// that contains elements copied from the specified source.
        /// </summary>
        /// <param name="itemCollection">SyritiaMenuItemCollection to copy from</param>
        public SyritiaMenuItemCollection(SyritiaMenuItemCollection itemCollection)
        {
            if (itemCollection == null)
            {
                throw new ArgumentNullException("itemCollection");
            }
            // The array is sized exactly to the source count, so the copy fills it without any
            // growth.
            mArray = new SyritiaMenuItem[itemCollection.Count];
            AddRangeInternal(itemCollection);
        }

        /// <summary>
        /// Initializes a new instance of the SyritiaMenuItemCollection class
        /// that contains elements copied from the specified array.
        /// </summary>
        /// <param name="itemArray">SyritiaMenuItem array to copy from</param>
        public SyritiaMenuItemCollection(SyritiaMenuItem[] itemArray)
        {
            if (itemArray == null)
            {
                throw new ArgumentNullException("itemArray");
            }
            // Exact-fit allocation for the source elements; the array's items are copied, not
            // referenced, so later changes to itemArray do not affect this list.
            mArray = new SyritiaMenuItem[itemArray.Length];
            AddRangeInternal(itemArray);
        }

        /// <summary>
        /// Marker type whose only job is to select the protected constructor below.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected enum Tag
        {
            Default
        }

        /// <summary>
        /// Leaves mArray null and mCount 0, so only a subclass that overrides the members it needs
        /// can use this constructor.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected SyritiaMenuItemCollection(Tag tag)
        {
        }

        #endregion Constructors

        #region CopyTo

        public virtual int Count
        {
            get
            {
                return mCount;
            }
        }

        public virtual void CopyTo(SyritiaMenuItem[] array)
        {
            this.CopyTo(array, 0);
        }

        public virtual void CopyTo(SyritiaMenuItem[] array, int start)
        {
            if (array == null)
            {
                throw new ArgumentNullException("array");
            }
            // Checks that slots from start to the end of the destination hold every item: for a
            // length-10 array, start 4 and 7 items, 10-4=6 is less than 7, so this throws.
            if (mCount > array.GetUpperBound(0) + 1 - start)
            {
                throw new System.ArgumentException("Destination array was not long enough.");
            }

            // Copies only the live items, never the spare capacity.
            Array.Copy(mArray, 0, array, start, mCount);
        }

        #endregion CopyTo

        #region Value Access

        public virtual bool IsSynchronized
        {
            get { return mArray.IsSynchronized; }
        }

        public virtual object SyncRoot
        {
            get { return mArray.SyncRoot; }
        }

        /// <summary>
        /// Both the getter and setter accept only 0 to Count-1; writing at index Count throws
        /// rather than appending.
        /// </summary>
        public virtual SyritiaMenuItem this[int index]
        {
            get
            {
                ValidateIndex(index);
                return mArray[index];
            }
            set
            {
                ValidateIndex(index);
                // Replacing an item counts as a modification, so any open enumerator fails on its
                // next step.
                ++mVersion;
                mArray[index] = value;
            }
        }

        #endregion Value Access

        #region Add

        /// <summary>
        /// Returns the index the item was stored at, which is the count before the add.
        /// </summary>
        public virtual int Add(SyritiaMenuItem item)
        {
            // Grows only when the array is full; with length 16 and count 16, EnsureCapacity(17)
            // doubles the length to 32.
            if (mCount == mArray.Length)
            {
                EnsureCapacity(mCount + 1);
            }

            mArray[mCount] = item;
            mVersion++;

            // Post-increment hands back the old count, for example 0 for the first item added.
            return mCount++;
        }

        #endregion Add

        #region Clear

        public virtual void Clear()
        {
            ++mVersion;

            // Swapping in a fresh 16-slot array both empties the list and releases any larger
            // buffer, so Capacity returns to 16 after Clear.
            mArray = new SyritiaMenuItem[DEFAULT_CAPACITY];

            mCount = 0;
        }

        #endregion Clear

        #region Clone

        /// <summary>
        /// Shallow copy: the new list holds the same item references in an exactly sized array,
        /// with capacity equal to Count.
        /// </summary>
        public virtual object Clone()
        {
            SyritiaMenuItemCollection newColl = new SyritiaMenuItemCollection(Count);
            // Writes straight into the clone's backing array, which was sized to Count by the
            // constructor above.
            CopyTo(newColl.mArray, 0);
            // Valid because the clone's array length equals this list's Count; for an empty list
            // both are 0.
            newColl.mCount = newColl.mArray.Length;
            // The clone starts from the source's version number but is tracked on its own from
            // then on.
            newColl.mVersion = mVersion;

            return newColl;
        }

        #endregion Clone

        #region Contains

        public virtual bool Contains(SyritiaMenuItem item)
        {
            // Linear scan of live items only, using the stored item's Equals with the argument;
            // the first match ends the search.
            for (int i = 0; i != mCount; ++i)
            {
                if (mArray[i].Equals(item))
                {
                    return true;
                }
            }
            return false;
        }

        #endregion Contains

        #region IndexOf

        /// <summary>
        /// Returns the lowest matching index, so with duplicates the earliest occurrence is found;
        /// -1 means no match.
        /// </summary>
        public virtual int IndexOf(SyritiaMenuItem item)
        {
            for (int i = 0; i != mCount; ++i)
            {
                if (mArray[i].Equals(item))
                {
                    return i;
                }
            }
            return -1;
        }

        #endregion IndexOf

        #region Insert

        public virtual void Insert(int index, SyritiaMenuItem item)
        {
            // Passing true lets index equal Count, which makes Insert at the end behave like Add.
            ValidateIndex(index, true); // allow add

            // Capacity is ensured before shifting so that the copy below has room for the extra
            // slot.
            if (mCount == mArray.Length)
            {
                EnsureCapacity(mCount + 1);
            }

            // Inserting at Count needs no shift; otherwise, with count 4 and index 1, items 1 to 3
            // are copied up to 2 to 4 and slot 1 is then overwritten.
            if (index < mCount)
            {
                Array.Copy(mArray, index, mArray, index + 1, mCount - index);
            }

            mArray[index] = item;
            mCount++;
            mVersion++;
        }

        #endregion Insert

        #region Remove

        public virtual void Remove(SyritiaMenuItem item)
        {
            // Removes the first match only, located by the same Equals scan as IndexOf.
            int i = IndexOf(item);
            if (i < 0)
                throw new ArgumentException("Cannot remove the specified item because it was not found in the specified Collection.");

            // Together with RemoveAt's own increment the version moves by two here, which still
            // invalidates enumerators the same way.
            mVersion++;
            RemoveAt(i);
        }

        #endregion Remove

        #region RemoveAt

        public virtual void RemoveAt(int index)
        {
            // Validation runs before mCount is lowered, so the index is checked against the count
            // as it was before removal.
            ValidateIndex(index);

            // After this, mCount is the index of the last slot that still holds data from before
            // the removal.
            mCount--;

            // With count 5 and index 2, mCount becomes 4 and 2 items move from 3 and 4 down to 2
            // and 3; removing the last item skips the copy.
            if (index < mCount)
            {
                Array.Copy(mArray, index + 1, mArray, index, mCount - index);

            }

            // We can't set the deleted entry equal to null, because it might be a value type.
            // Instead, we'll create an empty single-element array of the right type and copy it
            // over the entry we want to erase.
            SyritiaMenuItem[] temp = new SyritiaMenuItem[1];
            // Clears the now-unused slot at the old end so the array no longer holds a reference
            // to the moved item.
            Array.Copy(temp, 0, mArray, mCount, 1);
            mVersion++;
        }

        #endregion

        #region List Size

        public virtual bool IsFixedSize
        {
            get { return false; }
        }

        public virtual bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// Setting a value below Count is raised to Count, and setting 0 allocates
        /// DEFAULT_CAPACITY; see InternalCapacity.
        /// </summary>
        public virtual int Capacity
        {
            get { return this.InternalCapacity; }
            set { this.InternalCapacity = value; }
        }

        /// <summary>
        /// Returns the new total count, not an index, unlike Add.
        /// </summary>
        public virtual int AddRange(SyritiaMenuItemCollection itemCollection)
        {
            return AddRangeInternal(itemCollection);
        }

        public virtual int AddRange(SyritiaMenuItem[] itemArray)
        {
            return AddRangeInternal(itemArray);
        }

        /// <summary>
        /// Shrinks the array to the live count; for an empty list InternalCapacity allocates 16
        /// slots rather than zero.
        /// </summary>
        public virtual void TrimToSize()
        {
            this.Capacity = mCount;
        }

        #endregion List Size

        #region Private Helpers

        /// <summary>
        /// Read view that forwards reads to m_collection and throws NotSupportedException from
        /// every write member it overrides.
        /// </summary>
        private class ReadOnlySyritiaMenuItemCollection : SyritiaMenuItemCollection
        {
            /// <summary>
            /// The base Tag constructor leaves this object's own array null; all data comes from
            /// m_collection.
            /// </summary>
            internal ReadOnlySyritiaMenuItemCollection(SyritiaMenuItemCollection list) : base(Tag.Default)
            {
                m_collection = list;
            }

            public override void CopyTo(SyritiaMenuItem[] array)
            {
                m_collection.CopyTo(array);
            }

            public override void CopyTo(SyritiaMenuItem[] array, int start)
            {
                m_collection.CopyTo(array, start);
            }

            public override int Count
            {
                get
                {
                    return m_collection.Count;
                }
            }

            public override bool IsSynchronized
            {
                get { return m_collection.IsSynchronized; }
            }

            public override object SyncRoot
            {
                get { return m_collection.SyncRoot; }
            }

            /// <summary>
            /// Reads go through the inner list's index checks; any write through this indexer
            /// throws.
            /// </summary>
            public override SyritiaMenuItem this[int i]
            {
                get { return m_collection[i]; }
                set { throw new NotSupportedException("This is a Read Only Collection and can not be modified"); }
            }

            public override int Add(SyritiaMenuItem x)
            {
                throw new NotSupportedException("This is a Read Only Collection and can not be modified");
            }

            public override void Clear()
            {
                throw new NotSupportedException("This is a Read Only Collection and can not be modified");
            }

            public override bool Contains(SyritiaMenuItem x)
            {
                return m_collection.Contains(x);
            }

            public override int IndexOf(SyritiaMenuItem x)
            {
                return m_collection.IndexOf(x);
            }

            public override void Insert(int pos, SyritiaMenuItem x)
            {
                throw new NotSupportedException("This is a Read Only Collection and can not be modified");
            }

            public override void Remove(SyritiaMenuItem x)
            {
                throw new NotSupportedException("This is a Read Only Collection and can not be modified");
            }

            public override void RemoveAt(int pos)
            {
                throw new NotSupportedException("This is a Read Only Collection and can not be modified");
            }

            /// <summary>
            /// Reports fixed size and read-only so IList consumers can tell ahead of time that
            /// writes will be refused.
            /// </summary>
            public override bool IsFixedSize
            {
                get { return true; }
            }

            public override bool IsReadOnly
            {
                get { return true; }
            }

            public override int Capacity
            {
                get { return m_collection.Capacity; }
                set { throw new NotSupportedException("This is a Read Only Collection and can not be modified"); }
            }

            public override int AddRange(SyritiaMenuItemCollection x)
            {
                throw new NotSupportedException("This is a Read Only Collection and can not be modified");
            }

            public override int AddRange(SyritiaMenuItem[] x)
            {
                throw new NotSupportedException("This is a Read Only Collection and can not be modified");
            }

            private SyritiaMenuItemCollection m_collection;
        }

        /// <summary>
        /// Thread-safe wrapper: reads take a shared reader lock and writes take an exclusive writer
        /// lock, always released in a finally block.
        /// </summary>
        [Serializable]
            private class SyncSyritiaMenuItemCollection : SyritiaMenuItemCollection, System.Runtime.Serialization.IDeserializationCallback
        {
            /// <summary>
            /// ReaderWriterLock treats an infinite timeout as "wait until available". If the lock
            /// is held elsewhere, the acquire blocks until it is released.
            /// </summary>
            private const int timeout = Timeout.Infinite;

            /// <summary>
            /// Each wrapper creates its own lock, so two wrappers over the same list do not
            /// coordinate with each other.
            /// </summary>
            internal SyncSyritiaMenuItemCollection(SyritiaMenuItemCollection list) : base(SyritiaMenuItemCollection.Tag.Default)
            {
                rwLock = new ReaderWriterLock();
                collection = list;
            }

            /// <summary>
            /// The lock field is not serialized, so it is rebuilt here after deserialization;
            /// without this it would be null and every locked member would fail.
            /// </summary>
            void System.Runtime.Serialization.IDeserializationCallback.OnDeserialization(object sender)
            {
                rwLock = new ReaderWriterLock();
            }

            public override void CopyTo(SyritiaMenuItem[] array)
            {
                rwLock.AcquireReaderLock(timeout);
                try
                {
                    collection.CopyTo(array);
                }
                finally
                {
                    rwLock.ReleaseReaderLock();
                }
            }

            public override void CopyTo(SyritiaMenuItem[] array, int start)
            {
                rwLock.AcquireReaderLock(timeout);
                try
                {
                    collection.CopyTo(array, start);
                }
                finally
                {
                    rwLock.ReleaseReaderLock();
                }
            }

            /// <summary>
            /// The count is read under the lock into a local and returned after release, so it is a
            /// snapshot that may be out of date by the time it is used.
            /// </summary>
            public override int Count
            {
                get
                {
                    int count = 0;
                    rwLock.AcquireReaderLock(timeout);
                    try
                    {
                        count = collection.Count;
                    }
                    finally
                    {
                        rwLock.ReleaseReaderLock();
                    }
                    return count;
                }
            }

            /// <summary>
            /// Always true for this wrapper, whatever the inner list reports.
            /// </summary>
            public override bool IsSynchronized
            {
                get { return true; }
            }

            public override object SyncRoot
            {
                get { return collection.SyncRoot; }
            }

            public override SyritiaMenuItem this[int i]
            {
                get
                {
                    rwLock.AcquireReaderLock(timeout);
                    try
                    {
                        return collection[i];
                    }
                    finally
                    {
                        rwLock.ReleaseReaderLock();
                    }

                }
                set
                {
                    rwLock.AcquireWriterLock(timeout);
                    try
                    {
                        collection[i] = value;
                    }
                    finally
                    {
                        rwLock.ReleaseWriterLock();
                    }
                }
            }

            /// <summary>
            /// The index is captured inside the writer lock and returned after the lock is released
            /// in the finally block.
            /// </summary>
            public override int Add(SyritiaMenuItem x)
            {
                int i;
                rwLock.AcquireWriterLock(timeout);
                try
                {
                    i = collection.Add(x);
                }
                finally
                {
                    rwLock.ReleaseWriterLock();
                }
                return i;
            }

            public override void Clear()
            {
                rwLock.AcquireWriterLock(timeout);
                try
                {
                    collection.Clear();
                }
                finally
                {
                    rwLock.ReleaseWriterLock();
                }
            }

            public override bool Contains(SyritiaMenuItem x)
            {
                bool contains;
                rwLock.AcquireReaderLock(timeout);
                try
                {
                    contains = collection.Contains(x);
                }
                finally
                {
                    rwLock.ReleaseReaderLock();
                }
                return contains;
            }

            public override int IndexOf(SyritiaMenuItem x)
            {
                int i;
                rwLock.AcquireReaderLock(timeout);
                try
                {
                    i = collection.IndexOf(x);
                }
                finally
                {
                    rwLock.ReleaseReaderLock();
                }
                return i;
            }

            public override void Insert(int pos, SyritiaMenuItem x)
            {
                rwLock.AcquireWriterLock(timeout);
                try
                {
                    collection.Insert(pos, x);
                }
                finally
                {
                    rwLock.ReleaseWriterLock();
                }
            }

            public override void Remove(SyritiaMenuItem x)
            {
                rwLock.AcquireWriterLock(timeout);
                try
                {
                    collection.Remove(x);
                }
                finally
                {
                    rwLock.ReleaseWriterLock();
                }
            }

            public override void RemoveAt(int pos)
            {
                rwLock.AcquireWriterLock(timeout);
                try
                {
                    collection.RemoveAt(pos);
                }
                finally
                {
                    rwLock.ReleaseWriterLock();
                }
            }

            public override bool IsFixedSize
            {
                get { return collection.IsFixedSize; }
            }

            public override bool IsReadOnly
            {
                get { return collection.IsReadOnly; }
            }

            public override int Capacity
            {
                get
                {
                    int i;
                    rwLock.AcquireReaderLock(timeout);
                    try
                    {
                        i = collection.Capacity;
                    }
                    finally
                    {
                        rwLock.ReleaseReaderLock();
                    }
                    return i;
                }
                set
                {
                    rwLock.AcquireWriterLock(timeout);
                    try
                    {
                        collection.Capacity = value;
                    }
                    finally
                    {
                        rwLock.ReleaseWriterLock();
                    }
                }
            }

            /// <summary>
            /// The whole range is appended under a single writer lock, so readers see either none
            /// or all of the added items.
            /// </summary>
            public override int AddRange(SyritiaMenuItemCollection x)
            {
                int i;
                rwLock.AcquireWriterLock(timeout);
                try
                {
                    i = collection.AddRange(x);
                }
                finally
                {
                    rwLock.ReleaseWriterLock();
                }
                return i;
            }

            public override int AddRange(SyritiaMenuItem[] x)
            {
                int i;
                rwLock.AcquireWriterLock(timeout);
                try
                {
                    i = collection.AddRange(x);
                }
                finally
                {
                    rwLock.ReleaseWriterLock();
                }
                return i;
            }

            /// <summary>
            /// Inner list that all calls forward to; it is serialized along with the wrapper.
            /// </summary>
            private SyritiaMenuItemCollection collection;
            [NonSerialized]
            private ReaderWriterLock rwLock;
        }

        private void ValidateIndex(int index)
        {
            ValidateIndex(index, false);
        }
        /// <summary>
        /// allowEqualEnd widens the range by one: with count 3 the allowed indices are 0 to 2, or 0
        /// to 3 when it is true.
        /// </summary>
        private void ValidateIndex(int index, bool allowEqualEnd)
        {
            // With an empty list and allowEqualEnd false, max is -1, so every index is rejected.
            int max = (allowEqualEnd) ? (mCount) : (mCount - 1);
            if (index < 0 || index > max)
            {
                throw new ArgumentOutOfRangeException("index", index, "Index was out of range.  Must be non-negative and less than the size of the collection.");
            }
        }

        private void EnsureCapacity(int min)
        {
            // Doubles the current length, or uses 16 when the array is empty, so repeated Adds
            // trigger only occasional reallocations.
            int newCapacity = ((mArray.Length == 0) ? DEFAULT_CAPACITY : mArray.Length * 2);
            // When doubling is not enough, the requested size wins: adding 40 items at count 10
            // with length 16 gives min 50, and doubling only gives 32, so 50 is used.
            if (newCapacity < min)
            {
                newCapacity = min;
            }
            // Goes through InternalCapacity, which reallocates and copies the live items.
            this.InternalCapacity = newCapacity;
        }

        /// <summary>
        /// Shared by the copy constructor and the public AddRange; returns the count after
        /// appending.
        /// </summary>
        private int AddRangeInternal(SyritiaMenuItemCollection x)
        {
            // Using >= also grows when the items would fill the array exactly; EnsureCapacity
            // never shrinks the array below the requested minimum.
            if (mCount + x.Count >= mArray.Length)
            {
                this.EnsureCapacity(mCount + x.Count);
            }

            // Goes through the source's CopyTo, so only its live items are appended, written
            // starting at this list's current end.
            x.CopyTo(mArray, mCount);
            mCount += x.Count;
            mVersion++;

            return mCount;
        }

        /// <summary>
        /// Appends every element of the array, including null entries, after the current items.
        /// </summary>
        private int AddRangeInternal(SyritiaMenuItem[] x)
        {
            if (mCount + x.Length >= mArray.Length)
            {
                EnsureCapacity(mCount + x.Length);
            }

            // The source array is copied in full starting at index mCount; it is not stored by
            // reference.
            Array.Copy(x, 0, mArray, mCount, x.Length);
            mCount += x.Length;
            mVersion++;

            return mCount;
        }

        /// <summary>
        /// Single point where the backing array is resized; Capacity, TrimToSize and EnsureCapacity
        /// all route through it.
        /// </summary>
        private int InternalCapacity
        {
            get { return mArray.Length; }
            set
            {
                // Clamps requests below the live count so that no items are dropped: asking for 5
                // while holding 8 results in 8.
                if (value < mCount)
                {
                    value = mCount;
                }

                // If the length already matches, nothing is reallocated.
                if (value != mArray.Length)
                {
                    // Only positive sizes are honored; a request that ends up at 0 allocates a
                    // fresh 16-slot array instead.
                    if (value > 0)
                    {
                        SyritiaMenuItem[] newItemArray = new SyritiaMenuItem[value];
                        Array.Copy(mArray, newItemArray, mCount);
                        mArray = newItemArray;
                    }
                    else
                    {
                        mArray = new SyritiaMenuItem[DEFAULT_CAPACITY];
                    }
                }
            }
        }

        #endregion Private Helpers

        #region IList Implementation

        /// <summary>
        /// Non-generic entry point; the cast throws InvalidCastException if the array is not a
        /// SyritiaMenuItem array.
        /// </summary>
        void ICollection.CopyTo(Array array, int start)
        {
            CopyTo((SyritiaMenuItem[])array, start);
        }

        /// <summary>
        /// Object-typed indexer for IList callers; the setter casts, so a value of another type
        /// throws InvalidCastException before any change is made.
        /// </summary>
        object IList.this[int i]
        {
            get
            {
                return this[i];
            }
            set
            {
                this[i] = (SyritiaMenuItem)value;
            }
        }

        /// <summary>
        /// Casts then defers to the typed Add, so the returned index and growth rules are the same.
        /// </summary>
        int IList.Add(object x)
        {
            return Add((SyritiaMenuItem)x);
        }

        bool IList.Contains(object x)
        {
            return Contains((SyritiaMenuItem)x);
        }

        int IList.IndexOf(object x)
        {
            return IndexOf((SyritiaMenuItem)x);
        }

        void IList.Insert(int pos, object x)
        {
            Insert(pos, (SyritiaMenuItem)x);
        }

        void IList.Remove(object x)
        {
            Remove((SyritiaMenuItem)x);
        }

        void IList.RemoveAt(int pos)
        {
            RemoveAt(pos);
        }

        #endregion IList Implementation

        #region IEnumerable Implementation

        /// <summary>
        /// Each call makes a new enumerator tied to this instance and its current version.
        /// </summary>
        public System.Collections.IEnumerator GetEnumerator()
        {
            return new Enumerator(this);
        }

        #endregion IEnumerable Implementation
    }
}
