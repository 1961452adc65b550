/*
 * Describes one frame of a debugged call stack: the running type and method, this and frame
 * pointers, assembly, source file and span, IEC instance path, reflection MethodInfo, and local
 * variables fetched on request.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Syritia.Online.Services
{
    public interface ICallStackFrame2
    {
        Type Type { get; }

        long ThisPointer { get; }

        long FramePointer { get; }

        string AssemblyName { get; }

        string ClassName { get; }

        string MethodName { get; }

        string SourceFile { get; }

        string IecInstancePath { get; }

        int StartLine { get; }

        int EndLine { get; }

        int StartColumn { get; }

        int EndColumn { get; }

        MethodInfo MethodInfo { get; }

        IList<LocalVariable> GetLocalVariables();
    }
}
