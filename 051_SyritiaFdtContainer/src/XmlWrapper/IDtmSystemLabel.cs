namespace Syritia.Fdt.Container.XmlWrapper
{
    /// Interface IDtmSystemLabel
    /// description: Provides necessary IDtmSystemLabel Element.
    public interface IDtmSystemLabel : IAbstractBaseElement, System.ICloneable
    {
        /// <summary>
        /// A single label string, returned as XML by the method below.
        /// </summary>
        string SystemLabel { get; }

        string ReturnInstanceAsXml();
    }
}
