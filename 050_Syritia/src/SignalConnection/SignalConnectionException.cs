using System;

namespace Syritia.SignalConnection
{
    /// <summary>
    /// Class for exceptions thrown by Classes from Syritia.SignalConnection namespace.
    /// </summary>
    [Serializable]
    public sealed class SignalConnectionException : Exception
    {
        /// <summary>
        /// Initializes a SignalConnectionException instance.
        /// </summary>
        /// <param name="message">Message that describes the exception.</param>
        /// <param name="innerException">Inner Exception.</param>
        public SignalConnectionException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a SignalConnectionException instance.
        /// </summary>
        /// <param name="message">Message that describes the exception.</param>
        public SignalConnectionException(string message) : base(message)
        {
        }

        /// <summary>
        /// Initializes a SignalConnectionException instance.
        /// </summary>
        public SignalConnectionException() : base()
        {
        }

        #region private c'tors
        /// <summary>
        /// Initializes a SignalConnectionException instance.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        private SignalConnectionException(System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }
        #endregion
    }
}
