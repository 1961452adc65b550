/*
 * Stores one localized text as an id plus an array of entries, each pairing an LCID with a string.
 * Lookups, indexers and Contains scan that array in order and take the first entry whose LCID
 * matches. Every add replaces the array with a copy one entry longer. Equality uses the ids when
 * both are positive and otherwise compares values culture by culture.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using Syritia.ObjectStore.Model;



namespace Syritia.Internal.ObjectStore.Common
{
	[Serializable]
	internal sealed class CultureString : ICultureString, ITypeCodeValue, IContextCloneable
	{
		int id;
		/// <summary>
		/// Null until the first value is added, and every add replaces it with a new array one
		/// longer, so it never holds spare slots.
		/// </summary>
		CultureStringEntry[] cultureStrings;

		#region Properties

		public int Id
		{
			get { return id; }
			set { id = value; }
		}

		/// <summary>
		/// Returns the array itself, so callers can replace entries through it, but as a fixed-size
		/// IList its Add or Remove throws NotSupportedException; null when empty.
		/// </summary>
		[Bindable(false)]
		public IList<CultureStringEntry> CultureStrings
		{
			get { return cultureStrings; }
		}

		#endregion Properties

		#region Construction
		public CultureString()
		{ }

		public CultureString(int id, IList<CultureStringEntry> collection)
		{
			if (collection == null)
				throw new ArgumentNullException("collection");

			this.id = id;

			// Copies into a private array so later changes to the caller's list do not show here.
			this.cultureStrings = new CultureStringEntry[collection.Count];
			collection.CopyTo(this.cultureStrings, 0);
		}

		public CultureString(int id)
		{
			this.id = id;
		}
		#endregion Construction

		#region Methods

		public CultureStringEntry this[int index]
		{
			get { return this.cultureStrings[index]; }
			set { this.cultureStrings[index] = value; }
		}

		/// <summary>
		/// Reading gives null when no entry has the culture's LCID. Writing replaces the first
		/// entry with that LCID, or else appends one: with one entry for LCID a, setting a again
		/// keeps one entry, while setting b gives two.
		/// </summary>
		public string this[CultureInfo culture]
		{
			get { return this.ToString(culture); }
			set
			{
				if (this.CultureStrings != null)
				{
					for (int i = 0; i < this.cultureStrings.Length; i++)
					{
						CultureStringEntry entry = this.cultureStrings[i];

						if (entry.LCID == culture.LCID)
						{
							this.cultureStrings[i] = new CultureStringEntry(culture.LCID, value);
							return;
						}
					}
				}

				if (this.cultureStrings == null)
				{
					this.cultureStrings = new CultureStringEntry[1];
					this.cultureStrings[0] = new CultureStringEntry(culture.LCID, value);
					return;
				}

				List<CultureStringEntry> list = new List<CultureStringEntry>(this.cultureStrings);
				list.Add(new CultureStringEntry(culture.LCID, value));

				this.cultureStrings = list.ToArray();
			}
		}

		public bool Contains(CultureInfo culture)
		{
			if (this.cultureStrings != null)
				foreach (CultureStringEntry item in this.cultureStrings)
				{
					if (item.LCID == culture.LCID)
						return true;
				}

			return false;
		}

		public CultureStringEntry Add(CultureInfo culture, string value)
		{
			if (culture == null)
				throw new ArgumentNullException("culture");

			return this.Add(culture.LCID, value);
		}

		/// <summary>
		/// Appends without looking for an existing entry with the same LCID; since lookups take the
		/// first match, such a duplicate is never returned by ToString.
		/// </summary>
		public CultureStringEntry Add(int lcid, string value)
		{
			CultureStringEntry item = new CultureStringEntry(lcid, value);

			if (this.cultureStrings == null)
			{
				this.cultureStrings = new CultureStringEntry[1];
				this.cultureStrings[0] = item;
			}
			else
			{
				List<CultureStringEntry> list = new List<CultureStringEntry>(this.cultureStrings);
				list.Add(item);
				this.cultureStrings = list.ToArray();
			}

			return item;
		}

		public override string ToString()
		{
			return ToString(CultureInfo.CurrentUICulture.LCID);
		}

		public string ToString(CultureInfo culture)
		{
			if (culture == null)
				throw new System.ArgumentNullException("culture");

			return ToString(culture.LCID);
		}

		/// <summary>
		/// No fallback to a parent or neutral culture, so a missing LCID gives null.
		/// </summary>
		public string ToString(int lcid)
		{
			if (this.cultureStrings != null)
				foreach (CultureStringEntry item in this.cultureStrings)
				{
					if (item.LCID == lcid)
						return item.Value;
				}

			return null;
		}

		public override int GetHashCode()
		{
			return id;
		}

		public override bool Equals(object obj)
		{
			return this.Equals(obj as CultureString);
		}

		public bool Equals(CultureString obj)
		{
			if (this == obj)
				return true;

			if (obj == null)
				return false;

			// Ids decide only when both are above zero; with either at zero or below, content is
			// compared instead.
			if (this.id > 0 && obj.id > 0)
				return this.id == obj.id;

			// Only this object's entries are checked against obj, so extra entries in obj do not
			// matter; if either array is null the result is false.
			if (this.cultureStrings != null && obj.cultureStrings != null)
			{
				foreach (CultureStringEntry item in this.cultureStrings)
				{
					if (item.Value != obj.ToString(item.LCID))
						return false;
				}
				return true;
			}

			return false;
		}


		/// <summary>
		/// Restores only the id from invariant-culture digits, with no entries; int.Parse throws on
		/// null or non-numeric text.
		/// </summary>
		public static CultureString Parse(string text)
		{
			int id = int.Parse(text, CultureInfo.InvariantCulture);
			return new CultureString(id);
		}

		public void OnIdCreated(int id)
		{
			this.id = id;
		}
		#endregion Methods

		#region ITypeCodeValue Members

		[Bindable(false)]
		public short TypeCode
		{
			get { return 18; }
		}

		#endregion ITypeCodeValue Members

		#region IContextCloneable Members

		/// <summary>
		/// The context argument is unused; the new array holds the same entries, so changing an
		/// index in one object leaves the other's array unchanged.
		/// </summary>
		object IContextCloneable.Clone(object context)
		{
			CultureString other = new CultureString();
			other.id = this.id;
			if (this.cultureStrings != null)
				other.cultureStrings = this.cultureStrings.Clone() as CultureStringEntry[];

			return other;
		}

		#endregion
	}

}
