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
        FdtTag
    }
}
