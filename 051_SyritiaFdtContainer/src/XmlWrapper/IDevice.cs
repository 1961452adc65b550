namespace Syritia.Fdt.Container.XmlWrapper
{
    /// Interface IDevice
    /// description: Provides necessary IDevice Element.
    public interface IDevice : IAbstractBaseElement, System.ICloneable
    {
        string SystemTag { get; }

        /// <summary>
        /// Nullable, so a device without error information reports null rather than a default enum
        /// value.
        /// </summary>
        ErrorInfo? ErrorInfo { get; }

        string ErrorDescription { get; }

        /// <summary>
        /// The bus addresses belong to this device and can only be read through this interface.
        /// </summary>
        IBusAddressList BusAddressList { get; }
    }
}
