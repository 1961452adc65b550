/*
 * Recursive read-only contract for a group of documented variables. It holds nested groups of its
 * own type alongside leaf variables.
 */
using System.Collections.Generic;

namespace Syritia.Fdt.Container.XmlWrapper
{
    /// Interface IDtmDocumentationVariables
    /// description: Provides necessary IDtmDocumentationVariables Element.
    public interface IDtmDocumentationVariables : IAbstractBaseElement, System.ICloneable
    {
        string NodeID { get; }

        string Name { get; }

        string Descriptor { get; }

        /// <summary>
        /// This list references the interface itself, so groups form a tree of any depth.
        /// </summary>
        IList<IDtmDocumentationVariables> DtmDocumentationVariablesList { get; }

        IList<IDtmDocumentationVariable> DtmDocumentationVariableList { get; }
    }
}
