/*
 * Exception for an invalid argument; it can carry a message and an inner exception, both passed to
 * the base class.
 */
namespace System
{
    public class ArgumentException : SystemException
    {
        public ArgumentException()
        {
        }
        public ArgumentException(string message)
            : base(message)
        {
        }
        public ArgumentException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
