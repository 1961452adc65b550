namespace Syritia.Fdt.Container.XmlWrapper
{
    /// Interface IFdtHartChannel
    /// description: Provides necessary IFdtHartChannel Element.
    public interface IFdtHartChannel : IFdtChannelData, System.ICloneable
    {
        /// <summary>
        /// A length in bytes, unlike the bit lengths of the other fieldbus channels.
        /// </summary>
        uint ByteLength { get; }

        /// <summary>
        /// The HART commands used to read and write this channel.
        /// </summary>
        IReadCommand ReadCommand { get; }

        IWriteCommand WriteCommand { get; }
    }
}
