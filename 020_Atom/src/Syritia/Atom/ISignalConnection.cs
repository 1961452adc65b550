using Syritia.ObjectStore.DomainObjects;

namespace Syritia.Atom
{
    /// <summary>
    /// A connection from two signals.
    /// Core of the connection model: every connection is a signal connection.
    /// </summary>
    public interface ISignalConnection : IDomainObject
    {
        /// <summary>
        /// Source port.
        /// </summary>
        [Association]
        ISignalPort From { get; set; }

        /// <summary>
        /// Target port.
        /// </summary>
        [Association]
        ISignalPort To { get; set; }
    }
}
