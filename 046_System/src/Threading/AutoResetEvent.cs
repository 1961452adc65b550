/*
 * Event handle created in auto-reset mode with the given initial state.
 */
namespace System.Threading
{
	public sealed class AutoResetEvent : EventWaitHandle {
		
		public AutoResetEvent (bool start) : base (start, EventResetMode.AutoReset)
		{
		}
	}
}
