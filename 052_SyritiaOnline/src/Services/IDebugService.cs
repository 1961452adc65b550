/*
 * Older debug contract superseded by IDebugService2. Initialize takes the application image file
 * and a helper. Breakpoints are then set by assembly, source file, line and column, listed, and
 * execution is resumed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Syritia.Online.Services
{
    [Obsolete("Use IDebugService2 instead")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IDebugService
    {
        void Initialize(string applicationImageFile, IDebugHelper helper);

        SetBreakpointResult SetBreakpoint(string assemblyName, string sourceFile, int line, int column);

        bool BreakpointsSupported { get; }

        void ContinueExecution();

        IList<Breakpoint> Breakpoints { get; }

        ICallStack GetCallStack();
    }
}
