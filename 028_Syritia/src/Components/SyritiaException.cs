namespace Syritia.Components
{
    using System;
    using System.Runtime.Serialization;
    using System.Security.Permissions;

    /// <summary>
    /// The base exception class for all Syritia exceptions.
    /// </summary>
    [Serializable]
    public abstract class SyritiaException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SyritiaException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="innerException">The inner exception.</param>
        protected SyritiaException(string message, Exception innerException)
            : base(message, innerException)
        {
            // Every Syritia exception is traced when it is constructed, even if it is never
            // thrown.
            Tracing.ExceptionCreatedLine("{0} created: \n{1}", this.GetType().ToString(), message);
            if (innerException != null)
            {
                // Logs the message and stack trace. The stack trace is null if the inner exception
                // was never thrown.
                Tracing.SyritiaExceptions.TraceInformation("Inner exception: {0}{1}{2}", innerException.Message, Environment.NewLine, innerException.StackTrace);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SyritiaException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        protected SyritiaException(string message)
            : base(message)
        {
            Tracing.ExceptionCreatedLine("{0} created: \n{1}", this.GetType().ToString(), message);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SyritiaException"/> class.
        /// </summary>
        protected SyritiaException()
        {
            // No message is passed, so the trace shows only the type name.
            Tracing.ExceptionCreatedLine("{0} created.", this.GetType().ToString());
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SyritiaException"/> class.
        /// </summary>
        /// <param name="info">The serialization information.</param>
        /// <param name="context">The streaming context.</param>
        [SecurityPermission(SecurityAction.LinkDemand, SerializationFormatter = true)]
        protected SyritiaException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
