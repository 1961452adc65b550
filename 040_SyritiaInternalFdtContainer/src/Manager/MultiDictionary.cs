/*
 * Keeps several values per key in key order, storing each key's values in a List that GetOrAdd
 * creates on first use. Remove drops a key once its list is empty, and both Add and Remove expect
 * the stored value to be a List.
 */
using System.Collections.Generic;

namespace Syritia.Internal.Fdt.Container.Manager
{
    /// <summary>
    /// </summary>
    public class MultiDictionary<TKey, TValue> : SortedDictionary<TKey, IEnumerable<TValue>>
    {

        public List<TValue> GetOrAdd(TKey key)
        {
            if (!this.ContainsKey(key))
                this.Add(key, new List<TValue>());
            return (List<TValue>)this[key];
        }

        // adds
        public void Add(TKey key, TValue value)
        {
            this.GetOrAdd(key).Add(value);
        }
        // removes a key and the given value
        public bool Remove(TKey key, TValue value)
        {
            if (!this.ContainsKey(key))
                return false;

            var list = (List<TValue>)this[key];
            bool wasRemoved = list.Remove(value);

            if (list.Count == 0)
                this.Remove(key);

            return wasRemoved;
        }
    }
}
