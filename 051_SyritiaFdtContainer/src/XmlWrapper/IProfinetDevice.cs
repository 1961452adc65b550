/*
 * Read-only PROFINET device with an identification, a list of ARs, and timing properties listing
 * send clock factors and reduction ratios.
 */
using System.Collections.Generic;

namespace Syritia.Fdt.Container.XmlWrapper
{
    /// Interface IProfinetDevice
    /// description: Provides necessary IProfinetDevice Element.
    public interface IProfinetDevice : IAbstractBaseElement, System.ICloneable
    {
        IProfinetIdentification Identification { get; }

        IList<IProfinetAR> AR { get; }

        IProfinetTimingProperties TimingProperties { get; }
    }
}
