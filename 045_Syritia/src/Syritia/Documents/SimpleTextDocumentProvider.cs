using System;
using System.IO;
using System.Text;
using System.Globalization;
using Syritia.Components;

namespace Syritia.Documents
{
    /// <summary>
    /// Provides a read-only text document provider.
    /// </summary>
    public class SimpleTextDocumentProvider: SyritiaComponent, IDocumentProvider2
    {
        private IUriResolverService uriResolverService;

        /// <summary>
        /// Resolved lazily from the component's services and cached; throws each time it is still
        /// missing.
        /// </summary>
        private IUriResolverService UriResolver
        {
            get
            {
                if (this.uriResolverService == null)
                    this.uriResolverService = this.GetService(typeof(IUriResolverService)) as IUriResolverService;

                if (this.uriResolverService == null)
                    throw new ServiceNotFoundException(string.Format(CultureInfo.InvariantCulture, "The service '{0}' was not found.", typeof(IUriResolverService).FullName));

                return this.uriResolverService;
            }
        }

        /// <summary>
        /// Opens a document.
        /// </summary>
        /// <param name="uri">Uri to document location.</param>
        /// <param name="documentType">Document type.</param>
        /// <param name="writeAccess">Requests write access to this document.</param>
        /// <param name="writeAccessAllowed">An out value that will indicate if write access has been granted.</param>
        /// <returns>The text of the opened document.</returns>
        public object OpenDocument(Uri uri, string documentType, bool writeAccess, out bool writeAccessAllowed)
        {
            using (Stream stream = this.UriResolver.GetReadStream(uri))
            {
                // Whatever write access the caller asked for is granted without checking the
                // target.
                writeAccessAllowed = writeAccess;
                return this.OpenDocument(stream, documentType);
            }
        }

        /// <summary>
        /// Opens a document from a stream.
        /// </summary>
        /// <param name="stream">Input stream.</param>
        /// <param name="documentType">Document type.</param>
        /// <returns>The text of the opened document.</returns>
        public object OpenDocument(Stream stream, string documentType)
        {
            // The reader is not disposed so the caller's stream stays open; the caller owns the
            // stream.
            return new StreamReader(stream, Encoding.UTF8).ReadToEnd();
        }

        /// <summary>
        /// Saves a document model to a file.
        /// </summary>
        /// <param name="uri">Uri of target file.</param>
        /// <param name="documentType">Docment type.</param>
        /// <param name="data">Data of the document.</param>
        public void SaveDocument(Uri uri, string documentType, object data)
        {
            using (Stream stream = this.UriResolver.GetWriteStream(uri))
            {
                this.SaveDocument(stream, documentType, data);
            }
        }

        /// <summary>
        /// Saves a document to a stream.
        /// </summary>
        /// <param name="stream">Target (output) stream.</param>
        /// <param name="documentType">Docment type.</param>
        /// <param name="data">Data of the document.</param>
        public void SaveDocument(Stream stream, string documentType, object data)
        {
            // Data that is not a string writes nothing, leaving the target empty, which for a file
            // stream opened with Create means truncated.
            string text = data as string;
            if (text != null)
            {
                // The writer is flushed but not disposed so the caller's stream stays open.
                var sw = new StreamWriter(stream, Encoding.UTF8);
                sw.Write(text);
                sw.Flush();
            }
        }

        public void UpdateDocument(Uri uri, string documentType, object data)
        {
            throw new NotSupportedException();
        }

        public void UpdateDocument(Stream stream, string documentType, object data)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Documents from this provider call this through Document.RequestWriteAccess, which then
        /// throws NotSupportedException.
        /// </summary>
        public bool RequestWriteAccess(IDocument2 document)
        {
            throw new NotSupportedException();
        }
    }
}
