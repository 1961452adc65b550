namespace Syritia.Fdt.Container.XmlWrapper
{
    /// Interface IEnumeratorEntry
    /// description: Provides necessary IEnumeratorEntry Element.
    public interface IEnumeratorEntry : IAbstractBaseElement, System.ICloneable
    {
        /// <summary>
        /// Unsigned, so the index of an entry can't be negative.
        /// </summary>
        uint Index { get; set;}

        string Name { get; set;}

        string Descriptor { get; set;}
    }
}
