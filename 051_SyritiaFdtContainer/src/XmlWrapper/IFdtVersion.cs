namespace Syritia.Fdt.Container.XmlWrapper
{
    /// Interface IFdtVersion
    /// description: Provides necessary IFdtVersion Element.
    public interface IFdtVersion : IAbstractBaseElement, System.ICloneable
    {
        /// <summary>
        /// All three parts are strings, so they compare as text, not as numbers.
        /// </summary>
        string Major { get; }

        string Minor { get; }

        string Release { get; }
    }
}
