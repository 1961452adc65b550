using System.Collections.Generic;
using System.ComponentModel;
using Syritia.ObjectStore.DomainObjects;

namespace Syritia.Atom
{
    /// <summary>
    ///  This defines the root domain element for a MainApp or a device driver.
    /// </summary>
    public interface IAutomationModule : IDomainObject
    {
        /// <summary>
        /// Modules can subdivide and contain a list of other modules.
        /// </summary>
        [Composition]
        [Browsable(false), Bindable(false)]
        System.Collections.Generic.IList<IAutomationModule> SubModules { get; }

        /// <summary>
        /// Connections of this module.
        /// </summary>
        [Composition]
        [Browsable(false), Bindable(false)]
        System.Collections.Generic.IList<ISignalConnection> SignalConnections { get; }

        /// <summary>
        /// Drivers and FRCElements.
        /// </summary>
        [Composition]
        [Browsable(false), Bindable(false)]
        System.Collections.Generic.IList<IDomainElement> Domains { get; }
    }
}
