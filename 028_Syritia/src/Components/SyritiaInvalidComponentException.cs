namespace Syritia.Components
{
    using System;
    using System.Runtime.Serialization;
    using System.Security.Permissions;

    /// <summary>
    /// Thrown when a invalid Syritia configuration component is specified.
    /// </summary>
    [Serializable]
    public sealed class InvalidSyritiaComponentException : SyritiaException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidSyritiaComponentException" /> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="innerException">The inner exception.</param>
        public InvalidSyritiaComponentException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidSyritiaComponentException" /> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public InvalidSyritiaComponentException(string message) : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidSyritiaComponentException" /> class.
        /// </summary>
        public InvalidSyritiaComponentException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidSyritiaComponentException" /> class.
        /// </summary>
        /// <param name="info">The serialization information.</param>
        /// <param name="context">The streaming context.</param>
        [SecurityPermission(SecurityAction.LinkDemand, SerializationFormatter = true)]
        private InvalidSyritiaComponentException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
