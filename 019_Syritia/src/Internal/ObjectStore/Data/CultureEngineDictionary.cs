/*
 * Keyed collection of culture engines, where each engine's key is its culture's LCID, so it holds
 * at most one engine per locale identifier.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Collections.Generic;

namespace Syritia.Internal.ObjectStore.Data
{
	internal class CultureEngineDictionary : KeyedCollection<int, CultureEngine>
	{
		public ICollection<CultureEngine> Values
		{
			get
			{
				// The base class's lookup dictionary stays null until the first item is added, so
				// an empty collection returns an empty array here.
				if (Dictionary != null)
				{
					return Dictionary.Values;
				}
				return new CultureEngine[0];
			}
		}

		public bool Contains(CultureInfo culture)
		{
			if (culture == null)
			{
				throw new ArgumentNullException("culture");
			}

			return Contains(culture.LCID);
		}

		public CultureEngine GetCultureEngine(CultureInfo culture)
		{
			if (culture == null)
			{
				throw new ArgumentNullException("culture");
			}

			// Throws KeyNotFoundException when no engine has that LCID.
			return this[culture.LCID];
		}

		protected override int GetKeyForItem(CultureEngine item)
		{
			if (item == null)
			{
				throw new ArgumentNullException("item");
			}

			return item.Culture.LCID;
		}
	}
}
