using System;

namespace Syritia.Online
{
  /// <summary>
  /// Abstract branch grouping SyritiaRemotingException and SyritiaServerCommunicationException so both can
  /// be caught apart from fatal errors.
  /// </summary>
  [Serializable]
  public abstract class SyritiaRecoverableCommunicationException : SyritiaCommunicationException
  {
    protected SyritiaRecoverableCommunicationException() : base()
    {
    }

    protected SyritiaRecoverableCommunicationException(string message, Exception innerException)
      : base(message, innerException)
    {
    }

    protected SyritiaRecoverableCommunicationException(string message)
      : base(message)
    {
    }

    protected SyritiaRecoverableCommunicationException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
      : base(info, context)
    {
    }
  }
}
