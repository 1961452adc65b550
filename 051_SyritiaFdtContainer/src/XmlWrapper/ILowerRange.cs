/*
 * Lower bound of a range that can hold number, string, time or channel-reference data, with a
 * read-only RangeEntry value.
 */
namespace Syritia.Fdt.Container.XmlWrapper
{
    /// Interface ILowerRange
    /// description: Provides necessary ILowerRange Element.
    public interface ILowerRange : IAbstractBaseElement, System.ICloneable
    {
        INumberData NumberData { get; set;}

        IStringData StringData { get; set;}

        ITimeData TimeData { get; set;}

        IChannelReference ChannelReference { get; set;}

        RangeEntry RangeEntry { get; }
    }
}
