namespace Syritia.Fdt.Container.XmlWrapper
{
    /// Interface IDpAddress
    /// description: Provides necessary IDpAddress Element.
    public interface IDpAddress : IAbstractBaseElement, System.ICloneable
    {
        /// <summary>
        /// Both values are unsigned, so negative bit positions or lengths cannot be stored.
        /// </summary>
        uint BitPosition { get; set; }

        uint BitLength { get; set; }
    }
}
