using System.Collections.Generic;
using Syritia.ObjectStore.DomainObjects;

namespace Syritia.Atom
{
    /// <summary>
    /// A general domain element, which might be instantiated several times.
    /// Contrary to the element points, these elements could also be removed anytime.
    /// </summary>
    [Abstract]
    public interface IDomainElement : IDomainObject
    {
        /// <summary>
        /// Ports ...
        /// </summary>
        [Composition]
        IList<ISignalPort> Signals { get; }
    }
}
