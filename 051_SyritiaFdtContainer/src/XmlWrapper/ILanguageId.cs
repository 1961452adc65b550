namespace Syritia.Fdt.Container.XmlWrapper
{
    /// Interface ILanguageId
    /// description: Provides necessary ILanguageId Element.
    public interface ILanguageId : IAbstractBaseElement, System.ICloneable
    {
        /// <summary>
        /// Held as an int.
        /// </summary>
        int LanguageIdValue { get; }
    }
}
