/*
 * Gives a frame dictionary keyed by string that stores its values as plain objects in an inner
 * dictionary and casts them back to IControlBarFrame on the way out. Writes go straight through.
 * Reads, TryGetValue, Values and the typed enumerator drop any stored value that is not an
 * IControlBarFrame, including null. Pair-based Contains and Remove match the value by reference,
 * not by equality.
 */
namespace Syritia.Internal.UIFramework
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    using Syritia.UIFramework;

    /// <summary>
    /// An internal class that implements a dictionary in which each value is an IControlBarFrame.
    /// Because the underlying implementation is not in the UIFramework, we just delegate everything to it.
    /// </summary>
    internal class ControlBarFrameDictionary
        : IDictionary<string, IControlBarFrame>
    {
        #region IDictionary Members

        public void Add(string key, IControlBarFrame value)
        {
            this.innerDictionary.Add(key, value);
        }

        public bool ContainsKey(string key)
        {
            return this.innerDictionary.ContainsKey(key);
        }

        public ICollection<string> Keys
        {
            get
            {
                return this.innerDictionary.Keys;
            }
        }

        public bool Remove(string key)
        {
            return this.innerDictionary.Remove(key);
        }

        public bool TryGetValue(string key, out IControlBarFrame value)
        {
            // TryGetValue reports false both for a missing key and for a key stored with a null
            // value, so a true result always comes with a usable frame.
            IControlBarFrame controlBarFrame = null;

            if (this.innerDictionary.ContainsKey(key))
            {
                controlBarFrame = this.innerDictionary[key] as IControlBarFrame;
            }

            value = controlBarFrame;

            return (value != null);
        }

        public ICollection<IControlBarFrame> Values
        {
            get
            {
                // Returns a new list on each call, so the result is a snapshot that later changes
                // to the dictionary do not affect.
                return this.innerDictionary.Values.OfType<IControlBarFrame>().ToList();
            }
        }

        public IControlBarFrame this[string key]
        {
            get
            {
                // The indexer throws KeyNotFoundException for a missing key, like the inner
                // Dictionary, and returns null for a stored null.
                return this.innerDictionary[key] as IControlBarFrame;
            }
            set
            {
                this.innerDictionary[key] = value;
            }
        }

        #endregion // IDictionary Members

        #region ICollection Members

        public void Add(KeyValuePair<string, IControlBarFrame> item)
        {
            // The pair is repacked with an object value because the inner dictionary's pair type
            // differs, and duplicate keys throw as in Dictionary.Add.
            this.innerDictionary.Add(new KeyValuePair<string, object>(item.Key, item.Value));
        }

        public void Clear()
        {
            this.innerDictionary.Clear();
        }

        public bool Contains(KeyValuePair<string, IControlBarFrame> item)
        {
            // Matches by reference, so an equal but distinct frame object under the same key does
            // not count as contained.
            return this.innerDictionary.ContainsKey(item.Key) && object.ReferenceEquals(this.innerDictionary[item.Key], item.Value);
        }

        public void CopyTo(KeyValuePair<string, IControlBarFrame>[] array, int arrayIndex)
        {
            // Copies through the typed enumerator, which skips null values; no bounds check is
            // made, so an array too short for the pairs throws IndexOutOfRangeException partway
            // through the copy.
            foreach (var pair in this)
            {
                array[arrayIndex++] = pair;
            }
        }

        public int Count
        {
            get
            {
                // Count comes from the inner dictionary and so includes keys stored with null
                // values, which the typed enumerator does not yield.
                return this.innerDictionary.Count;
            }
        }

        public bool IsReadOnly
        {
            get
            {
                return this.innerDictionary.IsReadOnly;
            }
        }

        public bool Remove(KeyValuePair<string, IControlBarFrame> item)
        {
            // Removal happens only when the key maps to that exact frame instance; otherwise the
            // entry is left in place and false is returned.
            if (!this.Contains(item))
            {
                return false;
            }
            else
            {
                return this.Remove(item.Key);
            }
        }

        #endregion // ICollection Members

        #region IEnumerable Members

        public IEnumerator<KeyValuePair<string, IControlBarFrame>> GetEnumerator()
        {
            foreach (var pair in this.innerDictionary)
            {
                // IsInstanceOfType is false for null, so keys stored with a null value are skipped
                // here.
                if (typeof(IControlBarFrame).IsInstanceOfType(pair.Value))
                {
                    yield return new KeyValuePair<string, IControlBarFrame>(pair.Key, pair.Value as IControlBarFrame);
                }
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            // The non-generic enumerator yields the inner object-valued pairs unfiltered, not the
            // typed pairs.
            return this.innerDictionary.GetEnumerator();
        }

        #endregion // IEnumerable Members

        #region Member Data

        private readonly IDictionary<string, object> innerDictionary = new Dictionary<string, object>(20);

        #endregion // Member Data
    }
}
