using System;
using System.Xml;

namespace Syritia.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// Base of all elements of an FDT XML document.
    /// </summary>
    public interface IAbstractBaseElement : ICloneable
    {
        /// <summary>
        /// Identifies the element within its XML document.
        /// </summary>
        string NodeId { get; }

        /// <summary>
        /// Writes this element, including its children, to the given writer.
        /// </summary>
        void WriteInstanceToXml(XmlWriter xmlWriter);
    }
}
