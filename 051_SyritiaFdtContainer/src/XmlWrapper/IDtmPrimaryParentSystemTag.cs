namespace Syritia.Fdt.Container.XmlWrapper
{
    /// Interface IDtmPrimaryParentSystemTag
    /// description: Provides necessary IDtmPrimaryParentSystemTag Element.
    public interface IDtmPrimaryParentSystemTag : IAbstractBaseElement, System.ICloneable
    {
        /// <summary>
        /// Names the primary parent among the tags in the list.
        /// </summary>
        string SystemTag { get; }
    }
}
