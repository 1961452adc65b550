/*
 * Extends the debug service with remote breakpoint control: setting and resetting breakpoints by
 * method handle and native address, clearing all of them, and resuming execution.
 */
using System;

using Syritia.Internal.Remoting;

namespace Syritia.Remoting.Services
{
	[CLSCompliant(false)]
	[UseOldStylePadding]
	public interface IDebugService2 : IDebugService
	{
		[RemotingMethod(2)]
		void SetBreakpoint(uint methodHandle, uint nativeAddress, uint type);

		[RemotingMethod(3)]
		void ResetBreakpoint(uint methodHandle, uint nativeAddress);

		[RemotingMethod(4)]
		void ClearAllBreakpoints();

		[RemotingMethod(5)]
		void Continue();
	}
}
