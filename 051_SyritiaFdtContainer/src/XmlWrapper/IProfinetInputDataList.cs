namespace Syritia.Fdt.Container.XmlWrapper
{
    /// Interface IProfinetInputDataList
    /// description: Provides necessary IProfinetInputDataList Element.
    public interface IProfinetInputDataList : IAbstractBaseElement, System.ICloneable
    {
        /// <summary>
        /// Nullable: null means no consistency is given.
        /// </summary>
        Consistency? Consistency { get; }

        IChannelReferences ChannelReferences { get; }
    }
}
