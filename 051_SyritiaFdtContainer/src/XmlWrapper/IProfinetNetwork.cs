/*
 * Settable station network settings: name, DynIpAddress flag, IP address, subnet mask, default
 * gateway, ExtAddrSupported flag and MAC address, with every address kept as a string.
 */
namespace Syritia.Fdt.Container.XmlWrapper
{
    /// Interface IProfinetNetwork
    /// description: Provides necessary IProfinetNetwork Element.
    public interface IProfinetNetwork : IAbstractBaseElement, System.ICloneable
    {
        string NameOfStation { get; set;}
        bool DynIpAddress { get; set;}
        string IpAddress { get; set;}
        string IpSubnetMask { get; set;}
        string IpDefaultGateway { get; set;}
        bool ExtAddrSupported { get; set;}
        string MacAddress { get; set;}
    }
}
