/*
 * Older document contract: a document known by Uri and type, whose data its provider loads and
 * saves.
 */
using System;
using System.ComponentModel;

namespace Syritia.UIFramework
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
