/*
 * Read-only contract for one DTM document. It has a label, help text, a classification, an
 * optional language id, file, URL and executable references, and a DocumentEntry value.
 */
namespace Syritia.Fdt.Container.XmlWrapper
{
    /// Interface IDtmDocument
    /// description: Provides necessary IDtmDocument Element.
    public interface IDtmDocument : IAbstractBaseElement, System.ICloneable
    {
        string Label { get; }

        string Help { get; }

        DocumentClassification DocumentClassification { get; }

        /// <summary>
        /// Nullable, so a document may carry no language id.
        /// </summary>
        uint? DocumentLanguageId { get; }

        IDocumentFile DocumentFile { get; }

        IDocumentUrl DocumentUrl { get; }

        IDocumentExe DocumentExe { get; }

        DocumentEntry DocumentEntry { get; }
    }
}
