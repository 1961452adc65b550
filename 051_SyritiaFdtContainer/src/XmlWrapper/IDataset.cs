namespace Syritia.Fdt.Container.XmlWrapper
{
    /// Interface IDataset
    /// description: Provides necessary IDataset Element.
    public interface IDataset : IAbstractBaseElement, System.ICloneable
    {
        /// <summary>
        /// The system tag names the dataset; it is read-only, so implementations fix it when the
        /// element is built.
        /// </summary>
        string SystemTag { get; }

        string Stream { get; }
    }
}
