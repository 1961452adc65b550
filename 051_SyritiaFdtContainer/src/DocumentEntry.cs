namespace Syritia.Fdt.Container
{
    /// <summary>
    /// Kind of document entry
    /// </summary>
    public enum DocumentEntry
    {
        /// <summary>
        /// DocumentFile is 0 and the default.
        /// </summary>
        DocumentFile,
        DocumentUrl,
        DocumentExe
    }
}
