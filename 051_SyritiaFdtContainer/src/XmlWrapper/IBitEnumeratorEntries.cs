using System;
using System.Collections.Generic;

namespace Syritia.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// List of EnumeratorEntries that represents the bit positions 
    /// within a 16 bit field (Word).
    /// FDT 1.2 - BitEnumeratorEntries / <see href="http://documentation.jig-fdt.com/1.4/BitEnumeratorVariableElements.htm">Online Documentation</see>
    /// </summary>
    /// <resource>No resources</resource>
	public interface IBitEnumeratorEntries: IAbstractBaseElement, ICloneable
    {
        /// <summary>
        /// The entries for the bit positions within the word.
        /// </summary>
        IList<IEnumeratorEntry> EnumeratorEntryList { get; }
    }
}
