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
        DocumentExe,
        // Names that callers use for the same entries.
        DOCUMENT_FILE = DocumentFile,
        DOCUMENT_URL = DocumentUrl,
        DOCUMENT_EXE = DocumentExe
    }
}
