/*
 * Keeps two dictionaries in step, one from key to value and one from value to key, so a value is
 * found by its key and a key by its value. Every change goes through both maps, while reads,
 * counts and enumeration use only the forward map. The two exposed dictionaries are the live inner
 * maps, so a change made through one of them reaches only that side.
 */
namespace Syritia.Internal.ObjectStore.Common.Collections
{
	using System;
	using System.Collections;
	using System.Collections.Generic;

	/// <summary>
	/// A dictionary that also finds a key by its value; keys and values are both unique.
	/// </summary>
	[Serializable]
	public class BidirDictionary<TKey, TValue> : IDictionary<TKey, TValue>
	{
		private readonly Dictionary<TKey, TValue> forward = new Dictionary<TKey, TValue>();
		private readonly Dictionary<TValue, TKey> reverse = new Dictionary<TValue, TKey>();

		/// <summary>The pairs as key to value.</summary>
		public IDictionary<TKey, TValue> ForwardDictionary
		{
			get { return this.forward; }
		}

		/// <summary>The pairs as value to key.</summary>
		public IDictionary<TValue, TKey> BackwardDictionary
		{
			get { return this.reverse; }
		}

		public TValue this[TKey key]
		{
			get { return this.forward[key]; }
			set
			{
				TValue old;
				// The old value's reverse entry is dropped first, so replacing key k's value a
				// with b leaves no a-to-k entry behind.
				if (this.forward.TryGetValue(key, out old))
					this.reverse.Remove(old);
				this.forward[key] = value;
				this.reverse[value] = key;
			}
		}

		public ICollection<TKey> Keys
		{
			get { return this.forward.Keys; }
		}

		public ICollection<TValue> Values
		{
			get { return this.forward.Values; }
		}

		public int Count
		{
			get { return this.forward.Count; }
		}

		public bool IsReadOnly
		{
			get { return false; }
		}

		public void Add(TKey key, TValue value)
		{
			// The value is checked before either map is touched, so a duplicate value throws
			// without leaving a half-added pair. A duplicate key makes forward.Add throw before
			// reverse is written.
			if (this.reverse.ContainsKey(value))
				throw new ArgumentException("The value already exists.", "value");
			this.forward.Add(key, value);
			this.reverse.Add(value, key);
		}

		public void Add(KeyValuePair<TKey, TValue> item)
		{
			Add(item.Key, item.Value);
		}

		public bool ContainsKey(TKey key)
		{
			return this.forward.ContainsKey(key);
		}

		public bool ContainsValue(TValue value)
		{
			return this.reverse.ContainsKey(value);
		}

		public bool Contains(KeyValuePair<TKey, TValue> item)
		{
			TValue value;
			// A pair counts only when its key is present and the stored value equals item.Value by
			// the default comparer.
			return this.forward.TryGetValue(item.Key, out value) && EqualityComparer<TValue>.Default.Equals(value, item.Value);
		}

		/// <summary>Returns the key of a value, or the default when the value is not there.</summary>
		public TKey ReverseLookup(TValue value)
		{
			TKey key;
			// When the value is absent, TryGetValue sets key to its default, such as 0 for int or
			// null for a reference type.
			this.reverse.TryGetValue(value, out key);
			return key;
		}

		public bool TryGetValue(TKey key, out TValue value)
		{
			return this.forward.TryGetValue(key, out value);
		}

		public bool Remove(TKey key)
		{
			TValue value;
			// The value is read first because it is the key of the reverse entry to remove.
			if (!this.forward.TryGetValue(key, out value))
				return false;
			this.forward.Remove(key);
			this.reverse.Remove(value);
			return true;
		}

		public bool Remove(KeyValuePair<TKey, TValue> item)
		{
			// Removes only when both the key and its value match, so a pair with the right key but
			// another value stays.
			return Contains(item) && Remove(item.Key);
		}

		public void Clear()
		{
			this.forward.Clear();
			this.reverse.Clear();
		}

		public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
		{
			((ICollection<KeyValuePair<TKey, TValue>>)this.forward).CopyTo(array, arrayIndex);
		}

		public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
		{
			return this.forward.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
