/*
 * A serializable exception type with no extra members; its constructors forward to Exception, and
 * the protected one lets runtime serialization recreate an instance from SerializationInfo and
 * StreamingContext.
 */
using System;
using System.Runtime.Serialization;

namespace Syritia.Fdt.Container
{
    [Serializable]
    public class EventCanOnlyBeAccessOnceException : Exception
    {
        public EventCanOnlyBeAccessOnceException() { }
        public EventCanOnlyBeAccessOnceException(string message) : base(message) { }
        public EventCanOnlyBeAccessOnceException(string message, Exception innerException) : base(message, innerException) { }
        protected EventCanOnlyBeAccessOnceException(
          SerializationInfo info, 
          StreamingContext context) 
            : base(info, context) { }
    }
}
