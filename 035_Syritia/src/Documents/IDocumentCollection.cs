using System;

namespace Syritia.Documents
{
    /// <summary>
    /// Document collection class.
    /// </summary>
    /// <remarks>
    /// Provided by the service IDocumentHandler.
    /// </remarks>
    [Obsolete("Use IDocumentHandler instead")]
    public interface IDocumentCollection
    {
        /// <summary>
        /// Open a new document, identified by type and data.
        /// </summary>
        IDocument OpenDocument(string documentType, object data);

        /// <summary>
        /// Open a new document, identified by URI.
        /// </summary>
        IDocument OpenDocument(string documentType, Uri uri);
    }
}
