/*
 * Builds and caches culture data for six LCIDs: invariant 127, neutral German 7, German Germany
 * 1031, neutral English 9, English United States 1033 and English United Kingdom 2057. Name
 * lookups first turn the name into an LCID with GetSupportedCultureLcId. GetSupportedCultureIndex
 * then maps the LCID to a slot in a static six-entry cache, and createCultureData fills an empty
 * slot on first use. Each CultureData creates its own number, text, date-time, compare and
 * calendar objects, which the culture subclasses then adjust. The cache is static and shared by
 * all callers, so the CultureInfo passed when a slot is first filled is the one its CompareInfo
 * stays bound to.
 */
using System;
using System.Collections.Generic;

namespace System.Globalization
{
    internal partial class CultureData : System.Object
    {
        /// <summary>
        /// Created on first lookup and indexed by GetSupportedCultureIndex; a null slot means that
        /// culture's data has not been built yet.
        /// </summary>
        private static CultureData[] cache;

        internal readonly CultureInfoData Data;

        internal readonly NumberFormatInfo NumberFormat;
        internal readonly TextInfo TextInfo;
        internal readonly DateTimeFormatInfo DateTimeFormat;
        internal readonly CompareInfo CompareInfo;

        /// <summary>
        /// Unlike the fields above it is not readonly, so it can be reassigned after construction;
        /// the constructor starts it as a GregorianCalendar.
        /// </summary>
        internal Calendar Calendar;

        /// <summary>
        /// Pairs each supported LCID with its CultureInfoData and CultureData subclass. Neutral
        /// cultures name 127 as parent and specific ones name their neutral culture, so 1031 gets
        /// parent 7 and 2057 gets parent 9. The invariant culture uses the base class with an empty
        /// name.
        /// </summary>
        private static CultureData createCultureData(int lcid, CultureInfo cultureInfo)
        {
            if (lcid == 127)
            {
                CultureInfoData cultureData = new CultureInfoData(lcid, 127, "",
                    "iv", "ivl", "IVL", "Invariante Sprache (Invariantes Land)", "Invariant Language (Invariant Country)", CultureTypes.SpecificCultures | CultureTypes.InstalledWin32Cultures);
                return new CultureData(cultureInfo, cultureData);
            }
            if (lcid == 7)
            {
                CultureInfoData cultureData = new CultureInfoData(lcid, 127, "de",
                    "deu", "Deutsch", "German", CultureTypes.NeutralCultures);
                return new CultureData_de(cultureInfo, cultureData);
            }
            if (lcid == 1031)
            {
                CultureInfoData cultureData = new CultureInfoData(lcid, 7, "de-DE",
                    "deu", "Deutsch (Deutschland)", "German (Germany)", CultureTypes.SpecificCultures | CultureTypes.InstalledWin32Cultures);
                return new CultureData_de_DE(cultureInfo, cultureData);
            }
            if (lcid == 9)
            {
                CultureInfoData cultureData = new CultureInfoData(lcid, 127, "en",
                    "eng", "ENU", "Englisch", "English", CultureTypes.NeutralCultures);
                return new CultureData_en(cultureInfo, cultureData);
            }
            if (lcid == 1033)
            {
                CultureInfoData cultureData = new CultureInfoData(lcid, 9, "en-US",
                    "eng", "ENU", "Englisch (USA)", "English (United States)", CultureTypes.SpecificCultures | CultureTypes.InstalledWin32Cultures);
                return new CultureData_en_US(cultureInfo, cultureData);
            }
            if (lcid == 2057)
            {
                CultureInfoData cultureData = new CultureInfoData(lcid, 9, "en-GB",
                    "eng", "ENG", "Englisch (Großbritannien)", "English (United Kingdom)", CultureTypes.SpecificCultures | CultureTypes.InstalledWin32Cultures);
                return new CultureData_en_GB(cultureInfo, cultureData);
            }
            // Callers reach this only with an LCID that GetSupportedCultureIndex accepted, so this
            // is hit only if the two mappings disagree.
            throw new CultureNotFoundException();
        }

        /// <summary>
        /// Each instance gets new default format objects, so a subclass constructor can overwrite
        /// their fields without touching another culture's objects.
        /// </summary>
        internal CultureData(CultureInfo cultureInfo, CultureInfoData data)
        {
            Data = data;

            this.NumberFormat = new NumberFormatInfo();
            this.TextInfo = new TextInfo();
            this.DateTimeFormat = new DateTimeFormatInfo();
            this.CompareInfo = new CompareInfo(cultureInfo);

            this.Calendar = new GregorianCalendar();
        }

        /// <summary>
        /// Name-based entry point; a name whose LCID has no cache slot ends in
        /// CultureNotFoundException in the overload below.
        /// </summary>
        internal static CultureData GetSupportedCultureData(
            string cultureName,
            CultureInfo cultureInfo)
        {
            int lcid = GetSupportedCultureLcId(cultureName);
            return GetSupportedCultureData(lcid, cultureInfo);
        }

        internal static CultureData GetSupportedCultureData(
            int lcid,
            CultureInfo cultureInfo)
        {
            int index = GetSupportedCultureIndex(lcid);
            // A negative index means the LCID is not one of the six supported cultures.
            if (index < 0)
            {
                throw new CultureNotFoundException();
            }
            if (cache == null)
            {
                // The size must equal the highest index returned by GetSupportedCultureIndex plus
                // one, here 5 + 1.
                cache = new CultureData[6];
            }
            CultureData result = cache[index];
            // Only the first request for an LCID builds data; later requests return the same
            // object, even when they pass a different CultureInfo.
            if (result == null)
            {
                result = createCultureData(lcid, cultureInfo);
                cache[index] = result;
            }
            return result;
        }

        /// <summary>
        /// Turns a neutral culture into a default specific one: 7 becomes 1031 and 9 becomes 1033.
        /// Every other LCID, including 127 and 2057, passes through unchanged.
        /// </summary>
        internal static CultureData GetSpecificCultureData(string name, CultureInfo cultureInfo)
        {
            int lcid = GetSupportedCultureLcId(name);
            if (lcid == 7)
            {
                lcid = 1031;
            }
            else if (lcid == 9)
            {
                lcid = 1033;
            }
            return GetSupportedCultureData(lcid, cultureInfo);
        }

        /// <summary>
        /// Fixed LCID-to-slot table; adding a culture means extending this, createCultureData and
        /// the cache size together.
        /// </summary>
        private static int GetSupportedCultureIndex(int lcid)
        {
            if (lcid == 127)
            {
                return 0;
            }
            if (lcid == 7)
            {
                return 1;
            }
            if (lcid == 1031)
            {
                return 2;
            }
            if (lcid == 9)
            {
                return 3;
            }
            if (lcid == 1033)
            {
                return 4;
            }
            if (lcid == 2057)
            {
                return 5;
            }
            return -1;
        }

        /// <summary>
        /// Returns a new CultureInfo for each supported culture in cache-slot order. Each one is
        /// initialized with the shared cached data, and true is passed as the second Initialize
        /// argument in all six calls.
        /// </summary>
        internal static CultureInfo[] GetSupportedCultures()
        {
            List<CultureInfo> cultures = new List<CultureInfo>(6);
            CultureInfo c = new CultureInfo();
            CultureData cultureData = GetSupportedCultureData(127, c);
            c.Initialize(cultureData, true);
            cultures.Add(c);

            c = new CultureInfo();
            cultureData = GetSupportedCultureData(7, c);
            c.Initialize(cultureData, true);
            cultures.Add(c);

            c = new CultureInfo();
            cultureData = GetSupportedCultureData(1031, c);
            c.Initialize(cultureData, true);
            cultures.Add(c);

            c = new CultureInfo();
            cultureData = GetSupportedCultureData(9, c);
            c.Initialize(cultureData, true);
            cultures.Add(c);

            c = new CultureInfo();
            cultureData = GetSupportedCultureData(1033, c);
            c.Initialize(cultureData, true);
            cultures.Add(c);

            c = new CultureInfo();
            cultureData = GetSupportedCultureData(2057, c);
            c.Initialize(cultureData, true);
            cultures.Add(c);

            return cultures.ToArray();
        }
    }
}
