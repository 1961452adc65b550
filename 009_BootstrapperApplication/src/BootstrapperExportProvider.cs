/*
 * Offers typed, optionally metadata-filtered lookups over a MEF ExportProvider, so callers can
 * fetch every part exported under a type's contract.
 */
namespace BootstrapperApplication
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.ComponentModel.Composition.Hosting;
    using System.ComponentModel.Composition.Primitives;
    using System.Linq;
    using global::BootstrapperApplication.Core;

    [Export(typeof(IBootstrapperExportProvider))]
    public sealed class BootstrapperExportProvider : IBootstrapperExportProvider
    {
        private readonly ExportProvider exportProvider;

        public BootstrapperExportProvider(ExportProvider provider)
        {
            this.exportProvider = provider;
        }

        /// <summary>
        /// Matches exports whose contract name equals the full name of T. ZeroOrMore cardinality
        /// means that when nothing matches, the result is an empty sequence rather than an error.
        /// </summary>
        public IEnumerable<T> GetExports<T>(Func<Type, IDictionary<string, object>, bool> predicate = null)
        {
            var contractName = typeof(T).FullName;
            var importDefinition = new ImportDefinition(temp => temp.ContractName == contractName,
                contractName, ImportCardinality.ZeroOrMore, true, false);

            var exports = this.exportProvider.GetExports(importDefinition);

            if (predicate != null)
            {
                // The predicate receives T and each export's metadata; only the exports it accepts
                // are kept.
                exports = exports.Where(temp => predicate(typeof(T), temp.Metadata));
            }

            // Where and Select are deferred, so the filter and the cast run only when the caller
            // enumerates the result, and again on each enumeration.
            return exports.Select(temp => (T)temp.Value);
        }
    }
}
