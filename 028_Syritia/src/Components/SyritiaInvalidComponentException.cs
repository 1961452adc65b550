namespace Syritia.Components
{
    using System;
    using System.Runtime.Serialization;
    using System.Security.Permissions;

    /// <summary>
    /// Thrown when a invalid Syritia configuration component is specified.
    /// </summary>
    [Serializable]
    public sealed class SyritiaInvalidComponentException : SyritiaException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SyritiaInvalidComponentException" /> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="innerException">The inner exception.</param>
        public SyritiaInvalidComponentException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SyritiaInvalidComponentException" /> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public SyritiaInvalidComponentException(string message) : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SyritiaInvalidComponentException" /> class.
        /// </summary>
        public SyritiaInvalidComponentException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SyritiaInvalidComponentException" /> class.
        /// </summary>
        /// <param name="info">The serialization information.</param>
        /// <param name="context">The streaming context.</param>
        [SecurityPermission(SecurityAction.LinkDemand, SerializationFormatter = true)]
        private SyritiaInvalidComponentException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
