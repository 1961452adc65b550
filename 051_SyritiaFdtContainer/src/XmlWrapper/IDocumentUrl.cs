using System;

namespace Syritia.Fdt.Container.XmlWrapper
{
    /// Interface of IDocumentUrl
    /// description: Provides necessary IDocumentUrl Element.
    public interface IDocumentUrl : IAbstractBaseElement, System.ICloneable
    {
        /// <summary>
        /// url
        /// </summary>
        Uri Url { get; }
    }
}
