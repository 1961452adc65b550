/*
 * A serializable Exception subtype that adds nothing of its own; each constructor passes its
 * message, inner exception or serialized data unchanged to the base class.
 */
using System;
using System.Runtime.Serialization;

namespace Syritia.Fdt.Container
{
    [Serializable]
    public class DtmStateChangeFailureException : Exception
    {
        public DtmStateChangeFailureException() { }
        public DtmStateChangeFailureException(string message) : base(message) { }
        public DtmStateChangeFailureException(string message, Exception innerException) : base(message, innerException) { }
        protected DtmStateChangeFailureException(
          SerializationInfo info,
          StreamingContext context)
            : base(info, context) { }
    }
}
