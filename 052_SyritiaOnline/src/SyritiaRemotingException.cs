/*
 * Sealed recoverable communication exception with the usual constructors, each of which forwards
 * to the base. It adds no data of its own, and its private serialization constructor is used only
 * during deserialization.
 */
using System;

namespace Syritia.Online
{
  [Serializable]
  public sealed class SyritiaRemotingException : SyritiaRecoverableCommunicationException
  {
    public SyritiaRemotingException()
      : base()
    {
    }

    public SyritiaRemotingException(string message, Exception innerException)
      : base(message, innerException)
    {
    }

    public SyritiaRemotingException(string message)
      : base(message)
    {
    }

    private SyritiaRemotingException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
      : base(info, context)
    {
    }
  }
}
