/*
 * Declares message severity levels as an enum with implicit integer values.
 */
namespace Syritia.Fdt.Container
{
    public enum MessageSeverity
    {
        /// <summary>
        /// Values count up from 0 in listed order, which is alphabetical, so comparing them
        /// numerically does not rank severity.
        /// </summary>
        Debug,
        Error,
        FatalError,
        Information,
        InternalError,
        None,
        Warning1,
        Warning2
    }
}
