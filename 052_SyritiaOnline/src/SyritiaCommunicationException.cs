/*
 * Abstract base for communication exceptions, derived from SyritiaException. Its protected
 * constructors pass the message, inner exception or serialization data through unchanged, so only
 * derived types can be instantiated.
 */
using System;
using System.Security.Permissions;
using Syritia.Components;

namespace Syritia.Online
{
  /// <summary>
  /// Base of all communication errors; catch SyritiaRecoverableCommunicationException instead to leave
  /// SyritiaFatalCommunicationException uncaught.
  /// </summary>
  [Serializable]
  public abstract class SyritiaCommunicationException : SyritiaException
  {
    protected SyritiaCommunicationException()
      : base()
    {
    }

    protected SyritiaCommunicationException(string message, Exception innerException)
      : base(message, innerException)
    {
    }

    protected SyritiaCommunicationException(string message)
      : base(message)
    {
    }

    /// <summary>
    /// Lets serializable subclasses chain their deserialization constructors.
    /// </summary>
    protected SyritiaCommunicationException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) 
      : base(info, context)
    {
    }
  }
}
