namespace Syritia.Fdt.Container
{
    /// <summary>
    /// Classification of a DTM document
    /// </summary>
    public enum DocumentClassification
    {
        /// <summary>
        /// help is 0 and the default.
        /// </summary>
        help,
        technicalDocumentation,
        orderingInformation,
        miscellaneous
    }
}
