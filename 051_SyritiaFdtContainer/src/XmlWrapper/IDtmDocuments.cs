using System.Collections.Generic;

namespace Syritia.Fdt.Container.XmlWrapper
{
    /// Interface IDtmDocuments
    /// description: Provides necessary IDtmDocuments Element.
    public interface IDtmDocuments : IAbstractBaseElement, System.ICloneable
    {
        /// <summary>
        /// Exposes the documents in list order.
        /// </summary>
        IList<IDtmDocument> DtmDocumentList { get; }
    }
}
