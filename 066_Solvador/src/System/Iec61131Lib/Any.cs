using System;
using System.Runtime.InteropServices;

namespace System.Iec61131Lib
{
    /// <summary>
    /// The IEC generic type ANY, as a parameter or field of native blocks and inline functions. The
    /// tool chain puts the actual type in its place.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct Any
    {
    }
}
