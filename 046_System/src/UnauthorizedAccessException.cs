/*
 * System exception for denied access, with an optional message and inner exception passed through
 * to the base class.
 */
namespace System
{
    public class UnauthorizedAccessException : SystemException
    {
        public UnauthorizedAccessException()
        {
        }
        public UnauthorizedAccessException(string message)
            : base(message)
        {
        }
        public UnauthorizedAccessException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
