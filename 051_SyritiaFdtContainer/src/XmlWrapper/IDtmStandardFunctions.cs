/*
 * Contract for a group of standard functions keyed by module id. It has a status, help, a name and
 * a list of mixed entries extended through AddEntry.
 */
using System.Collections.Generic;

namespace Syritia.Fdt.Container.XmlWrapper
{
    /// Interface IDtmStandardFunctions
    /// description: Provides necessary IDtmStandardFunctions Element.
    public interface IDtmStandardFunctions : IAbstractBaseElement, System.ICloneable
    {
        uint ModuleId { get; }

        IDtmFunctionStatus DtmFunctionStatus { get; }

        /// <summary>
        /// As in IDtmFunctions, entries are typed only as IAbstractBaseElement.
        /// </summary>
        IList<IAbstractBaseElement> FunctionEntries { get; }

        string Help { get; }

        string Name { get; }

        void AddEntry(IAbstractBaseElement entry);
    }
}
