/*
 * Read-only contract for a documentation graphic, identified by NodeID, with a title, a descriptor
 * and a path string.
 */
namespace Syritia.Fdt.Container.XmlWrapper
{
    /// Interface IDtmDocumentationGraphic
    /// description: Provides necessary IDtmDocumentationGraphic Element.
    public interface IDtmDocumentationGraphic : IAbstractBaseElement, System.ICloneable
    {
        string NodeID { get; }

        string Title { get; }

        string Descriptor { get; }

        string Path { get; }
    }
}
