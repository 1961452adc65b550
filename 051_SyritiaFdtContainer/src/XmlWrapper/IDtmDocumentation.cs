/*
 * Read-only contract for a documentation node identified by NodeID. It has a title, a descriptor,
 * one graphic, version info and a list of variable groups.
 */
using System.Collections.Generic;

namespace Syritia.Fdt.Container.XmlWrapper
{
    /// Interface IDtmDocumentation
    /// description: Provides necessary IDtmDocumentation Element.
    public interface IDtmDocumentation : IAbstractBaseElement, System.ICloneable
    {
        string NodeID { get; }

        string Title { get; }

        string Descriptor { get; }

        IDtmDocumentationGraphic DtmDocumentationGraphic { get; }

        IDtmDocumentationVersionInfo DtmDocumentationVersionInfo { get; }

        /// <summary>
        /// Each entry is an IDtmDocumentationVariables, which can hold nested groups of its own.
        /// </summary>
        IList<IDtmDocumentationVariables> DtmDocumentationVariablesList { get; }
    }
}
