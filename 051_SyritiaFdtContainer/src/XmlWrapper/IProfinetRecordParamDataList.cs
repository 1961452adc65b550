using System.Collections.Generic;

namespace Syritia.Fdt.Container.XmlWrapper
{
    /// Interface IProfinetRecordParamDataList
    /// description: Provides necessary IProfinetRecordParamDataList Element.
    public interface IProfinetRecordParamDataList : IAbstractBaseElement, System.ICloneable
    {
        /// <summary>
        /// Named like the element type, yet holds the whole list.
        /// </summary>
        IList<IProfinetRecordParamData> ProfinetRecordParamData { get; }
    }
}
