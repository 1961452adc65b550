/*
 * Reads a list of culture strings from text whose ids are separated by ';', parsing each id
 * through CultureString.Parse. It exposes them as an enumerable with the fixed type code 19, and
 * cloning gives a new list holding the same items.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Syritia.ObjectStore.Model;

namespace Syritia.Internal.ObjectStore.Common
{
	/// <summary>
	/// A list of culture strings as read from a store: their ids, separated by ';'.
	/// </summary>
	[Serializable]
	internal sealed class CultureStringCollection : ICultureStringCollection, IContextCloneable
	{
		internal const short TypeCodeValue = 19;

		private readonly List<ICultureString> items = new List<ICultureString>();

		public int Count
		{
			get { return items.Count; }
		}

		public short TypeCode
		{
			get { return TypeCodeValue; }
		}

		public static CultureStringCollection Parse(string text)
		{
			if (text == null)
				throw new ArgumentNullException("text");

			CultureStringCollection result = new CultureStringCollection();
			// RemoveEmptyEntries skips empty pieces, so "4;;7;" gives two items and an empty text
			// gives an empty list.
			foreach (string id in text.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
				result.items.Add(CultureString.Parse(id));
			return result;
		}

		public IEnumerator<ICultureString> GetEnumerator()
		{
			return items.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return items.GetEnumerator();
		}

		public object Clone(object context)
		{
			// The item references are copied into a new list, so the clone's list is separate but
			// shares the same items; context is not used.
			CultureStringCollection other = new CultureStringCollection();
			other.items.AddRange(items);
			return other;
		}
	}
}
