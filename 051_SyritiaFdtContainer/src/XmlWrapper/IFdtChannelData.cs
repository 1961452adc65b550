/*
 * Channel data shared by the fieldbus channel interfaces. It covers semantic information,
 * enumerations, unit, alarms, ranges, substitute value, dead band, typing, identifiers and the
 * owning proxy. Unlike most elements here, it derives only from ICloneable, not
 * IAbstractBaseElement.
 */
using System.Collections.Generic;

namespace Syritia.Fdt.Container.XmlWrapper
{
    /// Interface IFdtChannelData
    /// description: Provides necessary IFdtChannelData Element.
    public interface IFdtChannelData : System.ICloneable
    {
        IList<ISemanticInformation> SemanticInformations { get; }

        IBitEnumeratorEntries BitEnumeratorEntries { get; set;}

        IEnumeratorEntries EnumeratorEntries { get; set;}

        IUnit Unit { get; set;}

        IAlarms Alarms { get; set;}

        IRanges Ranges { get; set;}

        ISubstituteValue SubstituteValue { get; set;}

        IDeadBand DeadBand { get; set;}

        /// <summary>
        /// Nullable, so a channel may carry no application id.
        /// </summary>
        ApplicationID? ApplicationID { get; set;}

        DataType DataType { get; set; }

        string Tag { get; set;}

        SignalType SignalType { get; set; }

        string Id { get; set;}

        string Descriptor { get; set;}

        string FrameApplicationTag { get; set;}

        bool ProtectedByChannelAssignment { get; set;}

        /// <summary>
        /// Get-only link to the IProcessChannelProxy named Parent, so it cannot be reassigned
        /// through this interface.
        /// </summary>
        IProcessChannelProxy Parent { get; }
    }
}
