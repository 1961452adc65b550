/*
 * Sealed exception type whose three constructors forward to SystemException without adding any
 * state or behavior.
 */
namespace System
{
	public sealed class IndexOutOfRangeException : SystemException
	{
		public IndexOutOfRangeException() : base()
		{
		}

		public IndexOutOfRangeException(String message) : base(message)
		{
		}

		public IndexOutOfRangeException(String message, Exception innerException) : base(message, innerException)
		{
		}
	}
}
