/*
 * Internal exception whose constructors pass the message and the inner exception on to
 * SystemException.
 */
using System;

namespace System.Threading
{
	internal sealed class ThreadAbortException : SystemException
	{
		public ThreadAbortException ()
		{
		}

		public ThreadAbortException (string message)
			: base (message)
		{
		}

		public ThreadAbortException (string message,
					     Exception innerException)
			: base (message, innerException)
		{
		}
	}
}
