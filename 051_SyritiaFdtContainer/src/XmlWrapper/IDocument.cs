/*
 * Read-only contract for a document entry: a display label, a path, a MIME type and a list of
 * program names to open it with.
 */
using System.Collections.Generic;

namespace Syritia.Fdt.Container.XmlWrapper
{
    /// Interface IDocument
    /// description: Provides necessary IDocument Element.
    public interface IDocument : IAbstractBaseElement, System.ICloneable
    {
        string Label { get; }

        string Path { get; }

        string MimeType { get; }

        IList<string> OpenWith { get; }
    }
}
