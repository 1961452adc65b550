/*
 * Obsolete, editor-hidden document contract with a URI, type, provider, settable data and Save;
 * IDocument2 replaces it.
 */
using System;
using System.ComponentModel;

namespace Syritia.Documents
{
    [Obsolete("Use IDocument2 instead")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IDocument
    {
        Uri Uri { get; }
        string DocumentType { get; }
        IDocumentProvider Provider { get; }
        object Data { get; set; }
        void Save();
    }
}
