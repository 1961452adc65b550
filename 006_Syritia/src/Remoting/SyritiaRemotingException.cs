using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using Syritia.Security.Cryptography;

namespace Syritia.Remoting
{
    /// <summary>A security error in remoting.</summary>
    [Serializable, EditorBrowsable(EditorBrowsableState.Never)]
    public class SyritiaRemotingSecurityException : SyritiaSecurityException
    {
        /// <summary>Initializes a new instance of the <see cref="SyritiaRemotingSecurityException"/> class.</summary>
        /// <param name="message">The message that describes the error.</param>
        public SyritiaRemotingSecurityException(string message) : base(message) { }

        /// <summary>
        /// Deserialization of a Serializable exception calls this constructor by its signature.
        /// Without it, rebuilding the exception after it crosses a remoting or AppDomain boundary
        /// throws SerializationException. The base restores the message and inner exception; any
        /// field added to this class must also be read here and written in an override of
        /// GetObjectData.
        /// </summary>
        protected SyritiaRemotingSecurityException(SerializationInfo info, StreamingContext context) : base(info, context) { }
        /// <summary>Initializes a new instance of the <see cref="SyritiaRemotingSecurityException"/> class.</summary>
        public SyritiaRemotingSecurityException() { }
        /// <summary>Initializes a new instance of the <see cref="SyritiaRemotingSecurityException"/> class.</summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="inner">
        /// The exception that is the cause of the current exception, or a null reference (Nothing in
        /// Visual Basic) if no inner exception is specified.
        /// </param>
        public SyritiaRemotingSecurityException(string message, Exception inner) : base(message, inner) { }
    }

    /// <summary>A sequence number overflow error.</summary>
    [Serializable, EditorBrowsable(EditorBrowsableState.Never)]
    public class SyritiaRemotingSequenceOverflowException : SyritiaRemotingSecurityException
    {
        /// <summary>Initializes a new instance of the <see cref="SyritiaRemotingSequenceOverflowException"/> class.</summary>
        /// <param name="message">The message that describes the error.</param>
        public SyritiaRemotingSequenceOverflowException(string message) : base(message) { }

        /// <summary>
        /// Same deserialization rule as the base class. Because this type derives from
        /// SyritiaRemotingSecurityException, a handler catching that type also catches sequence
        /// overflows.
        /// </summary>
        protected SyritiaRemotingSequenceOverflowException(SerializationInfo info, StreamingContext context) : base(info, context) { }
        /// <summary>Initializes a new instance of the <see cref="SyritiaRemotingSequenceOverflowException"/> class.</summary>
        public SyritiaRemotingSequenceOverflowException() { }
        /// <summary>Initializes a new instance of the <see cref="SyritiaRemotingSequenceOverflowException"/> class.</summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="inner">
        /// The exception that is the cause of the current exception, or a null reference (Nothing in
        /// Visual Basic) if no inner exception is specified.
        /// </param>
        public SyritiaRemotingSequenceOverflowException(string message, Exception inner) : base(message, inner) { }
    }
}
