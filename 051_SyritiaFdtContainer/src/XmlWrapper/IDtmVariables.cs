/*
 * Recursive contract for a variable group. It holds nested groups of the same type, leaf variables
 * and semantic information, with a settable name and descriptor.
 */
using System.Collections.Generic;

namespace Syritia.Fdt.Container.XmlWrapper
{
    /// Interface of IDtmVariables
    /// description: Provides necessary IDtmVariables Element.
    public interface IDtmVariables : IAbstractBaseElement, System.ICloneable
    {
        /// <summary>
        /// This list references the interface itself, forming a tree of variable groups.
        /// </summary>
        IList<IDtmVariables> DtmVariablesList { get; }

        IList<IDtmVariable> DtmVariableList { get; }

        IList<ISemanticInformation> SemanticInformations { get; }

        string Name { get; set;}

        string Descriptor { get; set;}
    }
}
