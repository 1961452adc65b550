namespace Syritia.Fdt.Container
{
    /// <summary>
    /// Classification of the error occurred during a request
    /// </summary>
    public enum ErrorInfo
    {
        /// <summary>
        /// ok is 0, so an unset result reads as success.
        /// </summary>
        ok,
        failedToSet,
        failedDuplicateAddress,
        cancelled,
        dtmSpecificError
    }
}
