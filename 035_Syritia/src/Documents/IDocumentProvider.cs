using System;
using System.ComponentModel;

namespace Syritia.Documents
{
    /// <summary>
    /// Document provider which can be implemented to provide opening and saving of
    /// documents.
    /// </summary>
    [Obsolete("Use IDocumentProvider2 instead")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IDocumentProvider
    {
        /// <summary>
        /// Open the document and return the deserialized document data.
        /// </summary>
        /// <param name="document">
        /// The document to open. The Uri and the DocumentType should be used
        /// to deserialize the document data.
        /// </param>
        /// <returns>
        /// The deserialized document data.
        /// </returns>
        object OpenDocument(IDocument document);

        /// <summary>
        /// Save the document.
        /// </summary>
        /// <param name="document">
        /// The document to save. The data is already serialized to
        /// the document Uri and has to be stored.
        /// </param>
        void SaveDocument(IDocument document);
    }
}
