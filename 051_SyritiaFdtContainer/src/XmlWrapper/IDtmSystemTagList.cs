using System.Collections.Generic;

namespace Syritia.Fdt.Container.XmlWrapper
{
    /// Interface IDtmSystemTagList
    /// description: Provides necessary IDtmSystemTagList Element.
    public interface IDtmSystemTagList : IAbstractBaseElement, System.ICloneable
    {
        /// <summary>
        /// A mutable list; callers may add or remove tags through it.
        /// </summary>
        IList<IDtmSystemTag> DtmSystemTags { get; }
   }
}
