using Syritia.ObjectStore.DomainObjects;

namespace Syritia.Atom
{
    /// <summary>
    /// An element of the domain that processes signals.
    /// </summary>
    public interface IProcessingElement : IDomainElement
    {
    }
}
