namespace Syritia.Online.Services
{
    /// <summary>
    /// Defines optional server startup modes.
    /// </summary>
    public enum StartMode : short
    {
        /// <summary>
        /// Instructs the server to bootstrap itself from
        /// the secret configuration.
        /// </summary>
        ColdStart = 1,

        /// <summary>
        /// Instructs the server to warm register with the
        /// specified endpoint.
        /// </summary>
        WarmStart = 2,

        /// <summary>
        /// Instructs the server to perform a warm start but assume the
        /// old credentials before registering.
        /// </summary>
        HotStart = 3
    }
}
