namespace Syritia.Fdt.Container.XmlWrapper
{
    /// Interface IInternalChannel
    /// description: Provides necessary IInternalChannel Element.
    public interface IInternalChannel : IAbstractBaseReadWriteAccessElement, IAbstractBaseElement, System.ICloneable
    {
        /// <summary>
        /// The module behind this internal channel.
        /// </summary>
        IModule Module { get; set;}
    }
}
