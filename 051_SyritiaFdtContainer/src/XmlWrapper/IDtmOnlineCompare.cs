/*
 * Read-only result of an online comparison. It has a communication error, a node id, status flag
 * text, an equality flag and a list of status entries.
 */
using System.Collections.Generic;

namespace Syritia.Fdt.Container.XmlWrapper
{
    /// Interface IDtmOnlineCompare
    /// description: Provides necessary IDtmOnlineCompare Element.
    public interface IDtmOnlineCompare : IAbstractBaseElement, System.ICloneable
    {
        ICommunicationError CommunicationError{ get; }

        string NodeID { get; }

        string StatusFlag { get; }

        bool IsEqual { get; }

        IList<IEnumeratorEntry> StatusInformation { get; }
    }
}
