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
        [Composition(CompositionRole.Part)]
        IDomainElement Domain { get; }

        /// <summary>
        /// Signals, with this instance as source.
        /// </summary>
        [Association(AssociationRole.One, "From")]
        IList<ISignalConnection> FromConnections { get; }

        /// <summary>
        /// Signal, with this instance as target.
        /// </summary>
        [Association(AssociationRole.One, "To")]
        ISignalConnection ToConnection { get; }
    }
}
