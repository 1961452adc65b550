namespace Syritia.Fdt.Container
{
    /// <summary>
    /// Handling of discarded IO status bytes
    /// </summary>
    public enum DiscardIOXS
    {
        /// <summary>
        /// Expected is 0 and the default.
        /// </summary>
        Expected,
        Zero
    }
}
