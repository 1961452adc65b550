using System;

namespace Syritia.Fdt.Container.XmlWrapper
{
	/// <summary>
	/// Represents the CoEEntry
	/// FDT 1.2 - CoEEntry / <see href="http://documentation.jig-fdt.com/1.4/ConnectionCategory_IoType_CoEEntryType_ResourceType.htm">Online Documentation</see>
	/// </summary>
	/// <resource>No resource</resource>
    public interface ICoEEntry : IAbstractBaseElement, ICloneable
    {
        /// <summary>
        /// The object dictionary index and subindex, plus a bit position within the entry.
        /// </summary>
        uint OdIndex { get; }
        uint OdSubIndex { get; }
        uint BitPosition { get; }
    }
}
