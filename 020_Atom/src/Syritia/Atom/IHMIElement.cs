using Syritia.ObjectStore.DomainObjects;

namespace Syritia.Atom
{
    /// <summary>
    /// An element of the domain that shows signals to the operator and takes input.
    /// </summary>
    public interface IHMIElement : IDomainElement
    {
    }
}
