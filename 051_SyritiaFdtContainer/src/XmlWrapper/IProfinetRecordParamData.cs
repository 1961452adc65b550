namespace Syritia.Fdt.Container.XmlWrapper
{
    /// Interface IProfinetRecordParamData
    /// description: Provides necessary IProfinetRecordParamData Element.
    public interface IProfinetRecordParamData : IAbstractBaseElement, System.ICloneable
    {
        ushort Index { get; }
        /// <summary>
        /// Record data is text and settable, while the index and name stay fixed.
        /// </summary>
        string RecordData { get; set;}
        string Name { get; }
    }
}
