using System;
using System.Collections.Generic;

namespace Syritia.Documents
{
    /// <summary>
    /// Document handler
    /// </summary>
    public interface IDocumentHandler
    {
        /// <summary>
        /// Get currently opened documents.
        /// </summary>
        IEnumerable<IDocument2> OpenDocuments { get; }

        /// <summary>
        /// Open a new document, identified by type, data, and preferred write access mode.
        /// </summary>
        IDocument2 OpenDocument(string documentType, object data, bool writeAccess);

        /// <summary>
        /// Open a new document, identified by type, Uri and preferred write access mode.
        /// </summary>
        IDocument2 OpenDocument(string documentType, Uri uri, bool writeAccess);
    }
}
