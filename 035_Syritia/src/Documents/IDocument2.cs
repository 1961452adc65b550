using System;
using System.IO;

namespace Syritia.Documents
{
    /// <summary>
    /// Document class.
    /// </summary>
    /// <remarks>
    /// Provided by the service IDocumentHandler.
    /// </remarks>
    public interface IDocument2
    {
        /// <summary>
        /// Get the URI of the document, which points to the source of the document.
        /// </summary>
        Uri Uri { get; }

        /// <summary>
        /// Get the type of the document.
        /// </summary>
        string DocumentType { get; }

        /// <summary>
        /// Get a reference to the document provider.
        /// </summary>
        IDocumentProvider2 Provider { get; }

        /// <summary>
        /// Get a reference to the document data.
        /// </summary>
        object Data { get; }

        /// <summary>
        /// Register to get notified when the document data gets updated.
        /// </summary>
        event EventHandler<DocumentDataEventArgs> UpdateData;

        /// <summary>
        /// Get the document stream associated with the opened document.
        /// </summary>
        /// <returns>
        /// Note that the stream may have been closed.
        /// </returns>
        Stream GetStream();

        /// <summary>
        /// Save the document.
        /// </summary>
        /// <remarks>
        /// Data gets serialized and saved to DocumentUri.
        /// </remarks>
        void Save();

        /// <summary>
        /// Add reference to document.
        /// </summary>
        void AddReference();

        /// <summary>
        /// Release reference to document.
        /// </summary>
        void Release();

        /// <summary>
        /// Get flag if document is read-only.
        /// </summary>
        bool ReadOnly { get; }

        /// <summary>
        /// Request write access to document if read-only.
        /// </summary>
        /// <returns><c>true</c> if write access is granted.</returns>
        bool RequestWriteAccess();
    }
}
