/*
 * Interface that turns configured application paths into PathInfo entries keyed by string, or
 * resolves one path for an identifier.
 */
namespace Syritia.Internal.Components
{
    using System.Collections.Generic;

    using Syritia.Components.Configuration;

    internal interface IPathResolver
    {
        Dictionary<string, PathInfo> ResolveAll(IEnumerable<ApplicationPathConfiguration> configuredPaths);

        string ResolveSingle(string pathIdentifier, string path);
    }

}
