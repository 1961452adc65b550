namespace Syritia.SignalConnection
{
    /// <summary>
    /// Filter options used to select connections.
    /// </summary>
    public enum ConnectionFilter
    {
        /// <summary>
        /// All connections.
        /// </summary>
        All = 0,

        /// <summary>
        /// Connections whose source (From) matches.
        /// </summary>
        From = 1,

        /// <summary>
        /// Connections whose target (To) matches.
        /// </summary>
        To = 2,
    }
}
