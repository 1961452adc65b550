/*
 * Exception that Thread throws when an operation does not fit its state, such as a second Start.
 */
using System;

namespace System.Threading
{
	public sealed class ThreadStateException : SystemException
	{
		public ThreadStateException()
			{
		    }

		public ThreadStateException(String message) :
				base(message)
			{
		    }

		public ThreadStateException(String message, Exception innerException) :
				base(message, innerException)
			{
		    }
	}
}
