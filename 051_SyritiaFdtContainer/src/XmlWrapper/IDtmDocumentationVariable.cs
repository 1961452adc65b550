/*
 * Read-only contract for one documented variable. It has a node id, name, descriptor, display
 * text, status flag as text, unit and ranges.
 */
namespace Syritia.Fdt.Container.XmlWrapper
{
    /// Interface IDtmDocumentationVariable
    /// description: Provides necessary IDtmDocumentationVariable Element.
    public interface IDtmDocumentationVariable : IAbstractBaseElement, System.ICloneable
    {
        string NodeID { get; }

        string Name { get; }

        string Descriptor { get; }

        string Display { get; }

        string StatusFlag { get; }

        IUnit Unit { get; }

        IRanges Ranges { get; }
    }
}
