/*
 * Older provider contract that loads and saves a document, given the whole legacy document object.
 */
using System;
using System.ComponentModel;

namespace Syritia.UIFramework
{
  [Obsolete("Use IDocumentProvider2 instead")]
  [EditorBrowsable(EditorBrowsableState.Never)]
  public interface IDocumentProvider
  {
    object OpenDocument(IDocument document);
    void SaveDocument(IDocument document);
  }
}
