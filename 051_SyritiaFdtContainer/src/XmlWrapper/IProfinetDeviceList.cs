using System.Collections.Generic;

namespace Syritia.Fdt.Container.XmlWrapper
{
    /// Interface IProfinetDeviceList
    /// description: Provides necessary IProfinetDeviceList Element.
    public interface IProfinetDeviceList : IAbstractBaseElement, System.ICloneable
    {
        IList<IProfinetDevice> Devices { get; }

        /// <summary>
        /// One network setting for all devices in the list.
        /// </summary>
        IProfinetNetwork Network { get; }
    }
}
