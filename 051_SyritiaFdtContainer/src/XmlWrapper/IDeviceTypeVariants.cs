/*
 * Holds a collection of device type variants behind a get-only list property.
 */
using System.Collections.Generic;

namespace Syritia.Fdt.Container.XmlWrapper
{
    public interface IDeviceTypeVariants : IAbstractBaseElement, System.ICloneable
    {
        IList<IDeviceTypeVariant> DeviceTypeVariantList { get; }
    }
}
