namespace Syritia.Fdt.Container.XmlWrapper
{
    /// Interface IInterbusAddress
    /// description: Provides necessary IInterbusAddress Element.
    public interface IInterbusAddress : IAbstractBaseElement, System.ICloneable
    {
        /// <summary>
        /// All three address parts are unsigned and settable.
        /// </summary>
        uint SystemNumber { get; set;}

        uint SegmentNumber { get; set;}

        uint PositionNumber { get; set;}
    }
}
