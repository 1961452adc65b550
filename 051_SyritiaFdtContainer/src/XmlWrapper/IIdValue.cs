namespace Syritia.Fdt.Container.XmlWrapper
{
    /// Interface IIdValue
    /// description: Provides necessary IIdValue Element.
    public interface IIdValue : IIdElement, IAbstractBaseElement, System.ICloneable
    {
        /// <summary>
        /// Adds a name to the base id element.
        /// </summary>
        string Name { get; }
    }
}
