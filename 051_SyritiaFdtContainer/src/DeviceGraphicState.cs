namespace Syritia.Fdt.Container
{
    /// <summary>
    /// Kind of device graphic
    /// </summary>
    public enum DeviceGraphicState
    {
        /// <summary>
        /// device has value 0 and is the default.
        /// </summary>
        device,
        diagnosis,
        oem
    }
}
