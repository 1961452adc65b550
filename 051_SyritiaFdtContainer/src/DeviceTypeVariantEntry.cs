namespace Syritia.Fdt.Container
{
    /// <summary>
    /// FDT 1.2 DeviceTypeVariant entry
    /// </summary>
    public enum DeviceTypeVariantEntry
    {
        /// <summary>
        /// FDT 1.1 - Vendor, ProductCode and RevisionNo entries
        /// </summary>
        DeviceTypeVariant,
        /// <summary>
        /// FDT 1.2 DeviceTypeVariants entry - used also if FDT 1.1 DeviceTypeVariant entry is reported
        /// </summary>
        DeviceTypeVariants,
        // Names that callers use for the same entries.
        VARIANT = DeviceTypeVariant,
        TYPE = DeviceTypeVariants,
        None
    }
}
