using Syritia.ObjectStore.DomainObjects;

namespace Syritia.Atom
{
    /// <summary>
    /// An element of the domain that reads and writes the process, through its I/O signals.
    /// </summary>
    public interface IIOElement : IDomainElement
    {
    }
}
