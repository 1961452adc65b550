namespace Syritia.Fdt.Container
{
    /// <summary>
    /// Pattern used to display the name of a DTM
    /// </summary>
    public enum DtmNameDisplayPattern
    {
        /// <summary>
        /// IndividualName is 0 and the default pattern of an unset field.
        /// </summary>
        IndividualName,
        OriginalName,
        FdtTag,
        /// <summary>
        /// Names that callers use for the same patterns: the catalog and manufacturer's names are
        /// the original name.
        /// </summary>
        Name = IndividualName,
        DTM_NAME_USER_DEFINITION = IndividualName,
        DTM_NAME_FDT_TAG = FdtTag,
        CatalogName = OriginalName,
        ManufacturerDeviceNameAddress = OriginalName
    }
}
