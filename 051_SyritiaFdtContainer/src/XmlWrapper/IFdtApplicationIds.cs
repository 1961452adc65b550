/*
 * Contract for a set of application ids: a get-only list and an AddApplicationId method to add
 * one.
 */
using System.Collections.Generic;

namespace Syritia.Fdt.Container.XmlWrapper
{
    /// Interface IFdtApplicationIds
    /// description: Provides necessary IFdtApplicationIds Element.
    public interface IFdtApplicationIds : IAbstractBaseElement, System.ICloneable
    {
        IList<IApplicationId> ApplicationIds { get; }

        void AddApplicationId(IApplicationId applicationId);
    }
}
