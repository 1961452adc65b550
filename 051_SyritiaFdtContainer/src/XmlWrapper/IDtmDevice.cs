/*
 * Read/write-access contract for a device element. It holds a get-only list of bus informations
 * and settable channel references, internal topology, exported variables and tag.
 */
using System.Collections.Generic;

namespace Syritia.Fdt.Container.XmlWrapper
{
    /// Interface IDtmDevice
    /// description: Provides necessary IDtmDevice Element.
    public interface IDtmDevice : IAbstractBaseReadWriteAccessElement, IAbstractBaseElement, System.ICloneable
    {
        IList<IBusInformation> BusInformations { get; }

        IChannelReferences ChannelReferences { get; set;}

        IInternalTopology InternalTopology { get; set;}

        IExportedVariables ExportedVariables { get; set;}

        string Tag { get; set;}

        /// <summary>
        /// Nullable, so an unset redundancy value stays distinct from false.
        /// </summary>
        bool? Redundant { get; set;}
    }
}
