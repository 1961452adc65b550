/*
 * Contract for one DTM variable. It has a semantic information list plus a settable value, status
 * information, unit, ranges, status flag, name and descriptor.
 */
using System.Collections.Generic;

namespace Syritia.Fdt.Container.XmlWrapper
{
    /// Interface IDtmVariable
    /// description: Provides necessary IDtmVariable Element.
    public interface IDtmVariable : IAbstractBaseElement, System.ICloneable
    {
        IList<ISemanticInformation> SemanticInformations { get; }

        IValue Value { get; set;}

        IStatusInformation StatusInformation { get; set;}
        IUnit Unit { get; set;}
        IRanges Ranges { get; set;}
        /// <summary>
        /// Nullable enum, so null can stand for no status flag set.
        /// </summary>
        StatusFlag? StatusFlag { get; set;}
        string Name { get; set; }
        string Descriptor { get; set;}
   }
}
