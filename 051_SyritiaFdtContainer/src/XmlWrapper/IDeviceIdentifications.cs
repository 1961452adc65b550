using System.Collections.Generic;

namespace Syritia.Fdt.Container.XmlWrapper
{
    /// Interface IDeviceIdentifications
    /// description: Provides necessary IDeviceIdentifications Element.
    public interface IDeviceIdentifications
    {
        /// <summary>
        /// This interface alone does not extend ICloneable or the base element; it only exposes the
        /// list.
        /// </summary>
        IList<IDeviceIdentification> DeviceIdentificationList { get; }
    }
}
