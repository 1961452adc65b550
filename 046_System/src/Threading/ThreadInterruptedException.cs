/*
 * Exception that EventWaitHandle.WaitOne throws when a wait is interrupted; its constructors are
 * internal.
 */
using System;

namespace System.Threading
{
	public class ThreadInterruptedException : SystemException
	{
		internal ThreadInterruptedException ()
		{
		}

		internal ThreadInterruptedException (string message)
			: base (message)
		{
		}

		internal ThreadInterruptedException (string message,
						     Exception innerException)
			: base (message, innerException)
		{
		}
	}
}
