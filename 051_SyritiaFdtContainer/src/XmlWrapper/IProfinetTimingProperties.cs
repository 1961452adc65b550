/*
 * Read-only timing options held as lists of send clock factor and reduction ratio elements, each
 * wrapping one 16-bit value.
 */
using System.Collections.Generic;

namespace Syritia.Fdt.Container.XmlWrapper
{
    /// Interface IProfinetTimingProperties
    /// description: Provides necessary IProfinetTimingProperties Element.
    public interface IProfinetTimingProperties : IAbstractBaseElement, System.ICloneable
    {
        IList<IProfinetSendClockFactor> SendClockFactors { get; }
        IList<IProfinetReductionRatio> ReductionRatios { get; }
    }
}
