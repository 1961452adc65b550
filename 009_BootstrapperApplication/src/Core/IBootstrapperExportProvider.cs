using System;
using System.Collections.Generic;

namespace BootstrapperApplication.Core
{
    /// <summary>
    /// Lists the composed exports of one contract type; the predicate sees the type and each export's metadata.
    /// </summary>
    public interface IBootstrapperExportProvider
    {
        IEnumerable<T> GetExports<T>(Func<Type, IDictionary<string, object>, bool> predicate = null);
    }
}
