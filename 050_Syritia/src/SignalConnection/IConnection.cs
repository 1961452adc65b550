namespace Syritia.SignalConnection
{
    /// <summary>
    /// Represents a connection between two IO-signals.
    /// </summary>
    public interface IConnection
    {
        /// <summary>
        /// Indicates whether the connection is displayed in read only item color.
        /// </summary>
        bool Error
        {
            // This flag is read-only here, and implementations decide when it is set.
            get;
        }

        /// <summary>
        /// Source of the data transmitted by the connection.
        /// </summary>
        ConnectedSignal From 
        { 
            get; 
        }

        /// <summary>
        /// Destination of the data transmitted by the connection.
        /// </summary>
        ConnectedSignal To 
        { 
            get; 
        }
    }
}
