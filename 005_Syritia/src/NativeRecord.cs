/*
 * Four-byte sequential value type for a native record; CopyFrom and Destroy pass their pointers
 * straight to NativeMethods.CopyRecord and NativeMethods.DestroyRecord.
 */
using System.Reflection.Emit;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.VisualC;

[StructLayout(LayoutKind.Sequential, Size = 4)]
[DebugInfoInPDB]
[NativeCppClass]
[MiscellaneousBits(64)]
public struct NativeRecord
{
	// Methods
	[SpecialName]
	public static unsafe void CopyFrom(NativeRecord* pThis, NativeRecord* pSource)
	{
		NativeMethods.CopyRecord(pThis, pSource);
	}

	[SpecialName]
	public static unsafe void Destroy(NativeRecord* pThis)
	{
		NativeMethods.DestroyRecord(pThis);
	}
}
