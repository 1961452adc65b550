using System;

namespace Syritia.Fdt.Container.XmlWrapper
{
    /// Interface IDocumentFile
    /// description: Provides necessary IDocumentFile Element.
    public interface IDocumentFile : IAbstractBaseElement, System.ICloneable
    {
        /// <summary>
        /// Held as a Uri in the same way as the executable file.
        /// </summary>
        Uri File { get; }
    }
}
