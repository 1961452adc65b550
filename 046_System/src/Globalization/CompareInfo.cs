/*
 * Compares two strings by passing them to the culture it was built for, always starting at index
 * zero with StringSort.
 */
using System;

namespace System.Globalization
{
    public class CompareInfo : Object
    {
        private CultureInfo m_Culture;

        internal CompareInfo(CultureInfo culture)
        {
            m_Culture = culture;
        }

        public virtual int Compare(string string1, string string2)
        {
            return m_Culture.Compare(string1, 0, string2, 0, CompareOptions.StringSort);
        }
    }
}
