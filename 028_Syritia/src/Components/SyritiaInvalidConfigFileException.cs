namespace Syritia.Components
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using System.Security.Permissions;

    /// <summary>
    /// Thrown when the configuration of a component's XML parameters is invalid.
    /// </summary>
    [Serializable]
    public sealed class SyritiaInvalidConfigFileException : SyritiaException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SyritiaInvalidConfigFileException" /> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="innerException">The inner exception.</param>
        public SyritiaInvalidConfigFileException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SyritiaInvalidConfigFileException" /> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public SyritiaInvalidConfigFileException(string message) : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SyritiaInvalidConfigFileException" /> class.
        /// </summary>
        public SyritiaInvalidConfigFileException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SyritiaInvalidConfigFileException" /> class.
        /// </summary>
        /// <param name="info">The serialization information.</param>
        /// <param name="context">The streaming context.</param>
        [SecurityPermission(SecurityAction.LinkDemand, SerializationFormatter = true)]
        private SyritiaInvalidConfigFileException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
