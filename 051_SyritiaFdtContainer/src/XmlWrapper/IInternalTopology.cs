/*
 * Read/write-access contract listing internal channels, each holding one module, under one
 * settable bus information element.
 */
using System.Collections.Generic;

namespace Syritia.Fdt.Container.XmlWrapper
{
    /// Interface IInternalTopology
    /// description: Provides necessary IInternalTopology Element
    public interface IInternalTopology : IAbstractBaseReadWriteAccessElement, IAbstractBaseElement, System.ICloneable
    {
        IList<IInternalChannel> InternalChannels { get; }

        IBusInformation BusInformation { get; set;}
    }
}
