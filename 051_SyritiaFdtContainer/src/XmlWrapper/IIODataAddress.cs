namespace Syritia.Fdt.Container.XmlWrapper
{
    /// Interface IIODataAddress
    /// description: Provides necessary IIODataAddress Element.
    public interface IIODataAddress : IAbstractBaseElement, System.ICloneable
    {
        /// <summary>
        /// An unsigned offset in bits.
        /// </summary>
        uint BitOffset { get; }
    }
}
