namespace Syritia.Components
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using System.Security.Permissions;

    /// <summary>
    /// Thrown when a general exception occurs.
    /// </summary>
    [Serializable]
    public sealed class GeneralSyritiaException : SyritiaException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GeneralSyritiaException" /> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="innerException">The inner exception.</param>
        public GeneralSyritiaException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GeneralSyritiaException" /> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public GeneralSyritiaException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GeneralSyritiaException" /> class.
        /// </summary>
        public GeneralSyritiaException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GeneralSyritiaException" /> class.
        /// </summary>
        /// <param name="info">The serialization information.</param>
        /// <param name="context">The streaming context.</param>
        [SecurityPermission(SecurityAction.LinkDemand, SerializationFormatter = true)]
        private GeneralSyritiaException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
