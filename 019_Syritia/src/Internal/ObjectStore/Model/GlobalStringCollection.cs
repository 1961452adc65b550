/*
 * Keeps an ordered list of pool codes, one per culture-aware string, resolving each through the
 * pool reached via the parent's root. Writes by index grow the list with zero codes up to that
 * index and store the code the pool returns; non-positive codes stay until ValidateAndRepair
 * removes them. Enumeration wraps each code in a GlobalString sharing this parent.
 */
using Syritia.Internal.ObjectStore.Common;
using Syritia.Internal.ObjectStore.Data;
using Syritia.ObjectStore.Model;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace Syritia.Internal.ObjectStore.Model
{
	internal sealed class GlobalStringCollection : ICultureStringCollection, ITypeCodeValue, IContextCloneable
	{
		private AutomationObject parent;

		private GlobalStringPool GlobalStringPool
		{
			get { return parent.Root.ObjectStore.ObjectManager.GlobalStringPool; }
		}

		/// <summary>
		/// Element codes; 0 marks a slot created by padding that has no pool entry.
		/// </summary>
		private List<int> innerList = new List<int>();

		public GlobalStringCollection(AutomationObject parent)
		{
			if (parent == null)
				throw new ArgumentNullException("parent");
			this.parent = parent;
		}

		public GlobalStringCollection(AutomationObject parent, ICultureStringCollection value)
		{
			if (parent == null)
				throw new ArgumentNullException("parent");
			if (value == null)
				throw new ArgumentNullException("value");

			this.parent = parent;
			// Each string's persistent Id is mapped back to a code in this parent's root.
			foreach (ICultureString cs in value)
			{
				this.innerList.Add(GlobalStringPool.GetCode(parent.Root, cs.Id));
			}
		}

		public GlobalStringCollection(GlobalStringCollection original, AutomationObject parent)
		{
			this.parent = parent;
			// Copies codes only, so both collections refer to the same pool entries.
			this.innerList.AddRange(original.innerList.ToArray());
		}

		public string GetString(int index, CultureInfo culture)
		{
			// An index at or past Count returns null instead of throwing.
			if (index < innerList.Count)
				return GlobalStringPool.GetString(culture, innerList[index]);
			return null;
		}

		public string GetString(int index)
		{
			if (index < innerList.Count)
				return GlobalStringPool.GetString(innerList[index]);
			return null;
		}

		public void SetString(int index, CultureInfo culture, string value)
		{
			// Pads with 0 so index is valid: Count 2 and index 4 add zeros at 2, 3 and 4, then
			// slot 4 gets the pool's code while 2 and 3 stay 0.
			for (int i = innerList.Count; i <= index; ++i)
				innerList.Add(0);
			innerList[index] = GlobalStringPool.SetString(culture, innerList[index], value);
		}

		public void SetTranslation(int index, CultureInfo culture, string value)
		{
			for (int i = innerList.Count; i <= index; ++i)
				innerList.Add(0);

			int code = innerList[index];
			// A zero slot has no entry to translate, so a new one is created and stored.
			if (code != 0)
				GlobalStringPool.SetTranslation(culture, code, value);
			else
				innerList[index] = GlobalStringPool.SetString(culture, value);
		}

		public void SetString(int index, string value)
		{
			for (int i = innerList.Count; i <= index; ++i)
				innerList.Add(0);
			innerList[index] = GlobalStringPool.SetString(innerList[index], value);
		}

		public void Add(string value)
		{
			innerList.Add(GlobalStringPool.SetString(value));
		}

		internal int GetPersistentId(int index, AutomationRoot root)
		{
			return GlobalStringPool.GetPersistentId(root, innerList[index]);
		}

		internal IList<CultureStringEntry> GetStrings(int index)
		{
			return GlobalStringPool.GetStrings(innerList[index]);
		}

		public static GlobalStringCollection Clone(GlobalStringCollection original, AutomationObject parent)
		{
			// parent is checked before original, so a null parent throws even when original is
			// null.
			if (parent == null)
				throw new ArgumentNullException("parent");
			if (original == null)
				return null;
			return new GlobalStringCollection(original, parent);
		}

		#region ICountable members

		public int Count
		{
			get { return innerList.Count; }
		}

		#endregion ICountable members

		#region IEnumerable members

		public IEnumerator<ICultureString> GetEnumerator()
		{
			// The wrappers are built up front, so the enumerator walks a snapshot and later
			// changes to the list do not affect it.
			List<ICultureString> result = new List<ICultureString>(this.Count);
			foreach (int code in innerList)
				result.Add(new GlobalString(parent, code));
			return result.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}

		#endregion IEnumerable members

		#region ITypeCodeValue Members

		public short TypeCode
		{
			get { return 19; }
		}

		#endregion ITypeCodeValue Members

		#region IContextCloneable Members

		object IContextCloneable.Clone(object context)
		{
			return new GlobalStringCollection(this, context as AutomationObject);
		}

		#endregion IContextCloneable Members

		/// <summary>
		/// Removes non-positive codes in place, advancing i only when an element is kept so the one
		/// shifted into position i is checked next: [3, 0, 0, 7] becomes [3, 7]. Indices after a
		/// removed slot shift down.
		/// </summary>
		internal void ValidateAndRepair()
		{
			int i = 0;
			while (i < innerList.Count)
			{
				if (innerList[i] <= 0) // invalid
				{
					innerList.RemoveAt(i);
				}
				else
				{
					++i;
				}
			}
		}
	}
}
