namespace Syritia.Fdt.Container.XmlWrapper
{
    /// Interface IDtmSystemTag
    /// description: Provides necessary IDtmSystemTag Element.
    public interface IDtmSystemTag : IAbstractBaseElement, System.ICloneable
    {
        /// <summary>
        /// A single system tag string.
        /// </summary>
        string SystemTag { get; }
    }
}
