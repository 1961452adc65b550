namespace Syritia.Fdt.Container.XmlWrapper
{
    /// Interface IDeadBand
    /// description: Provides necessary IDeadBand Element.
    public interface IDeadBand : IAbstractBaseElement, System.ICloneable
    {
        /// <summary>
        /// A double, so the dead band may hold fractional values.
        /// </summary>
        double Number { get; }
    }
}
