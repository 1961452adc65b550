/*
 * Contract for a function group identified by a module id. Its entries are mixed and added through
 * AddEntry, and it offers lookups for standard and DTM functions.
 */
using System.Collections.Generic;

namespace Syritia.Fdt.Container.XmlWrapper
{
    /// Interface IDtmFunctions
    /// description: Provides necessary IDtmFunctions Element.
    public interface IDtmFunctions : IAbstractBaseElement, System.ICloneable
    {
        string Label { get; }

        uint ModuleId { get; }

        IDtmFunctionStatus DtmFunctionStatus { get; }

        /// <summary>
        /// Entries are typed only as IAbstractBaseElement, so using a specific kind of entry needs
        /// a cast.
        /// </summary>
        IList<IAbstractBaseElement> FunctionEntries { get; }

        string Help { get; }

        string Name { get; }

        void AddEntry(IAbstractBaseElement entry);

        /// <summary>
        /// Two overloads find a standard function, either by ApplicationID value or by a default
        /// function id string.
        /// </summary>
        IDtmStandardFunction GetStandardFunction(ApplicationID applicationId);

        IDtmStandardFunction GetStandardFunction(string defaultFunctionId);

        IDtmFunction GetDtmFunction(string functionNodeId);
    }
}
