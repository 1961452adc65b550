namespace Syritia.UserManagement {
    /// <summary>
    /// Ordered from longest-lived to shortest-lived result; a check's result may be reused only as
    /// long as its value allows.
    /// </summary>
    public enum ResultVolatility {
        /// <summary>
        /// The result of the embedded check is valid for unlimited time
        /// </summary>
        Static,

        /// <summary>
        /// The result of the embedded check is valid for specific users (user name unknown)
        /// </summary>
        Auth,

        /// <summary>
        /// The result of the embedded check is valid for specific contexts
        /// </summary>
        ContextData,

        /// <summary>
        /// The result of the embedded check is valid for only one check, all subsequent checks should be invalidly, too
        /// </summary>
        Stable
    }
}
