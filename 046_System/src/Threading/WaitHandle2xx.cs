using System;

namespace System.Threading
{
	// This class is used only to support building the System BCL against
	// a 2.0m version of Corlib. It is neccessary because a member of
	// ThreadedAsyncResult implements IAsyncResult and has an
	// AsyncWaitHandle member that return a WaitHandle instance.
	// If ThreadedAsyncResult returned WaitHandle2xx instead, the generated
	// docs would be unacceptable.
	//
	// This file can be safely deleted once the 2.6 Corlib is the
	// only supported configuration for the 2.0 Framework BCL.
	
	internal class WaitHandle2xx
	{
		// do not remove this constructor
		public WaitHandle2xx ()
		{
		}
		
		/// <summary>
		/// Always returns false without waiting.
		/// </summary>
		public bool WaitOne()
		{
			return false;
		}
	}
}
