namespace Syritia.Fdt.Container.XmlWrapper
{
    /// Interface IDeviceIcon
    /// description: Provides necessary IDeviceIcon Element.
    public interface IDeviceIcon : IAbstractBaseElement, System.ICloneable
    {
        string Path { get; }

        /// <summary>
        /// Nullable: an icon may leave its graphic state unset.
        /// </summary>
        DeviceGraphicState? DeviceGraphicState { get; }
    }
}
