namespace Syritia.Fdt.Container.XmlWrapper
{
    /// Interface IIOLinkAddress
    /// description: Provides necessary IIOLinkAddress Element.
    public interface IIOLinkAddress : IAbstractBaseElement, System.ICloneable
    {
        /// <summary>
        /// An unsigned port number that may be changed.
        /// </summary>
        uint PortNumber { get; set;}
    }
}
