namespace Syritia.Fdt.Container.XmlWrapper
{
    /// Interface IProfinetSendClockFactor
    /// description: Provides necessary IProfinetSendClockFactor Element.
    public interface IProfinetSendClockFactor : IAbstractBaseElement, System.ICloneable
    {
        /// <summary>
        /// A single 16-bit factor value.
        /// </summary>
        ushort SendClockFactor { get; }
    }
}
