using System;
using System.IO;

namespace Syritia.Documents
{
    /// <summary>
    /// Document provider interface.
    /// </summary>
    public interface IDocumentProvider2
    {
        /// <summary>
        /// Open the document and return the deserialized document data.
        /// </summary>
        /// <param name="uri">Uri of the document.</param>
        /// <param name="documentType">Type of the document.</param>
        /// <param name="writeAccess">
        /// Request write access to the document 
        /// if <c>true</c>, otherwise read access.
        /// </param>
        /// <param name="writeAccessAllowed">
        /// Set to <c>true</c> if write access to the document has been granted,
        /// <c>false</c> otherwise.
        /// </param>
        /// <returns>The deserialized document data.</returns>
        object OpenDocument(Uri uri, string documentType, bool writeAccess, out bool writeAccessAllowed);

        /// <summary>
        /// Deserialize the document data from the given stream with assumed read access.
        /// </summary>
        /// <param name="stream">The document stream.</param>
        /// <param name="documentType">	The document type.</param>
        /// <returns>The deserialized document data.</returns>
        object OpenDocument(Stream stream, string documentType);

        /// <summary>
        /// Save the given document data to the given uri.
        /// </summary>
        /// <param name="uri">The document uri.</param>
        /// <param name="documentType">The document type.</param>
        /// <param name="data">The document data.</param>
        void SaveDocument(Uri uri, string documentType, object data);

        /// <summary>
        /// Save the given document data to the given stream.
        /// </summary>
        /// <param name="stream">
        /// The document stream to which to save the data. If the stream is <c>null</c> 
        /// a new stream is created.
        /// </param>
        /// <param name="documentType">The document type.</param>
        /// <param name="data">The document data.</param>
        void SaveDocument(Stream stream, string documentType, object data);

        /// <summary>
        /// Update the given document data to the given uri.
        /// </summary>
        /// <param name="uri">The document uri.</param>
        /// <param name="documentType">The document type.</param>
        /// <param name="data">The document data.</param>
        void UpdateDocument(Uri uri, string documentType, object data);

        /// <summary>
        /// Update the given document data to the given stream.
        /// Note that this works only if the stream is seekable, i.e. an existing document
        /// is updated.
        /// </summary>
        /// <param name="stream">The document stream to which to save the data.</param>
        /// <param name="documentType">The document type.</param>
        /// <param name="data">The document data.</param>
        void UpdateDocument(Stream stream, string documentType, object data);

        /// <summary>
        /// Request write access to document.
        /// </summary>
        /// <param name="document">The document.</param>
        /// <returns><c>true</c> if write access is allowed, <c>false</c> otherwise.</returns>
        bool RequestWriteAccess(IDocument2 document);
    }
}
