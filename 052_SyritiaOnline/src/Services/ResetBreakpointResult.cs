/*
 * Obsolete result codes for resetting one breakpoint or all breakpoints, superseded by
 * IDebugService2. The first enum is stored as short, and None is zero in both.
 */
using System;
using System.ComponentModel;

namespace Syritia.Online.Services
{
    [Obsolete("Use IDebugService2 instead")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum ResetBreakpointResult : short
    {
        None = 0,
        UnknownBreakpoint = 1,
    }

    [Obsolete("Use IDebugService2 instead")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum ResetAllBreakpointsResult
    {
        None = 0,
    }
}
