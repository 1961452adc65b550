namespace Syritia.Fdt.Container.XmlWrapper
{
    /// Interface IDeviceBitmap
    /// description: Provides necessary IDeviceBitmap Element.
    public interface IDeviceBitmap : IAbstractBaseElement, System.ICloneable
    {
        /// <summary>
        /// The path is kept as a plain string, not a Uri like the document files.
        /// </summary>
        string Path { get; }

        /// <summary>
        /// Nullable: a bitmap may leave its graphic state unset.
        /// </summary>
        DeviceGraphicState? DeviceGraphicState { get; }
    }
}
