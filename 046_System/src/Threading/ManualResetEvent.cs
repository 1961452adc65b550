/*
 * Event handle created in manual-reset mode with the given initial state.
 */
namespace System.Threading {
	public sealed class ManualResetEvent : EventWaitHandle {
		
		public ManualResetEvent (bool initialState)
			: base (initialState, EventResetMode.ManualReset)
		{
		}
	}
}
