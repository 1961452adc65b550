/*
 * Wraps a native event pointer from EventInternal, created in auto-reset or manual-reset mode.
 * Set, Reset and WaitOne pass the pointer through and throw ObjectDisposedException once Dispose
 * has cleared it. WaitOne converts an interrupted wait into ThreadInterruptedException. Both an
 * explicit Dispose and the finalizer release the pointer.
 */
using System;

namespace System.Threading
{
	public class EventWaitHandle : WaitHandle
	{
		
		unsafe private void * eventInternal = null;
		
		public unsafe EventWaitHandle (bool initialState, EventResetMode mode)
		{
			bool isAuto = mode == EventResetMode.AutoReset;

			eventInternal = EventInternal.Create(this, initialState, isAuto);
			// A null pointer means the event could not be created, which is reported as
			// NotSupportedException.
			if (eventInternal == null)
			{
				throw new NotSupportedException();
			}
		}
		
		
		~EventWaitHandle()
		{
			Dispose(false);
		}

		protected override unsafe void Dispose(bool disposing)
		{
			if (eventInternal != null)
			{
				EventInternal.Release(eventInternal);
			}
			// Cleared so that a repeated Dispose releases nothing a second time.
			eventInternal = null;
		}
		
		
		public unsafe bool Set ()
		{
			if (eventInternal == null)
				throwObjectDisposeException();

			return EventInternal.Set(eventInternal);
		}
		
		public unsafe bool Reset ()
		{
			if (eventInternal == null)
				throwObjectDisposeException();

			return EventInternal.Reset(eventInternal);
		}
		
		public unsafe override bool WaitOne()
		{
			if (eventInternal == null)
				throwObjectDisposeException();

			bool ret;
			bool interrupted = false;
			ret = EventInternal.WaitOne(eventInternal, 0, ref interrupted);
			// An interrupted wait throws instead of returning ret.
			if (interrupted)
				throwThreadInterruptedException();
			return ret;
		}
		
		private void throwObjectDisposeException()
		{
			throw new ObjectDisposedException("EventWaitHandle");
		}

		private void throwThreadInterruptedException()
		{
			throw new ThreadInterruptedException();
		}

	}
}
