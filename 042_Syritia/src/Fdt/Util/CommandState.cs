namespace Syritia.Fdt.Util
{
    /// <summary>
    /// The contexts in which FDT code asks commands for their state and runs them.
    /// </summary>
    public static class CommandState
    {
        /// <summary>
        /// A command run from the context menu of a DTM in a tree.
        /// </summary>
        public const string HOST_PROXY_CONTEXT_MENU = "HostProxyContextMenu";
    }
}
