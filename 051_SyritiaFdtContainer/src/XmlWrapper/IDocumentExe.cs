using System;

namespace Syritia.Fdt.Container.XmlWrapper
{
    /// Interface IDocumentExe
    /// description: Provides necessary IDocumentExe Element.
    public interface IDocumentExe : IAbstractBaseElement, System.ICloneable
    {
        /// <summary>
        /// A Uri, so the parsed element holds an absolute or relative URI, not a raw path.
        /// </summary>
        Uri File { get; }

        /// <summary>
        /// Parameters are passed as one string and not split here.
        /// </summary>
        string Parameters { get; }
   }
}
