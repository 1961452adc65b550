/*
 * System exception with an optional message; Activator throws it for types that have no type info.
 */
namespace System
{
    public class TypeLoadException : SystemException
    {
        public TypeLoadException()
        {
        }
        public TypeLoadException(string message)
            : base(message)
        {
        }
    }
}
