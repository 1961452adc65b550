/*
 * A serializable exception type with four constructors: none, a message, a message with the
 * causing exception, and a protected one that rebuilds an instance from serialized data.
 */
using System;
using System.Runtime.Serialization;

namespace Syritia.Fdt.Container
{
    [Serializable]
    public class CloningFailedException : Exception
    {
        public CloningFailedException() { }
        public CloningFailedException(string message) : base(message) { }
        public CloningFailedException(string message, Exception innerException) : base(message, innerException) { }
        protected CloningFailedException(
          SerializationInfo info,
          StreamingContext context)
            : base(info, context) { }
    }
}
