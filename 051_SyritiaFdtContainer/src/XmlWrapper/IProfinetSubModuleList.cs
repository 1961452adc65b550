using System.Collections.Generic;

namespace Syritia.Fdt.Container.XmlWrapper
{
    /// Interface IProfinetSubModuleList
    /// description: Provides necessary IProfinetSubModuleList Element.
    public interface IProfinetSubModuleList : IAbstractBaseElement, System.ICloneable
    {
        /// <summary>
        /// The submodules in list order.
        /// </summary>
        IList<IProfinetSubModule> SubModules { get; }
    }
}
