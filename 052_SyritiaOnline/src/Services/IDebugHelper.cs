/*
 * Passed to debug service initialization to list the IEC instance paths that exist for a type
 * name.
 */
using System.Collections.Generic;

namespace Syritia.Online.Services
{
    public interface IDebugHelper
    {
        IList<string> GetIecInstancePaths(string typeName);
    }
}
