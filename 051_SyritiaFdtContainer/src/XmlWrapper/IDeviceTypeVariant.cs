/*
 * Read-only contract for one device type variant. Its value, descriptive info and order code are
 * all plain strings.
 */
using System;

namespace Syritia.Fdt.Container.XmlWrapper
{
    /// Interface IDeviceTypeVariant
    /// description: Provides necessary IDeviceTypeVariant Element.
    public interface IDeviceTypeVariant : IAbstractBaseElement, System.ICloneable
    {
        String DeviceTypeVariantValue { get; }

        String DeviceTypeVariantInfo { get; }

        String OrderCode { get; }
    }
}
