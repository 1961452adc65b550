/*
 * Argument exception for out-of-range values; it carries no message.
 */
namespace System
{
    public class ArgumentOutOfRangeException : ArgumentException
    {
        public ArgumentOutOfRangeException()
        {
        }
    }
}
