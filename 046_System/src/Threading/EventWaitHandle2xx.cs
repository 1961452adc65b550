namespace System.Threading
{
	// This is a dummy class that is used to support building System against
	// the 2.0m version of the Mono Corlib which does not support this
	// new managed thread synchronization implementation.
	internal class EventWaitHandle2xx: WaitHandle2xx
	{
		
		/// <summary>
		/// Does nothing. Set and Reset always return false and never signal.
		/// </summary>
		public EventWaitHandle2xx (bool initialState, EventResetMode mode)
		{
			
		}
		
		public bool Set ()
		{
			return false;
		}
		
		public bool Reset ()
		{
			return false;
		}

		~EventWaitHandle2xx()
		{
		}
	}
}
