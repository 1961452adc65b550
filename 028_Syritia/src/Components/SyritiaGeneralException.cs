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
    public sealed class SyritiaGeneralException : SyritiaException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SyritiaGeneralException" /> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="innerException">The inner exception.</param>
        public SyritiaGeneralException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SyritiaGeneralException" /> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public SyritiaGeneralException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SyritiaGeneralException" /> class.
        /// </summary>
        public SyritiaGeneralException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SyritiaGeneralException" /> class.
        /// </summary>
        /// <param name="info">The serialization information.</param>
        /// <param name="context">The streaming context.</param>
        [SecurityPermission(SecurityAction.LinkDemand, SerializationFormatter = true)]
        private SyritiaGeneralException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
