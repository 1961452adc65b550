/*============================================================
**
** Class:  Dictionary
**
**
** Purpose: Hashtable implementation of type safe dictionary
** Added IDictionnary (nongeneric version) implementation to allow
** easy interaction with legacy code.
**
===========================================================*/

using System;


namespace System.Collections.Generic {
    /// <summary>
    /// Dictionary<K,V> is an implementation of a hashtable which implements the
    /// interface IDictionary. A specific version of the interface is also implemented
    /// for better type-safety.
    /// </summary>
    public class Dictionary<TKey, TValue> : System.Collections.IEnumerable, System.Collections.ICollection, System.Collections.IDictionary, IDictionary<TKey, TValue> {

        // private constants for initializing the size and load factor
        private const int defaultCapacity = 4;
        /// <summary>
        /// With 4 buckets the limit is 0.72 * 4 = 2.88, so the third new key takes the count past
        /// it and triggers growth.
        /// </summary>
        private const float defaultLoadFactor = 0.72f;
        /// <summary>
        /// Applied to the entry count, not the bucket count: a count of 3 asks Reorganize for 6
        /// buckets.
        /// </summary>
        private const float growFactor = 2.0f;

        // the buckets against which hashcodes are mapped
        private Entry[] buckets;
        /// <summary>
        /// Null when no comparer was supplied; keys then use their own GetHashCode and Equals.
        /// </summary>
        private IEqualityComparer<TKey> keyComparer;
        /// <summary>
        /// Never assigned, so it holds default(TKey); it is read only to test whether TKey is a
        /// value type.
        /// </summary>
        private TKey tkey;
        // the count of key-value pairs
        private int count;
        // used to trap changes during enumeration
        private int version;
        // set to true when TKey is a value type
        private bool isKeyValueType;
        // the shared sync root
        private Object syncRoot = new Object();

        /// <summary>
        /// Constructs a Dictionary with default capacity
        /// </summary>
        public Dictionary() {
            // Capacity 0 is raised to defaultCapacity, giving 4 buckets.
            Initialize(0, null, null);
        }

        /// <summary>
        /// Constructs a Dictionary using key-value pairs from 'dictionary'
        /// </summary>
        public Dictionary(IDictionary<TKey, TValue> dictionary) {
            Initialize(0, null, dictionary);
        }

        /// <summary>
        /// Constructs a Dictionary with specified capacity
        /// </summary>
        public Dictionary(int capacity) {
            Initialize(capacity, null, null);
        }

        /// <summary>
        /// Constructs a Dictionary using the specifed key-comparer
        /// </summary>
        public Dictionary(IEqualityComparer<TKey> comparer) {
            Initialize(0, comparer, null);
        }

        /// <summary>
        /// Constructs a Dictionary using key-value pairs from 'dictionary'
        /// and the specifed key-comparer
        /// </summary>
        public Dictionary(IDictionary<TKey, TValue> dictionary, IEqualityComparer<TKey> comparer) {
            Initialize(0, comparer, dictionary);
        }

        /// <summary>
        /// Constructs a Dictionary using specified capacity, key-comparer
        /// </summary>
        public Dictionary(int capacity, IEqualityComparer<TKey> comparer) {
            Initialize(capacity, comparer, null);
        }

        // private method to initialize the Dictionary
        private void Initialize(int capacity, IEqualityComparer<TKey> comparer, IDictionary<TKey, TValue> dictionary) {

            // A source dictionary's count replaces the requested capacity.
            if (dictionary != null) {
                capacity = dictionary.Count;
            }

            // the capacity is the max(defalCapacity, capacity)
            capacity = Math.Max(capacity, defaultCapacity);

            // initialize the bucket array with 'capacity'
            this.buckets = new Entry[capacity];

            // May stay null; EqualsKey and Hash both check for that.
            this.keyComparer = comparer;

            // set flag indicating if TKey is a value Type
            if (tkey is ValueType) {
                // A value-type key cannot be null, so the null-key checks in Add, Remove and
                // GetEntry are skipped.
                this.isKeyValueType = true;
            }

            // if a dictionary was passed, copy over the key-value pairs
            if (dictionary != null) {

                // read the source through its dictionary enumerator
                IDictionaryEnumerator enumerator = (IDictionaryEnumerator)dictionary.GetEnumerator();

                // Any implementation's dictionary enumerator is accepted. Each pair goes
                // through Add, so a null key or a duplicate under this dictionary's comparer
                // throws.
                while (enumerator.MoveNext()) {
                    Add((TKey)enumerator.Key, (TValue)enumerator.Value);
                }
            }
        }

        /// <summary>
        /// Adds the specified key and value to the dictionary
        /// </summary>
        public void Add(TKey key, TValue value) {
            // validate the key
            if (!isKeyValueType && ((object)key == null)) {
                throw new ArgumentNullException();
            }
            // overwrite is false, so an existing key throws ArgumentException instead of replacing
            // the value.
            AddInternal(key, value, false);
        }

        /// <summary>
        /// Removes all keys and values from the dictionary
        /// </summary>
        public void Clear() {

            // clear the buckets
            Array.Clear(this.buckets, 0, this.buckets.Length);
            // The bucket array keeps its length, so a table that grew earlier stays that size
            // after Clear.
            this.count = 0;
            // Any enumerator created before Clear throws on its next MoveNext.
            this.version++;
        }

        /// <summary>
        /// Checks for the existence of the key in the dictionary
        /// Returns True if the key is found else returns False
        /// </summary>
        public bool ContainsKey(TKey key) {
            Entry result;
            // Throws ArgumentNullException for a null reference-type key rather than returning
            // false.
            return GetEntry(key, out result);
        }

        /// <summary>
        /// Checks for the existence of the value in the dictionary
        /// Returns True if the value is found else returns False
        /// </summary>
        public bool ContainsValue(TValue value) {
            // validate the value
            if ((object)value == null) {
                // The throw happens before any entry is examined, so a null value is never
                // reported as present.
                throw new ArgumentNullException();
            }

            // The struct is boxed here. Values are compared with their own Equals; keyComparer
            // applies only to keys.
            IDictionaryEnumerator enumerator = (IDictionaryEnumerator)GetEnumerator();

            while (enumerator.MoveNext()) {
                if (enumerator.Value != null && enumerator.Value.Equals(value)) {
                    return true;
                }
            }

            // no entry had a matching value
            return false;
        }

        /// <summary>
        /// Removes the key and value for the specified key from the dictionary
        /// </summary>
        public bool Remove(TKey key) {
            if (!isKeyValueType && ((object)key == null)) {
                throw new ArgumentNullException();
            }

            int hash = Hash(key);

            bool removed = false;
            // prev trails cur so the match can be unlinked. It stays null when the match is the
            // head of the chain.
            Entry prev = null;
            Entry cur = this.buckets[hash];

            while ((object)cur != null) {
                if (EqualsKey(cur.Key, key)) {
                    removed = true;
                    break;
                }
                prev = cur;
                cur = cur.Next;
            }

            // remove the entry if it was found
            if (removed) {
                if ((object)prev == null) {
                    // remove from the head of the bin
                    this.buckets[hash] = cur.Next;
                }
                else {
                    // remove from the middle of the bin
                    prev.Next = cur.Next;
                }
                // Count and version change only on an actual removal, so a miss leaves live
                // enumerators valid.
                this.count--;
                this.version++;
            }
            return removed;
        }

        /// <summary>
        /// Gets the value for the specified key from the dictionary 
        /// Returns False if the key was not found
        /// </summary>
        public bool TryGetValue(TKey key, out TValue result) {
            Entry entry;
            if (GetEntry(key, out entry)) {
                result = entry.Value;
                return true;
            }
            // The out parameter must be assigned even on a miss.
            result = default(TValue);
            return false;
        }

        /// <summary>
        /// Returns an enumerator that iterates over all the key-value pairs
        /// in the dictionary
        /// </summary>
        public Enumerator GetEnumerator() {
            // Snapshots the version, so any later Add, Remove, Clear or indexer set makes this
            // enumerator throw on MoveNext.
            Enumerator enumerator = new Enumerator(this);
            return enumerator;
        }

        /// <summary>
        /// Returns the number of key-value pairs in the dictionary
        /// </summary>
        public int Count {
            get {
                return this.count;
            }
        }

        public IEqualityComparer<TKey> Comparer {
            get {
                // Null when no comparer was passed to the constructor.
                return this.keyComparer;
            }
        }

        /// <summary>
        /// Gets and sets the value associated with the specified key
        /// </summary>
        public TValue this[TKey key] {

            // gets the value for the specified key
            // throws KeyNotFoundException if the key is not found
            get {
                Entry result;
                if (!GetEntry(key, out result)) {
                    // Unlike TryGetValue, a missing key is an exception here.
                    throw new KeyNotFoundException();
                }
                return result.Value;
            }

            // sets the value for the specified key
            set {
                // Adds the key or replaces its value. Either way the version changes and
                // enumerators are invalidated.
                AddInternal(key, value, true);
            }
        }

        /// <summary>
        /// Returns a collection containing the keys in the dictionary
        /// </summary>
        public KeyCollection Keys {
            get {
                // A new view on every call. It reads the live dictionary, not a snapshot.
                return new KeyCollection(this);
            }
        }

        /// <summary>
        /// Returns a collection containing the values in the dictionary
        /// </summary>
        public ValueCollection Values {
            get {
                return new ValueCollection(this);
            }
        }

        #region ICollection Members

        // not thread-safe
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
            // The returned enumerator is a boxed copy and advances independently of any other
            // copy.
            return (System.Collections.IEnumerator)this.GetEnumerator();
        }

        void System.Collections.ICollection.CopyTo(Array array, int index) {

            // All arguments are validated before anything is written, so a rejected call leaves
            // the array untouched.
            CopyToCheck(array, index);

            Enumerator valueEnumerator = this.GetEnumerator();

            // copy over the values to the passed in array
            while (valueEnumerator.MoveNext()) {
                // Each element is a boxed KeyValuePair<TKey, TValue>, so the array's element type
                // must accept that.
                array.SetValue(valueEnumerator.Current, index);
                index++;
            }
        }

        // not thread safe
        Object System.Collections.ICollection.SyncRoot {
            get {
                // One lock object per dictionary. The key and value views return this same object.
                return this.syncRoot;
            }
        }

        // not thread safe
        bool System.Collections.ICollection.IsSynchronized {
            get {
                return false;
            }
        }

        // not thread-safe 
        int System.Collections.ICollection.Count {
            get {
                return Count;
            }
        }

        // not thread-safe
        public bool IsReadOnly {
            get {
                return false;
            }
        }
        #endregion

        #region IDictionary Members

        // not thread-safe
        bool System.Collections.IDictionary.Contains(object key) {

            bool contains = false;

            if (key == null) {
                throw new ArgumentNullException();
            }

            // A key of another type is reported as absent rather than throwing.
            if (key is TKey) {
                contains = ContainsKey((TKey)key);
            }

            return contains;
        }

        // not thread-safe
        void System.Collections.IDictionary.Add(object key, object value) {

            // validate key
            if (key == null) {
                throw new ArgumentNullException();
            }

            // A null value fails the "is TValue" test, so this path cannot store a null value and
            // throws ArgumentException instead.
            if ((key is TKey) && (value is TValue)) {
                AddInternal((TKey)key, (TValue)value, false);
            }
            else {
                throw new ArgumentException();
            }
        }

        // not thread-safe
        IDictionaryEnumerator System.Collections.IDictionary.GetEnumerator() {
            return (IDictionaryEnumerator)this.GetEnumerator();
        }

        // not thread-safe
        void System.Collections.IDictionary.Remove(object key) {
            if (key == null) {
                throw new ArgumentNullException();
            }

            // A key of another type is ignored without an error.
            if (key is TKey) {
                Remove((TKey)key);
            }
        }

        // not thread-safe
        bool System.Collections.IDictionary.IsFixedSize {
            get {
                return false;
            }
        }

        // not thread-safe
        bool System.Collections.IDictionary.IsReadOnly {
            get {
                return false;
            }
        }

        // not thread-safe
        System.Collections.ICollection System.Collections.IDictionary.Keys {
            get {
                return Keys;
            }
        }

        // not thread-safe
        System.Collections.ICollection System.Collections.IDictionary.Values {
            get {
                return Values;
            }
        }

        // not thread-safe
        Object System.Collections.IDictionary.this[Object key] {
            get {
                // The casts throw for a key or value of the wrong type, unlike Contains and
                // Remove, which tolerate it.
                return this[(TKey)key];
            }
            set {
                this[(TKey)key] = (TValue)value;
            }
        }

        ICollection<TKey> IDictionary<TKey, TValue>.Keys {
            get {
                return Keys;
            }
        }

        ICollection<TValue> IDictionary<TKey, TValue>.Values {
            get {
                return Values;
            }
        }

        // API to cast enumerator to proper type
        IDictionaryEnumerator IDictionary<TKey, TValue>.GetEnumerator() {
            return (IDictionaryEnumerator)this.GetEnumerator();
        }
        #endregion

        #region Internal methods

        /// <summary>
        /// In both callers key1 is the stored entry's key, so without a comparer the stored key's
        /// Equals decides.
        /// </summary>
        private bool EqualsKey(TKey key1, TKey key2) {
            if (this.keyComparer == null) {
                return key1.Equals(key2);
            }

            return this.keyComparer.Equals(key1, key2);
        }

        // internal add functions that allows to overwrite an existing entry
        private void AddInternal(TKey key, TValue value, bool overwrite) {
            int hash = Hash(key);

            Entry bucket = FindBucket(key, this.buckets[hash]);
            bool isNewEntry = false;

            if ((object)bucket == null) {
                // New entries go at the head of the bucket's chain.
                Entry newBucket = new Entry(key, value, this.buckets[hash]);
                this.buckets[hash] = newBucket;
                isNewEntry = true;
            }
            else if ((object)bucket != null && overwrite) {
                bucket.Value = value;
            }
            else {
                // The key already exists and overwrite is false.
                throw new ArgumentException();
            }

            // Overwrites also change the version, so replacing a value invalidates enumerators
            // just like an insert.
            this.version++;

            if (isNewEntry) {
                this.count++;
                // Growth is checked only for new entries. At 11 buckets the limit is 7.92, so the
                // eighth entry triggers it.
                float exceed = defaultLoadFactor * this.buckets.Length;
                if (this.count > exceed) {
                    Reorganize((int)(this.count * growFactor));
                }
            }
        }

        // traverse the chain in the bucket for the specified key
        private Entry FindBucket(TKey key, Entry bucket) {
            Entry cur = bucket;
            while ((object)cur != null) {
                if (EqualsKey(cur.Key, key)) {
                    return cur;
                }
                cur = cur.Next;
            }
            return null;
        }

        // returns the hash value for the specified key
        private int Hash(TKey key) {

            int hashCode;
            if (this.keyComparer == null) {
                // Must agree with EqualsKey: both use keyComparer when it is set, otherwise the
                // key's own methods.
                hashCode = key.GetHashCode();
            }
            else {
                hashCode = this.keyComparer.GetHashCode(key);
            }

            // we want to always give out positive values
            if (hashCode < 0) {
                // Negative codes are flipped after the modulo, which also covers the minimum int
                // value. For example, -23 with 11 buckets becomes -(-23 % 11) = 1.
                hashCode = -(hashCode % this.buckets.Length);
            }

            // key hashes to the bucket depending on the number of buckets
            return hashCode % this.buckets.Length;
        }

        // reorganize the entries by increasing the size of the table and redistributing entries
        // to the new table
        private void Reorganize(int newSize) {
            // find the next higher prime number x, st x >= the value passed in
            newSize = HashUtil.GetNextPrime(newSize);

            // AddInternal below increments count for every re-added entry, so the true count is
            // saved here and restored after the loop.
            int realSize = this.count;

            // The old chains stay intact while they are walked, because AddInternal allocates new
            // Entry objects rather than relinking these.
            Entry[] oldBuckets = this.buckets;

            // set the object to a new table
            this.buckets = new Entry[newSize];

            // copy over all the values to the new table
            for (int i = 0; i < oldBuckets.Length; i++) {
                Entry bucket = oldBuckets[i];

                if ((object)bucket != null) {

                    Entry curBucket = bucket;

                    while ((object)curBucket != null) {
                        AddInternal(curBucket.Key, curBucket.Value, false);
                        curBucket = curBucket.Next;
                    }
                }
            }

            // restore the old count
            count = realSize;
        }

        /// <summary>
        /// Shared by ContainsKey, TryGetValue and the indexer getter, so all three throw
        /// ArgumentNullException for a null reference-type key.
        /// </summary>
        private bool GetEntry(TKey key, out Entry result) {
            if (!isKeyValueType && ((object)key == null)) {
                throw new ArgumentNullException();
            }

            int hash = Hash(key);
            Entry entry = FindBucket(key, this.buckets[hash]);

            // key not found
            if ((object)entry == null) {
                // Callers must test the returned bool before using result.
                result = null;
                return false;
            }

            result = entry;
            return true;
        }

        // throws the correct exception for invalid CopyTo params
        private void CopyToCheck(Array array, int index) {
            // validate passed in params
            if ((object)array == null) {
                throw new ArgumentNullException();
            }

            // Example: a 10-slot array at index 8 has room for 2 items, so 3 entries are rejected.
            // This test runs before the negative-index test.
            if (array.Rank > 1 || (array.Length - index < count)) {
                throw new ArgumentException();
            }

            if (index < 0) {
                throw new ArgumentOutOfRangeException();
            }
        }

        // This is used by the KeyCollection class
        internal void CopyKeysTo(TKey[] array, int index) {

            CopyToCheck(array, index);

            // Goes through the non-generic interface, so Current comes back as object and is cast
            // back to TKey.
            System.Collections.IEnumerator collectionEnumerator = (System.Collections.IEnumerator)this.Keys.GetEnumerator();

            // copy over all the keys to the new array
            while (collectionEnumerator.MoveNext()) {
                array[index] = (TKey)collectionEnumerator.Current;
                index++;
            }
        }

        // This is used by the ValueCollection class
        internal void CopyValuesTo(TValue[] array, int index) {

            CopyToCheck(array, index);
            System.Collections.IEnumerator collectionEnumerator = (System.Collections.IEnumerator)this.Values.GetEnumerator();

            // copy over all the values to the new array
            while (collectionEnumerator.MoveNext()) {
                array[index] = (TValue)collectionEnumerator.Current;
                index++;
            }
        }

        /// <summary>
        /// Uses SetValue, so any one-dimensional array whose element type accepts TKey works.
        /// </summary>
        internal void CopyKeysTo(Array array, int index) {

            CopyToCheck(array, index);

            System.Collections.IEnumerator collectionEnumerator = (System.Collections.IEnumerator)this.Keys.GetEnumerator();

            // copy over all the keys to the new array
            while (collectionEnumerator.MoveNext()) {
                array.SetValue(collectionEnumerator.Current, index);
                index++;
            }
        }

        internal void CopyValuesTo(Array array, int index) {

            CopyToCheck(array, index);
            System.Collections.IEnumerator collectionEnumerator = (System.Collections.IEnumerator)this.Values.GetEnumerator();

            // copy over all the values to the new array
            while (collectionEnumerator.MoveNext()) {
                array.SetValue(collectionEnumerator.Current, index);
                index++;
            }
        }
        #endregion

        #region ICollection<KeyValuePair<TKey,TValue>> Members

        public void Add(KeyValuePair<TKey, TValue> item) {
            Add(item.Key, item.Value);
        }

        public bool Contains(KeyValuePair<TKey, TValue> item) {
            Entry entry;
            return GetEntry(item.Key, out entry) && object.Equals(entry.Value, item.Value);
        }

        public bool Remove(KeyValuePair<TKey, TValue> item) {
            Entry entry;
            if (GetEntry(item.Key, out entry) && object.Equals(entry.Value, item.Value)) {
                return Remove(item.Key);
            }
            return false;
        }
        #endregion

        #region struct Enumerator
        /// <summary>
        /// A struct, so copies keep separate positions. The version snapshot makes any change to
        /// the dictionary fatal to further MoveNext calls.
        /// </summary>
        public struct Enumerator : System.Collections.IEnumerator, IDictionaryEnumerator {
            private Dictionary<TKey, TValue> collection;
            internal Entry current;
            private int index;
            private int initialVersion;

            internal Enumerator(Dictionary<TKey, TValue> collection) {

                if ((object)collection == null) {
                    throw new ArgumentNullException();
                }

                this.collection = collection;
                // Index -1 with a null current means "before the first bucket"; the first MoveNext
                // moves to bucket 0.
                index = -1;
                current = null;
                this.initialVersion = this.collection.version;
            }

            /// <summary>
            /// Gets the current entry in the enumerator
            /// </summary>
            public KeyValuePair<TKey, TValue> Current {
                get {
                    return new KeyValuePair<TKey, TValue>(current.Key, current.Value);
                }
            }

            /// <summary>
            /// Moves to the next entry in the enumerator
            /// </summary>
            public bool MoveNext() {

                if (this.initialVersion != this.collection.version) {
                    throw new InvalidOperationException();
                }

                // Finishes the current chain first, then scans forward to the next non-empty
                // bucket. Returns false once the index passes the last bucket.
                do {

                    if ((object)this.current == null) {
                        index++;
                        if (index < this.collection.buckets.Length) {
                            this.current = this.collection.buckets[index];
                        }
                        else {
                            return false;
                        }
                    }
                    else {
                        this.current = this.current.Next;
                    }

                } while ((object)this.current == null);
                return true;
            }

            /// <summary>
            /// Resets the enumerator
            /// </summary>
            public void Reset() {
                // The version snapshot is not refreshed, so after the dictionary changes the
                // enumerator keeps throwing even after Reset.
                this.current = null;
                this.index = -1;
            }

            Object System.Collections.IEnumerator.Current {
                get {
                    return this.Current;
                }
            }

            /// <summary>
            /// Holds no resources. The key and value enumerators forward their Dispose here.
            /// </summary>
            public void Dispose() {
            }

            // Methods to satisfy the IDictionaryEnumerator interface

            Object IDictionaryEnumerator.Key {
                get {
                    return this.current.Key;
                }
            }

            Object IDictionaryEnumerator.Value {
                get {
                    return this.current.Value;
                }
            }

            DictionaryEntry IDictionaryEnumerator.Entry {
                get {
                    return new DictionaryEntry(this.current.Key, this.current.Value);
                }
            }

        }
        #endregion

        /// <summary>
        /// A bucket holds the head of a singly linked chain of these. Overwriting a key updates
        /// Value in place.
        /// </summary>
        internal class Entry {
            internal Entry Next;
            internal TKey Key;
            internal TValue Value;

            internal Entry(TKey key, TValue value)
                : this(key, value, null) {
            }

            internal Entry(TKey key, TValue value, Entry next) {
                this.Key = key;
                this.Value = value;
                this.Next = next;
            }
        }

        #region KeyCollection
        /// <summary>
        /// A live read-only view: it keeps the dictionary itself, so its count and contents follow
        /// later changes.
        /// </summary>
        public sealed class KeyCollection : ICollection<TKey>, System.Collections.ICollection {
            private Dictionary<TKey, TValue> dictionary;

            public KeyCollection(Dictionary<TKey, TValue> dictionary) {
                if ((object)dictionary == null) {
                    throw new ArgumentNullException();
                }
                this.dictionary = dictionary;
            }

            /// <summary>
            /// Returns the number of keys in the collection
            /// </summary>
            public int Count {
                get {
                    return this.dictionary.Count;
                }
            }

            /// <summary>
            /// Validation happens inside CopyKeysTo.
            /// </summary>
            public void CopyTo(TKey[] array, int index) {
                // just delegate the work to copy keys
                this.dictionary.CopyKeysTo(array, index);
            }

            /// <summary>
            /// Returns an enumerator for the keys in the collection
            /// </summary>
            public Enumerator GetEnumerator() {
                return new Enumerator(this.dictionary);
            }

            void ICollection<TKey>.Add(TKey item) {
                // Mutation through the view always throws; the generic IsReadOnly reports true.
                throw new NotSupportedException();
            }

            void ICollection<TKey>.Clear() {
                throw new NotSupportedException();
            }

            bool ICollection<TKey>.Contains(TKey item) {
                return this.dictionary.ContainsKey(item);
            }

            bool ICollection<TKey>.Remove(TKey item) {
                throw new NotSupportedException();
            }

            bool ICollection<TKey>.IsReadOnly {
                get {
                    return true;
                }
            }

            IEnumerator<TKey> IEnumerable<TKey>.GetEnumerator() {
                return this.GetEnumerator();
            }


            bool System.Collections.ICollection.IsSynchronized {
                get {
                    return false;
                }
            }

            Object System.Collections.ICollection.SyncRoot {
                get {
                    return ((System.Collections.ICollection)(this.dictionary)).SyncRoot;
                }
            }

            void System.Collections.ICollection.CopyTo(Array array, int index) {
                // A TKey[] takes the typed path; any other array goes through SetValue.
                TKey[] keyArray = array as TKey[];
                if (keyArray != null) {
                    this.CopyTo(keyArray, index);
                }
                else {
                    this.dictionary.CopyKeysTo(array, index);
                }
            }

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
                return (System.Collections.IEnumerator)this.GetEnumerator();
            }

            public struct Enumerator : IEnumerator<TKey>, System.Collections.IEnumerator {
                /// <summary>
                /// Held by value, so this enumerator owns its place in the walk and shares the
                /// host's version check.
                /// </summary>
                private Dictionary<TKey, TValue>.Enumerator hostEnumerator;

                internal Enumerator(Dictionary<TKey, TValue> host) {
                    this.hostEnumerator = host.GetEnumerator();
                }

                public TKey Current {
                    get {
                        // Reads the entry directly instead of building a KeyValuePair.
                        return this.hostEnumerator.current.Key;
                    }
                }

                public void Dispose() {
                    this.hostEnumerator.Dispose();
                }

                public bool MoveNext() {
                    return this.hostEnumerator.MoveNext();
                }

                object System.Collections.IEnumerator.Current {
                    get {
                        return this.Current;
                    }
                }

                // reset the enumerator
                void System.Collections.IEnumerator.Reset() {
                    this.hostEnumerator.Reset();
                }
            }
        }
        #endregion

        #region ValueCollection
        public sealed class ValueCollection : ICollection<TValue>, System.Collections.ICollection {
            private Dictionary<TKey, TValue> dictionary;

            public ValueCollection(Dictionary<TKey, TValue> dictionary) {
                if ((object)dictionary == null) {
                    throw new ArgumentNullException();
                }
                this.dictionary = dictionary;
            }

            /// <summary>
            /// Returns the number of key-value pairs in the collection
            /// </summary>
            public int Count {
                get {
                    return this.dictionary.Count;
                }
            }

            public void CopyTo(TValue[] array, int arrayIndex) {
                // validate bad parameters here
                dictionary.CopyToCheck(array, arrayIndex);
                // just delegate the work to copy values
                this.dictionary.CopyValuesTo(array, arrayIndex);
            }

            /// <summary>
            /// Returns an enumerator for the values in the collection
            /// </summary>
            public Enumerator GetEnumerator() {
                return new Enumerator(this.dictionary);
            }

            void ICollection<TValue>.Add(TValue item) {
                throw new NotSupportedException();
            }

            void ICollection<TValue>.Clear() {
                throw new NotSupportedException();
            }

            bool ICollection<TValue>.Contains(TValue item) {
                // Goes through ContainsValue, so a null item throws ArgumentNullException.
                return this.dictionary.ContainsValue(item);
            }

            bool ICollection<TValue>.Remove(TValue item) {
                throw new NotSupportedException();
            }

            IEnumerator<TValue> IEnumerable<TValue>.GetEnumerator() {
                return this.GetEnumerator();
            }

            void System.Collections.ICollection.CopyTo(Array array, int index) {
                TValue[] valueArray = array as TValue[];
                if (valueArray != null) {
                    this.CopyTo(valueArray, index);
                }
                else {
                    this.dictionary.CopyValuesTo(array, index);
                }
            }

            bool ICollection<TValue>.IsReadOnly {
                get {
                    return true;
                }
            }

            bool System.Collections.ICollection.IsSynchronized {
                get {
                    return false;
                }
            }

            Object System.Collections.ICollection.SyncRoot {
                get {
                    return ((System.Collections.ICollection)(this.dictionary)).SyncRoot;
                }
            }

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
                return (System.Collections.IEnumerator)this.GetEnumerator();
            }

            /// <summary>
            /// Nested struct for Enumerator
            /// </summary>
            public struct Enumerator : IEnumerator<TValue>, System.Collections.IEnumerator {
                private Dictionary<TKey, TValue>.Enumerator hostEnumerator;

                internal Enumerator(Dictionary<TKey, TValue> host) {
                    this.hostEnumerator = host.GetEnumerator();
                }

                public TValue Current {
                    get {
                        return this.hostEnumerator.current.Value;
                    }
                }

                public void Dispose() {
                    this.hostEnumerator.Dispose();
                }

                public bool MoveNext() {
                    return this.hostEnumerator.MoveNext();
                }

                object System.Collections.IEnumerator.Current {
                    get {
                        return this.hostEnumerator.Current.Value;
                    }
                }

                // reset the enumerator
                void System.Collections.IEnumerator.Reset() {
                    this.hostEnumerator.Reset();
                }
            }
        }
        #endregion

        #region helper Comparer
        /// <summary>
        /// The two halves differ on nulls: the generic Equals calls two nulls unequal, the
        /// non-generic Equals calls them equal.
        /// </summary>
        internal struct DefaultComparer : IEqualityComparer<TKey>, System.Collections.IEqualityComparer {
            public bool Equals(TKey x, TKey y) {
                // if both are null consider them unequal
                if (((object)x == null) && ((object)y == null)) {
                    return false;
                }

                // for eliminating the null test
                if (((object)x == null) || ((object)y == null)) {
                    return false;
                }

                return x.Equals(y);
            }

            public int GetHashCode(TKey obj) {
                // Unlike the non-generic overload, there is no null check before GetHashCode.
                return obj.GetHashCode();
            }

            // non-generic implementation
            int System.Collections.IEqualityComparer.GetHashCode(Object obj) {
                if (obj == null) {
                    return 0;
                }
                // A non-null object that is not a TKey is rejected instead of hashed.
                if (!(obj is TKey)) {
                    throw new ArgumentException();
                }
                return obj.GetHashCode();
            }

            // non-generic implementation
            bool System.Collections.IEqualityComparer.Equals(object x, object y) {

                // Reference equality comes first, so two nulls, or the same object, are equal
                // before any type check.
                if (x == y) {
                    return true;
                }

                if (x == null || y == null) {
                    return false;
                }

                // Objects that are not both TKey throw rather than compare unequal.
                if ((x is TKey) && (y is TKey)) {
                    return x.Equals(y);
                }

                throw new ArgumentException();
            }
        }
        #endregion
    }
}
