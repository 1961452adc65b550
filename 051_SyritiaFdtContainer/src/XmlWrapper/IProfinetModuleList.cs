using System.Collections.Generic;

namespace Syritia.Fdt.Container.XmlWrapper
{
    /// Interface IProfinetModuleList
    /// description: Provides necessary IProfinetModuleList Element.
    public interface IProfinetModuleList : IAbstractBaseElement, System.ICloneable
    {
        /// <summary>
        /// The modules in list order.
        /// </summary>
        IList<IProfinetModule> Modules { get; }
    }
}
