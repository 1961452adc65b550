namespace Syritia.Internal.Components
{
    using System;
    using System.Collections.Generic;
    using Syritia.Components.Configuration;

    /// <summary>
    /// Resolves configured paths: their aliases are replaced, and each resolved path becomes the
    /// alias %Identifier% for the paths that use it.
    /// </summary>
    internal class ApplicationPathConfigirationResolver : IPathResolver
    {
        private readonly IAliasReplacer replacer;

        public ApplicationPathConfigirationResolver(IAliasReplacer replacer)
        {
            if (replacer == null)
                throw new ArgumentNullException("replacer");

            this.replacer = replacer;
        }

        public Dictionary<string, PathInfo> ResolveAll(IEnumerable<ApplicationPathConfiguration> configuredPaths)
        {
            var result = new Dictionary<string, PathInfo>(StringComparer.CurrentCultureIgnoreCase);
            var open = new List<ApplicationPathConfiguration>(configuredPaths);

            // A path is resolved once no alias is left in it; paths that use other paths wait for
            // them, so the passes go on while one of them resolves a path.
            bool progress = true;
            while (open.Count > 0 && progress)
            {
                progress = false;
                foreach (var configuration in open.ToArray())
                {
                    string value = this.replacer.Replace(configuration.Value ?? string.Empty);
                    if (this.replacer.GetAliasCount(value) == 0)
                    {
                        result[configuration.Identifier] = this.CreatePathInfo(configuration, value);
                        open.Remove(configuration);
                        progress = true;
                    }
                }
            }

            // Paths with aliases that nothing defines keep them.
            foreach (var configuration in open)
            {
                result[configuration.Identifier] = this.CreatePathInfo(configuration, this.replacer.Replace(configuration.Value ?? string.Empty));
            }

            return result;
        }

        public string ResolveSingle(string pathIdentifier, string path)
        {
            string value = this.replacer.Replace(path ?? string.Empty);
            this.replacer.DefineOrOverride("%" + pathIdentifier + "%", value);
            return value;
        }

        private PathInfo CreatePathInfo(ApplicationPathConfiguration configuration, string value)
        {
            this.replacer.DefineOrOverride("%" + configuration.Identifier + "%", value);
            return new PathInfo(configuration.Identifier) { AliasPath = configuration.Value ?? string.Empty, Path = value, OriginalPath = value };
        }
    }
}
