using System;
using Syritia.Components;

namespace Syritia.Online
{
  /// <summary>
  /// Derives from SyritiaException directly, so handlers for communication errors do not catch it.
  /// </summary>
  [Serializable]
  public sealed class BreakpointException : SyritiaException
  {
    public BreakpointException()
      : base()
    {
    }

    public BreakpointException(string message) 
      : base(message)
    {
    }

    public BreakpointException(string message, Exception inner)
      : base(message, inner)
    {
    }

    private BreakpointException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
      : base(info, context)
    {
    }
  }
}
