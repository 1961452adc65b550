using System;

namespace Syritia.Fdt.Container.XmlWrapper
{
    /// Interface IDescription
    /// description: Provides necessary IDescription Element.
    public interface IDescription : IAbstractBaseElement, System.ICloneable
    {
        /// <summary>
        /// Stored as a DateTime rather than text, so the element parses it from the XML.
        /// </summary>
        DateTime DateTime { get; }

        string Comment { get; }

        /// <summary>
        /// A nested element; the comment string sits beside it in the same description.
        /// </summary>
        ISource Source{ get; }
    }
}
