/*
 * Settable status-bit description for a channel: a Logic value plus optional positions for the
 * invalid, simulation and substitute-value bits.
 */
namespace Syritia.Fdt.Container.XmlWrapper
{
    /// Interface IFdtChannelStatusInformation
    /// description: Provides necessary IFdtChannelStatusInformation Element.
    public interface IFdtChannelStatusInformation : IAbstractBaseElement, System.ICloneable
    {
        Logic Logic { get; set;}

        uint? InvalidBit { get; set;}

        uint? SimulationBit { get; set;}

        uint? SubstituteValueBit { get; set;}
    }
}
