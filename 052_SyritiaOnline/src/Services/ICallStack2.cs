/*
 * Describes a call stack as its exception type, a thread handle and a list of ICallStackFrame2
 * frames. It is the replacement named by the obsolete ICallStack.
 */
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;

namespace Syritia.Online.Services
{
  public interface ICallStack2
  {
    SolvadorExceptionType ExceptionType
    {
      get;
    }

    int ThreadHandle
    {
      get;
    }

    IList<ICallStackFrame2> CallStackFrames
    {
      get;
    }
  }
}
