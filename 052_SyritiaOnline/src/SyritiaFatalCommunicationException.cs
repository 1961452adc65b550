using System;

namespace Syritia.Online
{
  /// <summary>
  /// Sealed and outside the recoverable branch, so handlers that catch only
  /// SyritiaRecoverableCommunicationException let it propagate.
  /// </summary>
  [Serializable]
  public sealed class SyritiaFatalCommunicationException : SyritiaCommunicationException
  {
    public SyritiaFatalCommunicationException()
      : base()
    {
    }

    public SyritiaFatalCommunicationException(string message, Exception innerException)
      : base(message, innerException)
    {
    }

    public SyritiaFatalCommunicationException(string message)
      : base(message)
    {
    }

    private SyritiaFatalCommunicationException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
      : base(info, context)
    {
    }
  }
}
