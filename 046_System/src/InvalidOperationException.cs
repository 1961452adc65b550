/*
 * Exception for calls made in the wrong object state; its constructors only forward to
 * SystemException.
 */
namespace System
{

	public class InvalidOperationException : SystemException
	{
		public InvalidOperationException() : base()
		{
		}

		public InvalidOperationException(String message) : base(message)
		{
		}

		public InvalidOperationException(String message, Exception innerException) : base(message, innerException)
		{
		}
	}
}
