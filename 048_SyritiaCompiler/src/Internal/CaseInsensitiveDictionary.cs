/*
 * Maps string keys to values while ignoring the case of the keys, and remembers the spelling each
 * key was last stored with. Every key is folded with ToUpperInvariant. One dictionary maps the
 * folded key to the value, and a second maps it to the caller's spelling. Each mutating member
 * updates both dictionaries together so they hold the same folded keys, and enumeration and Keys
 * report the stored spelling rather than the folded one.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Syritia.Compiler.Internal
{
	[Serializable]
	internal class CaseInsensitiveDictionary<T> : IDictionary<string, T>
	{
		public CaseInsensitiveDictionary()
		{
			internalDictionary = new Dictionary<string, T>();
			originalKeys = new Dictionary<string, string>();
		}

		/// <summary>
		/// Dictionary.Add throws when the folded key already exists, so after Add("Foo", 1) a call
		/// to Add("FOO", 2) throws and the first spelling is kept.
		/// </summary>
		public void Add(string key, T value)
		{
			if (key == null)
				throw new ArgumentNullException("key");
			var lowerKey = key.ToUpperInvariant();
			internalDictionary.Add(lowerKey, value);
			originalKeys.Add(lowerKey, key);
		}

		public bool ContainsKey(string key)
		{
			if (key == null)
				throw new ArgumentNullException("key");
			var lowerKey = key.ToUpperInvariant();
			return internalDictionary.ContainsKey(lowerKey);
		}

		public ICollection<string> Keys
		{
			// Returns the stored spellings, not the folded keys; after Add("Foo", 1), Keys yields
			// "Foo".
			get { return originalKeys.Values; }

		}

		public bool Remove(string key)
		{
			if (key == null)
				throw new ArgumentNullException("key");
			var found = false;
			var lowerKey = key.ToUpperInvariant();
			// Because && short-circuits, the second removal runs only if the first succeeds, and
			// found is true only when both dictionaries held the key.
			if (internalDictionary.Remove(lowerKey) && originalKeys.Remove(lowerKey))
				found = true;
			return found;
		}

		public bool TryGetValue(string key, out T value)
		{
			if (key == null)
				throw new ArgumentNullException("key");
			var lowerKey = key.ToUpperInvariant();
			return internalDictionary.TryGetValue(lowerKey, out value);
		}

		public ICollection<T> Values
		{
			get { return internalDictionary.Values; }
		}

		public T this[string key]
		{
			get
			{
				if (key == null)
					throw new ArgumentNullException("key");
				var lowerKey = key.ToUpperInvariant();
				return internalDictionary[lowerKey];
			}
			set
			{
				if (key == null)
					throw new ArgumentNullException("key");
				var lowerKey = key.ToUpperInvariant();
				internalDictionary[lowerKey] = value;
				// Assigning also replaces the stored spelling: after Add("Foo", 1), this["foo"] =
				// 2 makes Keys yield "foo".
				originalKeys[lowerKey] = key;
			}
		}

		public void Add(KeyValuePair<string, T> item)
		{
			Add(item.Key, item.Value);
		}

		public void Clear()
		{
			internalDictionary.Clear();
			originalKeys.Clear();
		}

		public bool Contains(KeyValuePair<string, T> item)
		{
			var lowerKey = item.Key.ToUpperInvariant();
			// The key is folded, but the value must also match for the pair to count as contained.
			return ((ICollection<KeyValuePair<string, T>>) internalDictionary).Contains(new KeyValuePair<string, T>(lowerKey, item.Value));
		}

		public void CopyTo(KeyValuePair<string, T>[] array, int arrayIndex)
		{
			// Fills a temporary array through this type's own enumerator, so the copied pairs
			// carry the stored spellings, and then copies it into the target at arrayIndex.
			var copy = new KeyValuePair<string, T>[Count];
			int i = 0;
			foreach (var item in this)
			{
				copy[i++] = item;
			}
			copy.CopyTo(array, arrayIndex);
		}

		public int Count
		{
			get { return internalDictionary.Count; }
		}

		public bool IsReadOnly
		{
			get { return false; }
		}

		public bool Remove(KeyValuePair<string, T> item)
		{
			var found = false;
			var lowerKey = item.Key.ToUpperInvariant();
			// The key is matched case-insensitively; when the value is removed from the first
			// dictionary, the stored key spelling is removed from the second as well.
			if (((ICollection<KeyValuePair<string, T>>) internalDictionary).Remove(new KeyValuePair<string, T>(lowerKey, item.Value)) &&
			  originalKeys.Remove(lowerKey))
				found = true;
			return found;
		}

		public IEnumerator<KeyValuePair<string, T>> GetEnumerator()
		{
			using (IEnumerator<KeyValuePair<string, T>> itemsEnumerator = internalDictionary.GetEnumerator())
			using (IEnumerator<KeyValuePair<string, string>> keysEnumerator = originalKeys.GetEnumerator())
			{
				// Pairs the nth value with the nth stored spelling by stepping both enumerators
				// together, and stops as soon as either one runs out.
				while (itemsEnumerator.MoveNext() && keysEnumerator.MoveNext())
					yield return
						new KeyValuePair<string, T>(keysEnumerator.Current.Value, itemsEnumerator.Current.Value);
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		private readonly Dictionary<string, T> internalDictionary; // this dictionary only holds values with upper case keys
		private readonly Dictionary<string, string> originalKeys;
												// this dictionary contains the exact keys which were added, but OriginalKeys[<key>] == any case of <key> 
	}
}
