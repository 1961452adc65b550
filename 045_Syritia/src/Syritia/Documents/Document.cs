using System;
using System.IO;
using System.ComponentModel.Design;
using Syritia.Components;

namespace Syritia.Documents
{
    /// <summary>
    /// Represents an open document of any type
    /// </summary>
    /// <seealso cref="IDocumentHandler"/>
    public class Document :
        IDocument2,
        IDocument
    {
        #region private data members

        private readonly Uri uri;
        private readonly string documentType;
        private readonly IDocumentProvider2 provider;

        /// <summary>
        /// The document itself contained by this wrapper.
        /// </summary>
        private object data;
        private bool writeAccess;

        private DocumentHandler handler;
        private int referenceCount;

        #endregion

        #region construction

        /// <summary>
        /// Constructs a document object without data.
        /// </summary>
        /// <param name="uri">Reference to file</param>
        /// <param name="documentType">Type of the document eg. MetaFlow</param>
        /// <param name="provider">Document provider which handles this document eg. MetaFlow DocumentProvider</param>
        /// <param name="handler">Document handler to create this object</param>
        public Document(Uri uri, string documentType, IDocumentProvider2 provider, DocumentHandler handler)
        {
            this.uri = uri;
            this.documentType = documentType;
            this.provider = provider;
            this.handler = handler;
        }

        /// <summary>
        /// Initializes a Document, using an existing data object.
        /// </summary>
        /// <remarks>
        /// Used by DocumentHandler when creating new documents.
        /// </remarks>
        /// <param name="documentData">Existing data object as returned by IDocumentProvider.OpenDocument</param>
        /// <param name="documentWriteAccess">Whether write access has been granted.</param>
        internal void SetData(object documentData, bool documentWriteAccess)
        {
            data = documentData;
            writeAccess = documentWriteAccess;
        }

        #endregion

        #region IDocument Members

        /// <summary>
        /// Get the Uri of the referenced file, may be null.
        /// </summary>
        public Uri Uri
        {
            get { return this.uri; }
        }

        /// <summary>
        /// Gets the type of document this wrapper represents
        /// </summary>
        /// <remarks>
        /// Useful for matching the Document with the DocumentProvider that can use it.
        /// </remarks>
        public string DocumentType
        {
            get { return this.documentType; }
        }

        #region IDocument2 Members

        /// <summary>
        /// Gets the <see cref="IDocumentProvider2"/> that owns this document.</summary>
        /// <remarks>May be null.</remarks>
        public IDocumentProvider2 Provider
        {
            get { return this.provider; }
        }

        /// <summary>
        /// Gets the <see cref="IDocumentProvider2"/> that owns this document.</summary>
        IDocumentProvider2 IDocument2.Provider
        {
            get { return this.provider; }
        }

        /// <summary>
        /// Returns the document. Casting is necessary.
        /// </summary>
        public object Data
        {
            get
            {
                // Handlers of UpdateData may swap in a fresher data object before it is returned.
                OnUpdateData();
                return data;
            }
            set { this.data = value; }
        }
        /// <summary>
        /// IDocument Update Data
        /// </summary>
        /// <remarks>
        /// This event has to be raised by every DocumentProvider that supports change events on referenced documents.
        /// </remarks>
        public event EventHandler<DocumentDataEventArgs> UpdateData;

        /// <summary>
        /// Lets a provider refresh the wrapped data on demand; the replacement object from the
        /// event args, if different, becomes the new data.
        /// </summary>
        private void OnUpdateData()
        {
            if (UpdateData != null)
            {
                DocumentDataEventArgs e = new DocumentDataEventArgs(data);
                UpdateData(this, e);
                if (data != e.Data)
                    data = e.Data;
            }
        }

        /// <summary>
        /// Increases the reference counter on this document.
        /// </summary>
        public void AddReference()
        {
            // Every open call that hands out this document adds one reference; each must be
            // matched by one Release.
            this.referenceCount++;
        }

        /// <summary>
        /// Decreases the reference counter on this document.
        /// </summary>
        public void Release()
        {
            this.referenceCount--;
            // At zero the document leaves its handler's open list, and the handler link is
            // cleared. A further Release then drops the count below zero and, on reaching zero
            // again, fails on the cleared handler.
            if (this.referenceCount == 0)
            {
                this.handler.Remove(this);
                this.handler = null;
            }
        }

        /// <summary>
        /// Returns a stream representing this document.
        /// </summary>
        /// <returns><see cref="Stream"/>.</returns>
        public Stream GetStream()
        {
            // Stays null when there is no provider, such as for documents opened from memory.
            Stream document = null;

            if (this.provider != null)
            {
                using (MemoryStream stream = new MemoryStream())
                {
                    this.OnUpdateData();
                    this.provider.SaveDocument(stream, this.documentType, data);
                    // Wraps the saved bytes in a new read-only stream; GetBuffer avoids a copy,
                    // and the length limits it to the written part, since the buffer can be
                    // larger.
                    document = new MemoryStream(stream.GetBuffer(), 0, (int)stream.Length, false);
                }
            }
            return document;
        }

        /// <summary>
        /// Returns whether this Document is opened in ReadOnly mode.
        /// </summary>
        public bool ReadOnly
        {
            get { return !this.writeAccess; }
        }

        /// <summary>
        /// Requests write access to the file described by this document.
        /// </summary>
        /// <returns>True, if write access is allowed, false otherwise.</returns>
        public bool RequestWriteAccess()
        {
            var prov = this.provider;
            // A document without a provider has no backing file to guard, so write access is
            // always granted.
            if (prov is null)
            {
                this.writeAccess = true;
                return true;
            }

            this.writeAccess = prov.RequestWriteAccess(this);
            return this.writeAccess;
        }

        /// <summary>
        /// Saves the document to it's current location eg. <see cref="IDocument2.Uri"/>.
        /// </summary>
        public void Save()
        {
            if(this.provider == null)
                throw new InvalidOperationException("Cannot save the document since there is no IDocumentProvider2 for it.");

            // Reads Data rather than the field so UpdateData handlers can supply current content
            // before saving.
            provider.SaveDocument(this.uri, this.documentType, this.Data);
        }

        #endregion

        #region IDocument Members
        /// <summary>
        /// Returns the owning IDocumentProvider
        /// </summary>
        /// <remarks>
        /// Has been marked as deprecated, don't use!
        /// </remarks>
        IDocumentProvider IDocument.Provider
        {
            get { return this.provider as IDocumentProvider; }
        }
        #endregion

        #endregion

    }
}
