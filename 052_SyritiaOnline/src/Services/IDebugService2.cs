using System;
using System.Collections.Generic;

namespace Syritia.Online.Services
{
    /// <summary>
    /// Initialize takes the application image file and a debug helper; the other members work
    /// against that image.
    /// </summary>
    public interface IDebugService2
    {
        IList<Breakpoint> Breakpoints { get; }

        void Initialize(string applicationImageFile, IDebugHelper debugHelper);

        IMetadata GetMetadata();

        /// <summary>
        /// Returns the breakpoint placed at the given assembly, source file, line and column.
        /// </summary>
        Breakpoint SetBreakpoint(string assemblyName, string sourceFile, int line, int column);

        /// <summary>
        /// Gets a value indicating whether breakpoints are supported.
        /// </summary>
        bool BreakpointsSupported { get; }

        void ContinueExecution();

        ICallStack2 GetCallStack();

        // Raised when the call stack has changed
        event EventHandler CallStackChanged;
        /// <summary>
        /// Clears the breakpoint at the given position, matching the arguments that were passed to
        /// SetBreakpoint.
        /// </summary>
        void ResetBreakpoint(string assemblyName, string sourceFile, int line, int column);
        void ResetBreakpoint(Breakpoint breakpoint);
        void ResetAllBreakpoints();
        void Step(StepKind stepKind);
    }
}
