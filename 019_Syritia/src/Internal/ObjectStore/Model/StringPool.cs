/*
 * Keeps a two-way mapping between strings and integer codes, tagged with a culture identifier. The
 * base name-object collection maps each string to its code, while a private dictionary maps each
 * code back to its string. Add, Remove, Clear and the code indexer's setter update both sides so
 * they stay in step. String lookups go through the base collection, and code lookups go through
 * the dictionary.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System;

namespace Syritia.Internal.ObjectStore.Model
{
    class StringPool : NameObjectCollectionBase
    {
        /// <summary>
        /// Key comparer for the base collection: it matches strings with ==, which is ordinal and
        /// case-sensitive, so "A" and "a" are separate entries.
        /// </summary>
        private class EqualityComparer : System.Collections.IEqualityComparer
        {
            public bool Equals(object x, object y)
            {
                return x as string == y as string;
            }

            public int GetHashCode(object obj)
            {
                // A null key hashes to 0.
                return obj == null ? 0 : obj.ToString().GetHashCode();
            }
        }
        public StringPool()
            : base(new EqualityComparer())
        {
            // The parameterless constructor takes its culture from the current UI culture.
            lcid = CultureInfo.CurrentUICulture.LCID;

        }

        public StringPool(int LCID)
            : base(new EqualityComparer())
        {
            lcid = LCID;
        }

        /// <summary>
        /// Strings are enumerated from the code-to-string dictionary.
        /// </summary>
        public ICollection<string> Strings
        {
            get { return inversTable.Values; }
        }

        private int lcid;

        public int LCID
        {
            get { return this.lcid; }
        }

        private Dictionary<int, string> inversTable = new Dictionary<int, string>();

        public void Add(string text, int code)
        {
            if (text == null) throw new ArgumentNullException("text");
            // The string-to-code side is written first, then the reverse dictionary.
            BaseAdd(text, code);
            inversTable.Add(code, text);
        }

        public bool Contains(int code)
        {
            return inversTable.ContainsKey(code);
        }

        public bool Contains(string value)
        {
            return BaseGet(value) != null;
        }

        public bool TryGetCode(string value, out int code)
        {
            object o = BaseGet(value);
            // BaseGet returns null for an unknown string, so the type check fails and code falls
            // back to 0.
            if (o is int)
            {
                code = (int)o;
                return true;
            }
            else
            {
                code = 0;
                return false;
            }
        }
        public string this[int code]
        {
            get
            {
                string s;
                inversTable.TryGetValue(code, out s);
                return s;
            }
            set
            {
                // Any old entry for the code is dropped first, so a null or empty value only
                // deletes it; for example, this[5] = "" removes code 5.
                if (Contains(code))
                    Remove(code);
                if (!String.IsNullOrEmpty(value))
                    Add(value, code);
            }
        }

        public int this[string text]
        {
            get
            {
                // -1 means the text is null or not pooled.
                if (text == null) return -1;
                else
                {
                    object o = BaseGet(text);
                    if (o == null) return -1;
                    else return (int)o;
                }
            }
        }

        public void Remove(int code)
        {
            string text;
            if (inversTable.TryGetValue(code, out text))
            {
                // A linear scan over base entries finds the one holding this code, and only the
                // first match is removed.
                for (int i = 0; i < Count; i++)
                {
                    if ((int)BaseGet(i) == code)
                    {
                        BaseRemoveAt(i);
                        break;
                    }
                }
                inversTable.Remove(code);
            }
        }

        public void Clear()
        {
            BaseClear();
            inversTable.Clear();
        }

        public int[] GetKeys(string value)
        {
            var codes = new List<int>();
            foreach (var pair in inversTable)
                if (pair.Value == value)
                    codes.Add(pair.Key);
            // Returns every code whose string equals value, or an empty array.
            return codes.ToArray();
        }

        public override string ToString()
        {
            // GetCultureInfo throws if lcid is not a known culture.
            return String.Format(CultureInfo.InvariantCulture,
                "Culture = {0}, Count = {1}", CultureInfo.GetCultureInfo(lcid), Count);
        }
    }
}
