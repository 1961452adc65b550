namespace Syritia.Components
{
    using System;
    using System.Runtime.Serialization;
    using System.Security.Permissions;

    /// <summary>
    /// Thrown when a component isn't installed.
    /// </summary>
    [Serializable]
    public sealed class SyritiaComponentNotInstalledException : SyritiaException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SyritiaComponentNotInstalledException" /> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="innerException">The inner exception.</param>
        public SyritiaComponentNotInstalledException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SyritiaComponentNotInstalledException" /> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public SyritiaComponentNotInstalledException(string message) : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SyritiaComponentNotInstalledException" /> class.
        /// </summary>
        public SyritiaComponentNotInstalledException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SyritiaComponentNotInstalledException" /> class.
        /// </summary>
        /// <param name="info">The serialization information.</param>
        /// <param name="context">The streaming context.</param>
        [SecurityPermission(SecurityAction.LinkDemand, SerializationFormatter = true)]
        private SyritiaComponentNotInstalledException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
