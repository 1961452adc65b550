/*
 * Holds the fixed identity of one culture: LCID, parent LCID, name, ISO and Windows language
 * abbreviations, display and English names, and culture types. The three constructors differ only
 * in which abbreviations they accept, and any abbreviation not passed stays null. The two virtual
 * properties fill in a missing abbreviation from the other fields. All fields are readonly, so an
 * instance never changes after construction.
 */
using System;
using System.Runtime.CompilerServices;

namespace System.Globalization
{
    internal class CultureInfoData : System.Object
    {
        private readonly string threeLetterWindowsLanguageName;
        private readonly string twoLetterIsoName;

        internal readonly string Name;
        internal readonly string DisplayName;
        internal readonly string EnglishName;
        internal readonly string ThreeLetterISOName;

        internal readonly int LCID;
        internal readonly int ParentLCID;

        internal readonly CultureTypes CultureType;

        /// <summary>
        /// Leaves both abbreviation fields null, so both properties fall back to ThreeLetterISOName
        /// and Name.
        /// </summary>
        internal CultureInfoData(int lcid, int parentLcid,
            string name,
            string threeLetterIsoName,
            string displayName,
            string englishName,
            CultureTypes type)
        {
            this.LCID = lcid;
            this.ParentLCID = parentLcid;
            this.Name = name;
            this.ThreeLetterISOName = threeLetterIsoName;

            DisplayName = displayName;
            EnglishName = englishName;

            this.CultureType = type;
        }


        /// <summary>
        /// Leaves twoLetterIsoName null, so TwoLetterIsoName is taken from Name.
        /// </summary>
        internal CultureInfoData(int lcid, int parentLcid,
            string name,
            string threeLetterIsoName,
            string threeLetterWindowsName,
            string displayName,
            string englishName,
            CultureTypes type)
        {
            this.LCID = lcid;
            this.ParentLCID = parentLcid;
            this.Name = name;
            this.ThreeLetterISOName = threeLetterIsoName;

            DisplayName = displayName;
            EnglishName = englishName;

            this.CultureType = type;
            threeLetterWindowsLanguageName = threeLetterWindowsName;
        }

        internal CultureInfoData(int lcid, int parentLcid,
            string name,
            string twoLetterIsoName,
            string threeLetterIsoName,
            string threeLetterWindowsName,
            string displayName,
            string englishName,
            CultureTypes type)
        {
            this.LCID = lcid;
            this.ParentLCID = parentLcid;
            this.Name = name;
            this.ThreeLetterISOName = threeLetterIsoName;


            DisplayName = displayName;
            EnglishName = englishName;


            this.CultureType = type;
            threeLetterWindowsLanguageName = threeLetterWindowsName;
            this.twoLetterIsoName = twoLetterIsoName;
        }

        internal bool IsInvariant
        {
            get
            {
                // The invariant culture, LCID 127, is built with the name "", so an empty or null
                // Name marks it.
                return (String.IsNullOrEmpty(Name));
            }
        }

        internal virtual string ThreeLetterWindowsLanguageName
        {
            get
            {
                // With no stored Windows name the ISO name is upper-cased, so "deu" gives "DEU".
                if (String.IsNullOrEmpty(threeLetterWindowsLanguageName))
                {
                    return ThreeLetterISOName.ToUpper();
                }
                return threeLetterWindowsLanguageName;
            }
        }

        internal virtual string TwoLetterIsoName
        {
            get
            {
                if (!String.IsNullOrEmpty(twoLetterIsoName))
                {
                    return twoLetterIsoName;
                }
                // Falls back to the part of Name before the first hyphen: "de-DE" gives "de" and
                // "en" stays "en". An empty or null Name is returned unchanged.
                string name = Name;
                if (!String.IsNullOrEmpty(name))
                {
                    name = name.Split(new char[] { '-' })[0];
                }
                return name;
            }
        }
    }
}
