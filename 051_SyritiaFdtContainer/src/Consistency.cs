namespace Syritia.Fdt.Container
{
    /// <summary>
    /// Consistency of data items
    /// </summary>
    public enum Consistency
    {
        /// <summary>
        /// itemConsistency is 0 and the default.
        /// </summary>
        itemConsistency,
        allItemsConsistency,
        item = itemConsistency
    }
}
