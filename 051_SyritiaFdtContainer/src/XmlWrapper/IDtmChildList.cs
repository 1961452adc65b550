namespace Syritia.Fdt.Container.XmlWrapper
{
    /// Interface IDtmChildList
    /// description: Provides necessary IDtmChildList Element.
    public interface IDtmChildList : IAbstractBaseElement, System.ICloneable
    {
        /// <summary>
        /// Holds the system tags of the children.
        /// </summary>
        IDtmSystemTagList DtmSystemTagList { get; }

        /// <summary>
        /// Returns this element as XML text.
        /// </summary>
        string ReturnInstanceAsXml();
    }
}
