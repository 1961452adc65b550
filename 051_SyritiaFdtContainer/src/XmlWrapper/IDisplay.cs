namespace Syritia.Fdt.Container.XmlWrapper
{
    /// Interface IDisplay
    /// description: Provides necessary IDisplay Element
    public interface IDisplay : IAbstractBaseElement, System.ICloneable
    {
        /// <summary>
        /// One of the few settable members here, so the shown value may be replaced after reading.
        /// </summary>
        string StringValue { get; set;}
    }
}
