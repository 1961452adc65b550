using System.Collections.Generic;

namespace Syritia.Fdt.Mediator
{
    /// <summary>
    /// Maps each key to a list of values.
    /// The keys are kept in sorted order by the underlying SortedDictionary.
    /// </summary>
    public class MultiDictionary<TKey, TValue> : SortedDictionary<TKey, IEnumerable<TValue>>
    {
        public List<TValue> GetOrAdd(TKey key)
        {
            if (!ContainsKey(key))
            {
                Add(key, new List<TValue>());
            }
            return (List<TValue>)this[key];
        }
        public void Add(TKey key, TValue value)
        {
            GetOrAdd(key).Add(value);
        }
        /// <summary>
        /// Removes one value and drops the key once its list is empty. It returns false when the
        /// key is absent or the value was not found.
        /// </summary>
        public bool Remove(TKey key, TValue value)
        {
            if (!ContainsKey(key))
            {
                return false;
            }
            var values = (List<TValue>)this[key];

            var valueRemoved = values.Remove(value);
            
            if (values.Count == 0)
            {
                Remove(key);
            }
            return valueRemoved;
        }
    }
}
