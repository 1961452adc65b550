using System;

namespace Syritia.Remoting.Services
{
	/// <summary>
	/// One frame of a call stack: the method and the native address reached in it, as
	/// SetBreakpoint takes them.
	/// </summary>
	[CLSCompliant(false)]
	public struct MethodFrame
	{
		public uint MethodHandle;
		public uint NativeAddress;
	}
}
