namespace Syritia.Fdt.Container.XmlWrapper
{
    /// Interface IProfinetReductionRatio
    /// description: Provides necessary IProfinetReductionRatio Element.
    public interface IProfinetReductionRatio : IAbstractBaseElement, System.ICloneable
    {
        /// <summary>
        /// A single 16-bit ratio value.
        /// </summary>
        ushort ReductionRatio { get; }
    }
}
