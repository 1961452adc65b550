/*
 * PCP address given by invoke id, index and subindex, with a nullable bit position and bit length.
 */
namespace Syritia.Fdt.Container.XmlWrapper
{
    /// Interface IPcpAddress
    /// description: Provides necessary IPcpAddress Element.
    public interface IPcpAddress : IAbstractBaseElement, System.ICloneable
    {
        uint InvokeId { get; set;}

        uint Index { get; set;}

        uint SubIndex { get; set;}
        uint? BitPosition { get; set;}
        uint? BitLength { get; set;}
    }
}
