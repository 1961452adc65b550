namespace Syritia.UserManagement {
    /// <summary>
    /// Ordered from longest-lived to shortest-lived result; a check's result may be reused only as
    /// long as its value allows.
    /// </summary>
    public enum ResultVolatility {
        /// <summary>
        /// The result of the embedded check is valid for unlimited time
        /// </summary>
        Permanent,

        /// <summary>
        /// The result of the embedded check is valid for specific users (user name unknown)
        /// </summary>
        UserSpecific,

        /// <summary>
        /// The result of the embedded check is valid for specific contexts
        /// </summary>
        ContextSpecific,

        /// <summary>
        /// The result of the embedded check is valid for only one check, all subsequent checks should be invalidly, too
        /// </summary>
        Volatile
    }
}
