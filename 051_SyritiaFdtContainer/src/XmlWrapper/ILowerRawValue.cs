namespace Syritia.Fdt.Container.XmlWrapper
{
    /// Interface ILowerRawValue
    /// description: Provides necessary ILowerRawValue Element.
    public interface ILowerRawValue : IAbstractBaseElement, System.ICloneable
    {
        /// <summary>
        /// The lower raw value as a double.
        /// </summary>
        double Number { get; }
    }
}
