/*
 * Exception type with only a parameterless constructor and no message.
 */
namespace System
{
    public class StackOverflowException : Exception
    {
        public StackOverflowException()
        {
        }
    }
}
