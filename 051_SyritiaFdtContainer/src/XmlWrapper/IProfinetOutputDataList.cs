namespace Syritia.Fdt.Container.XmlWrapper
{
    /// Interface IProfinetOutputDataList
    /// description: Provides necessary IProfinetOutputDataList Element.
    public interface IProfinetOutputDataList : IAbstractBaseElement, System.ICloneable
    {
        /// <summary>
        /// Nullable: null means no consistency is given.
        /// </summary>
        Consistency? Consistency { get; }

        IChannelReferences ChannelReferences { get; }
    }
}
