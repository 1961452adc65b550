using System.Collections.Generic;
using Syritia.ObjectStore.DomainObjects;

namespace Syritia.Atom
{
    /// <summary>
    /// An Atom data point, base class.
    /// </summary>
    [Abstract]
    public interface ISignalPort : IDomainObject
    {
        /// <summary>
        /// The parent element.
        /// </summary>
        [Composition(CompositionRole.Parent)]
        IDomainElement Domain { get; }

        /// <summary>
        /// Signals, with this instance as source.
        /// </summary>
        [Association(AssociationRole.Consumer, "From")]
        IList<ISignalConnection> FromConnections { get; }

        /// <summary>
        /// Signal, with this instance as target.
        /// </summary>
        [Association(AssociationRole.Consumer, "To")]
        ISignalConnection ToConnection { get; }
    }
}
