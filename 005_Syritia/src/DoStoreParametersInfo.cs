/*
 * An eight-byte struct whose copy and release both go to Module1, through fgb and fgd; the struct
 * reads none of its own bytes.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct DoStoreParametersInfo
{
    public static unsafe void CopyFrom(DoStoreParametersInfo* target, DoStoreParametersInfo* source)
    {
        Module1.fgb(target, source);
    }

    public static unsafe void ReleaseHandle(DoStoreParametersInfo* target)
    {
        Module1.fgd(target);
    }
}
