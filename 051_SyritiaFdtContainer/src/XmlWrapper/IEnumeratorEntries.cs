using System.Collections.Generic;

namespace Syritia.Fdt.Container.XmlWrapper
{
    /// Interface IEnumeratorEntries
    /// description: Provides necessary IEnumeratorEntries Element.
    public interface IEnumeratorEntries : IAbstractBaseElement, System.ICloneable
    {
        /// <summary>
        /// The entries of an enumeration, in list order.
        /// </summary>
        IList<IEnumeratorEntry> EnumeratorList { get; }
    }
}
