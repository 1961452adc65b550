namespace Syritia.Fdt.Container.XmlWrapper
{
    /// Interface IProcessAddress
    /// description: Provides necessary interface IProcessAddress Element.
    public interface IProcessAddress : IAbstractBaseElement, System.ICloneable
    {
        /// <summary>
        /// Both values are unsigned, as in IDpAddress.
        /// </summary>
        uint BitPosition { get; set;}

        uint BitLength { get; set;}
    }
}
