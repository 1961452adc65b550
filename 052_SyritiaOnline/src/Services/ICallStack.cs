/*
 * Obsolete call stack description that EditorBrowsable hides from IntelliSense. A call stack holds
 * an exception type, a thread handle and a list of frames. Each frame gives assembly, class and
 * method names, a source file, an instance path and a source span. ICallStack2 and
 * ICallStackFrame2 are named as replacements.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using System.ComponentModel;

namespace Syritia.Online.Services
{
  [EditorBrowsable(EditorBrowsableState.Never)]
  [Obsolete("Use ICallStack2 instead")]
  public interface ICallStack
  {
    SolvadorExceptionType ExceptionType
    {
      get;
    }

    int ThreadHandle
    {
      get;
    }

    IList<ICallStackFrame> CallStackFrames
    {
      get;
    }
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  [Obsolete("Use ICallStackFrame2 instead")]
  public interface ICallStackFrame
  {
    string AssembyName
    {
      get;
    }

    string ClassName
    {
      get;
    }

    string MethodName
    {
      get;
    }

    [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "string", Justification = "The SourceFile is a string.")]
    string SourceFile
    {
      get;
    }

    string IecInstancePath
    {
      get;
    }

    /// <summary>
    /// The start and end line and column form the frame's span, the same shape that Breakpoint and
    /// OnlineItemDescriptor use.
    /// </summary>
    int StartLine
    {
      get;
    }

    int EndLine
    {
      get;
    }

    int StartColumn
    {
      get;
    }

    int EndColumn
    {
      get;
    }
  }
}
