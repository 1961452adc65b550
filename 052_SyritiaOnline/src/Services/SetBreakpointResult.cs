/*
 * Obsolete result of IDebugService.SetBreakpoint, stored as short; zero means None.
 */
using System;
using System.ComponentModel;

namespace Syritia.Online.Services
{
    [Obsolete("Use IDebugService2 instead")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum SetBreakpointResult : short
    {
        None = 0,
        MaxBreakpoints = 1,
    }
}
