namespace Syritia.Fdt.Container.XmlWrapper
{
    /// Interface INumberData
    /// description: Provides necessary INumberData Element
    public interface INumberData : IAbstractBaseElement, System.ICloneable
    {
        /// <summary>
        /// A settable double.
        /// </summary>
        double Number { get; set;}
    }
}
