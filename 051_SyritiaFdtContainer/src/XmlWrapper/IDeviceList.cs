/*
 * Read-only contract for a device list. It carries an optional error code and its text, the
 * devices, and an optional flag for showing a user interface.
 */
using System.Collections.Generic;

namespace Syritia.Fdt.Container.XmlWrapper
{
    /// Interface IDeviceList
    /// description: Provides necessary IDeviceList Element.
    public interface IDeviceList : IAbstractBaseElement, System.ICloneable
    {
        ErrorInfo? ErrorInfo { get; }

        string ErrorDescription { get; }

        IList<IDevice> Devices{ get; }

        ShowUserInterface? ShowUserInterface { get; }
    }
}
