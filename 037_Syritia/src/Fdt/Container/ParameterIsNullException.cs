/*
 * An exception subtype marked [Serializable]; all four constructors only forward to Exception, so
 * the message and inner exception are the only data it carries.
 */
using System;
using System.Runtime.Serialization;

namespace Syritia.Fdt.Container
{
   [Serializable]
   public class ParameterIsNullException : Exception
   {
      public ParameterIsNullException() { }
      public ParameterIsNullException(string message) : base(message) { }
      public ParameterIsNullException(string message, Exception innerException) : base(message, innerException) { }
      protected ParameterIsNullException(
        SerializationInfo info,
        StreamingContext context)
          : base(info, context) { }
   }
}
