using System;

namespace Syritia.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// Reference a BitVariable and its associated BitEnumeratorEntries.
    /// FDT 1.2 - BitEnumeratorVariable / <see href="http://documentation.jig-fdt.com/1.4/BitEnumeratorVariableElements.htm">Online Documentation</see>
    /// </summary>
    /// <resource>No resources</resource>
	public interface IBitEnumeratorVariable: IAbstractBaseElement, ICloneable
    {
        /// <summary>
        /// Both parts are settable so the variable can be built up after it is created.
        /// </summary>
        IBitVariable BitVariable { get; set; }
        IBitEnumeratorEntries BitEnumeratorEntries { get; set; }
    }
}
