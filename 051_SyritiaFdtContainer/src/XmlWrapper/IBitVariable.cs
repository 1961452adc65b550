using System;
using System.Collections.Generic;

namespace Syritia.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// A bitvariable represents a bit position in a 16 bit field (Word).
    /// FDT 1.2 - BitVariable / <see href="http://documentation.jig-fdt.com/1.4/BitVariableElements.htm">Online Documentation</see>
    /// </summary>
    /// <resource>No resources</resource>
	public interface IBitVariable: IAbstractBaseElement, ICloneable
    {
        /// <summary>
        /// Entries for the bit in this variable.
        /// </summary>
        IList<IEnumeratorEntry> EnumeratorEntries { get; }
    }
}
