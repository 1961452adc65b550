/*
 * Exception for failed conversions; its three constructors forward to SystemException with no
 * added state.
 */
namespace System
{
	using System;
		
	public class InvalidCastException : SystemException
	{
		public InvalidCastException() : base()
		{
		}


		public InvalidCastException(String message) : base(message)
		{
		}

		public InvalidCastException(String message, Exception innerException) : base(message, innerException)
		{
		}
	}
}
