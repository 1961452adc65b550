namespace Syritia.SignalConnection
{
    /// <summary>
    /// Orientation of an adapter within a connection.
    /// </summary>
    public enum AdapterOrientation
    {
        /// <summary>
        /// Source side of the connection.
        /// </summary>
        Source = 0,

        /// <summary>
        /// Destination side of the connection.
        /// </summary>
        Destination = 1,
    }
}
