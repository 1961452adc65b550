/*
 * Keeps a table of named filesystem paths built by merging three layers: paths from an environment
 * config file, application paths and user paths, with later layers overriding earlier ones. Alias
 * tokens in each path are expanded through an IPathResolver. Lookups read the shared paths
 * dictionary, so Initialize must have run before any of them. SetPath and ResetPath change an
 * entry, re-resolve every path whose alias text names it, raise PathChanged, and write the
 * user-defined entries back through the configuration service.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using Syritia.Components;
using Syritia.Components.Configuration;
using Syritia.Internal;


namespace Syritia.Internal.Components
{
    /// <summary>
    /// Implements an <see cref="ISyritiaApplicationPathService"/>.
    /// </summary>
    public class ApplicationPathService : ISyritiaApplicationPathService
    {
        /// <summary>
        /// Null when the service was built by Create(Configuration) or the single-argument test
        /// factory; SetPath and ResetPath check it and throw InvalidOperationException, so such
        /// instances are read-only.
        /// </summary>
        private readonly ISyritiaConfigurationService configurationService;
        /// <summary>
        /// Used for the initial resolution and again on every change, so dependants see the same
        /// alias definitions as the first load.
        /// </summary>
        private readonly IPathResolver resolver;
        /// <summary>
        /// Wraps all path informations.
        /// </summary>
        private IDictionary<string, PathInfo> paths;

        /// <summary>
        /// Builds the full service with environment paths read from the real command line and
        /// config file, but with a caller-supplied resolver.
        /// </summary>
        internal static ApplicationPathService CreateForUnitTests(IPathResolver pathResolver, ISyritiaConfigurationService configurationService)
        {
            return new ApplicationPathService(pathResolver, GetEnvironmentPaths(), configurationService);
        }

        /// <summary>
        /// Leaves paths unset, so the caller must call Initialize before any lookup.
        /// </summary>
        internal static ApplicationPathService CreateForUnitTests(IPathResolver pathResolver)
        {
            return new ApplicationPathService(pathResolver);
        }

        private ApplicationPathService(IPathResolver resolver)
        {
            if (resolver == null)
                throw new ArgumentNullException("resolver");
            this.resolver = resolver;
        }

        /// <summary>
        /// Reading both configuration sections here means a missing application section becomes an
        /// empty array, while missing user paths stay null and are skipped by Initialize.
        /// </summary>
        private ApplicationPathService(IPathResolver resolver, IEnumerable<ApplicationPathConfiguration> environmentPaths, ISyritiaConfigurationService configurationService)
            : this(resolver)
        {
            if (configurationService == null)
                throw new ArgumentNullException("configurationService");

            this.configurationService = configurationService;

            ApplicationPathConfiguration[] applicationPaths = configurationService.ReadConfiguration("Syritia.SyritiaComponentFramework.ApplicationPaths")
                as ApplicationPathConfiguration[] ?? new ApplicationPathConfiguration[0];
            ApplicationPathConfiguration[] userdefinedPaths = configurationService.ReadConfiguration("Syritia.SyritiaComponentFramework.UserPaths")
                as ApplicationPathConfiguration[];

            Initialize(environmentPaths, applicationPaths, userdefinedPaths);
        }

        /// <summary>
        /// Initializes the internal paths list.
        /// </summary>
        /// <param name="environmentPaths"></param>
        /// <param name="applicationPaths">The <see cref="List{ApplicationPathConfiguration}"/> with all paths from the config file.</param>
        /// <param name="userPaths">">The <see cref="List{ApplicationPathConfiguration}"/> with all paths from the config file.</param>
        internal ApplicationPathService Initialize(IEnumerable<ApplicationPathConfiguration> environmentPaths, IEnumerable<ApplicationPathConfiguration> applicationPaths, IEnumerable<ApplicationPathConfiguration> userPaths)
        {
            // Application paths win over environment paths with the same identifier before
            // anything is resolved.
            var newInternalPaths = UnionPaths(environmentPaths, applicationPaths);

            paths = resolver.ResolveAll(newInternalPaths);

            // A user path for a known identifier only overwrites Path and AliasPath, so
            // OriginalPath keeps the resolved configured value and IsUserdefined turns true
            // whenever the two differ ignoring case; an unknown identifier is added as a new
            // entry.
            if (userPaths != null)
            {
                foreach (var userdefinedPath in resolver.ResolveAll(userPaths))
                {
                    PathInfo internalPath;
                    if (paths.TryGetValue(userdefinedPath.Key, out internalPath))
                    {
                        internalPath.Path = userdefinedPath.Value.Path;
                        internalPath.AliasPath = userdefinedPath.Value.AliasPath;
                    }
                    else paths[userdefinedPath.Key] = userdefinedPath.Value;
                }
            }
            return this;
        }

        /// <summary>
        /// Takes the text after the first argument containing "environment" (any case) as the
        /// config file path. For -environment "C:\cfg\env.config", IndexOf gives 1, plus the 12
        /// characters of "environment " gives 13, and trimming and removing quotes leaves
        /// C:\cfg\env.config.
        /// </summary>
        internal static string GetEnvironmentConfigFilePathFromCommandLine(IEnumerable<string> commandLineArgs)
        {
            if (commandLineArgs == null)
                return null;

            string senha = null;
            foreach (string argument in commandLineArgs)
            {
                if (string.IsNullOrWhiteSpace(argument) || !argument.ToLowerInvariant().Trim().Contains("environment")) continue;
                // Math.Min keeps the start inside the string: a bare "environment" gives 0 + 12 =
                // 12, clamped to its length 11, which yields an empty string, and the method
                // returns null.
                senha = argument.Substring(Math.Min(argument.IndexOf("environment", StringComparison.InvariantCultureIgnoreCase) + "environment ".Length, argument.Length)).Trim().Replace("\"", string.Empty);
                break;
            }

            if (!string.IsNullOrWhiteSpace(senha))
                return senha;
            return null;
        }

        /// <summary>
        /// Creates the path alias replacer.
        /// </summary>
        /// <returns></returns>
        private static IAliasReplacer CreatePathAliasReplacer()
        {
            // Aliases are words or digits between percent signs, such as %Temp%.
            AliasReplacer replacer = new AliasReplacer(@"%(\w*|\d*)%");

            // Enum.GetValues returns duplicate entries for special folders sharing a value, and
            // those format to the same name, so the loop uses DefineOrOverride for this case.
            foreach (Environment.SpecialFolder specialFolder in Enum.GetValues(typeof(Environment.SpecialFolder)))
            {
                replacer.DefineOrOverride(string.Format("%{0}%", specialFolder),
                  Environment.GetFolderPath(specialFolder));
            }
            replacer.DefineAlias("%Temp%", System.IO.Path.GetTempPath());

            // Always add FileVersionInfo of Entry Assembly
            var rootAssemby = System.Reflection.Assembly.GetEntryAssembly();
            // The entry assembly is null when managed code is started from unmanaged code; the
            // product and company aliases are then left undefined.
            if (rootAssemby == null) return replacer;
            var rootPath = rootAssemby.Location;
            if (rootPath == null) return replacer;
            var fileVersionInfo = System.Diagnostics.FileVersionInfo.GetVersionInfo(rootPath);
            replacer.DefineAlias("%ProductName%", fileVersionInfo.ProductName);
            replacer.DefineAlias("%ProductVersion%", fileVersionInfo.ProductVersion);
            replacer.DefineAlias("%ProductMajorPart%", fileVersionInfo.ProductMajorPart.ToString());
            replacer.DefineAlias("%ProductMinorPart%", fileVersionInfo.ProductMinorPart.ToString());
            replacer.DefineAlias("%ProductBuildPart%", fileVersionInfo.ProductBuildPart.ToString());
            replacer.DefineAlias("%ProductPrivatePart%", fileVersionInfo.ProductPrivatePart.ToString());
            replacer.DefineAlias("%CompanyName%", fileVersionInfo.CompanyName);

            return replacer;
        }

        /// <summary>
        /// Gets the default <see cref="IPathResolver"/>. The <see cref="ApplicationPathConfigirationResolver"/> is used.
        /// </summary>
        /// <returns></returns>
        private static IPathResolver GetPathResolver()
        {
            return new ApplicationPathConfigirationResolver(CreatePathAliasReplacer());
        }

        /// <summary>
        /// A missing config file is not an error: it yields no environment paths.
        /// </summary>
        private static IEnumerable<ApplicationPathConfiguration> GetEnvironmentPaths()
        {
            string environmentConfigPath = GetEnvironmentConfigFilePathFromCommandLine(Environment.GetCommandLineArgs().Skip(1));

            // With no command-line argument the file is Environment.config, taken relative to
            // ApplicationPaths.StartupPath.
            if (string.IsNullOrWhiteSpace(environmentConfigPath))
                environmentConfigPath = ".\\Environment.config";

            if (!System.IO.Path.IsPathRooted(environmentConfigPath))
                environmentConfigPath = System.IO.Path.Combine(ApplicationPaths.StartupPath, environmentConfigPath);

            if (!File.Exists(environmentConfigPath))
                return new ApplicationPathConfiguration[0];

            // open configuration
            Configuration configuration = ConfigurationManager.OpenMappedMachineConfiguration(
              new ConfigurationFileMap(environmentConfigPath));
            // The section's TypeName must load, since Type.GetType is called with throwOnError
            // true; a missing section returns an empty array.
            ConfigurationSectionHandler sectionHandler = configuration.GetSection("Syritia.SyritiaComponentFramework.EnvironmentPaths") as ConfigurationSectionHandler;
            if (sectionHandler != null)
            {
                ApplicationPathConfiguration[] environmentPaths = (ApplicationPathConfiguration[])sectionHandler.Elements.ToDataArray(
                  Type.GetType(sectionHandler.TypeName, true));

                return environmentPaths ?? new ApplicationPathConfiguration[0];
            }
            return new ApplicationPathConfiguration[0];
        }

        /// <summary>
        /// For a duplicate identifier the later entry wins, compared ignoring case under the
        /// current culture. For example, environment "Data" and application "data" leave only the
        /// application entry.
        /// </summary>
        private static IEnumerable<ApplicationPathConfiguration> UnionPaths(IEnumerable<ApplicationPathConfiguration> environmentPaths, IEnumerable<ApplicationPathConfiguration> applicationPaths)
        {
            var valueMap = new Dictionary<string, ApplicationPathConfiguration>(StringComparer.CurrentCultureIgnoreCase);
            if (environmentPaths != null)
            {
                foreach (var environmentPath in environmentPaths)
                {
                    valueMap[environmentPath.Identifier] = environmentPath;
                }
            }
            if (applicationPaths != null)
            {
                foreach (var applicationPath in applicationPaths)
                {
                    valueMap[applicationPath.Identifier] = applicationPath;
                }
            }
            return valueMap.Values;
        }

        #region ISyritiaApplicationPathService Members

        public event EventHandler<PathChangedEventArgs> PathChanged;

        /// <summary>
        /// Each item is a PathData snapshot of one entry's values when it is yielded. The loop runs
        /// lazily over the live dictionary, so SetPath or ResetPath should not be called until
        /// enumeration ends.
        /// </summary>
        public IEnumerable<IPathData> GetAllPaths()
        {
            foreach (PathInfo pathInfo in paths.Values)
            {
                yield return new PathData(pathInfo.Identifier, pathInfo.Path, pathInfo.AliasPath);
            }
        }

        /// <summary>
        /// Throws KeyNotFoundException for an unknown identifier; the two-argument overload returns
        /// the caller's default instead.
        /// </summary>
        public string GetPath(string pathIdentifier)
        {
            PathInfo path;
            if (paths.TryGetValue(pathIdentifier, out path))
            {
                return path.Path;
            }
            throw new KeyNotFoundException(
              "A path with the identifier '" + pathIdentifier + "' was not found. " +
              "Check your identifier or use the GetPath(string pathIdentifier, string defaultValue) overload providing your default value."
              );
        }

        public string GetPath(string pathIdentifier, string defaultValue)
        {
            PathInfo path;
            if (!paths.TryGetValue(pathIdentifier, out path))
            {
                return defaultValue;
            }
            return path.Path;
        }

        public bool ContainsPath(string pathIdentifier)
        {
            return paths.ContainsKey(pathIdentifier);
        }

        /// <summary>
        /// The value may contain aliases. It is resolved first, and a new entry keeps the
        /// unresolved text as its AliasPath.
        /// </summary>
        public void SetPath(string pathIdentifier, string value)
        {
            if (configurationService == null)
                throw new InvalidOperationException("Path service was not initialized with an instance of the ISyritiaConfigurationService, so saving changed paths is not possible.");


            string unresolvedAlias = value;
            value = resolver.ResolveSingle(pathIdentifier, value);

            PathInfo pathInfo;
            if (paths.TryGetValue(pathIdentifier, out pathInfo))
            {
                // If the resolved value matches the current one ignoring case, no event is raised
                // and nothing is persisted.
                if (string.Equals(pathInfo.Path, value, StringComparison.InvariantCultureIgnoreCase))
                    return;
                string oldValue = pathInfo.Path;
                // The resolved value replaces the alias text, so this entry stops following later
                // changes to aliases it used.
                pathInfo.AliasPath = value;
                pathInfo.Path = value;
                RaisePathChanged(pathIdentifier, value, oldValue);

                NotifyDependantPaths(pathInfo);
            }
            else
            {
                // OriginalPath is null, so the entry counts as user-defined, and ResetPath later
                // removes it instead of restoring it.
                pathInfo = new PathInfo(pathIdentifier) { Path = value, AliasPath = unresolvedAlias, OriginalPath = null, };
                paths[pathIdentifier] = pathInfo;

                RaisePathChanged(pathIdentifier, value, null);
            }

            // Rewrites the entire user section, not just this entry.
            PersistUserdefinedPath();
        }

        /// <summary>
        /// Does nothing unless the identifier exists and is user-defined. An entry added by SetPath
        /// is removed and reported with a null new value; any other entry goes back to OriginalPath
        /// and its dependants are re-resolved.
        /// </summary>
        public void ResetPath(string pathIdentifier)
        {
            if (configurationService == null)
                throw new InvalidOperationException("Path service was not initialized with an instance of the ISyritiaConfigurationService, so saving changed paths is not possible.");

            PathInfo pathInfo;
            if (ResetRequired(pathIdentifier, out pathInfo))
            {
                string oldValue = pathInfo.Path, newValue = pathInfo.OriginalPath;
                if (pathInfo.OriginalPath == null)
                {
                    newValue = null;
                    paths.Remove(pathIdentifier);
                }
                else
                {
                    pathInfo.Path = pathInfo.OriginalPath;
                    pathInfo.AliasPath = pathInfo.OriginalPath;
                    // The alias %Identifier% is defined again, so dependants resolve to the original.
                    resolver.ResolveSingle(pathIdentifier, pathInfo.OriginalPath);
                }
                PersistUserdefinedPath();
                RaisePathChanged(pathIdentifier, newValue, oldValue);
                if (newValue != null)
                {
                    NotifyDependantPaths(pathInfo);
                    // Saved again, so dependants back at their original are no longer user paths.
                    PersistUserdefinedPath();
                }
            }
        }

        /// <summary>
        /// Gets the paths and persists them to the configuration file.
        /// </summary>
        /// <param name="configurationService">The <see cref="ISyritiaConfigurationService"/> provided by the applicaiton.</param>
        /// <returns>An initialized instance of the <see cref="ApplicationPathService"/>.</returns>
        public static ApplicationPathService Create(ISyritiaConfigurationService configurationService)
        {
            // Resolves aliases with the default replacer: special folders, %Temp% and the product
            // fields of the entry assembly.
            return new ApplicationPathService(GetPathResolver(), GetEnvironmentPaths(), configurationService);
        }

        /// <summary>
        /// <para>
        /// Do not use! Use <see cref="Create(ISyritiaConfigurationService)"/> instead!
        /// </para>
        /// Creates a new <see cref="ApplicationPathService"/> based on the <see cref="Configuration"/>.
        /// It is used by the <see cref="SyritiaFramework"/>.
        /// </summary>
        /// <param name="configuration">This <see cref="Configuration"/> is used to create the pathsevice.</param>
        /// <returns></returns>
        public static ApplicationPathService Create(Configuration configuration)
        {
            // Reads application paths from the given Configuration and skips user paths. The
            // instance has no configuration service, so it cannot save changes.
            ConfigurationSectionHandler sectionHandler = configuration.GetSection("Syritia.SyritiaComponentFramework.ApplicationPaths") as ConfigurationSectionHandler;
            ApplicationPathConfiguration[] applicationPaths = (sectionHandler != null)
                ? (ApplicationPathConfiguration[])sectionHandler.Elements.ToDataArray(Type.GetType(sectionHandler.TypeName, true))
                : null;

            return (new ApplicationPathService(GetPathResolver())).Initialize(GetEnvironmentPaths(), applicationPaths, null);
        }

        #endregion

        /// <summary>
        /// Immutable copy handed out by GetAllPaths, so callers cannot change internal PathInfo
        /// objects.
        /// </summary>
        private class PathData : IPathData
        {
            public PathData(string identifier, string fullPath, string aliasPath)
            {
                AliasPath = aliasPath;
                FullPath = fullPath;
                Identifier = identifier;

            }
            public string AliasPath { get; }

            public string FullPath { get; }

            public string Identifier { get; }
        }

        /// <summary>
        /// Being virtual, a subclass can intercept every change notification raised by SetPath,
        /// ResetPath and the dependant cascade.
        /// </summary>
        protected virtual void RaisePathChanged(string identifier, string newValue, string oldValue)
        {
            if (PathChanged != null)
                PathChanged(this, new PathChangedEventArgs()
                {
                    Identifier = identifier,
                    NewValue = newValue,
                    OldValue = oldValue
                });
        }

        /// <summary>
        /// Get all paths which use the path corresponding wih the defined identifier.
        /// </summary>
        /// <param name="pathIdentifier"></param>
        /// <returns>An enumeration containing all dependant paths.</returns>
        private IEnumerable<PathInfo> GetDependantPaths(string pathIdentifier)
        {
            // The match is a case-sensitive substring test on the alias text. An entry whose
            // AliasPath contains %Base% depends on the identifier Base.
            return from p in paths
                   where p.Value.AliasPath.Contains("%" + pathIdentifier + "%")
                   select p.Value;
        }

        /// <summary>
        /// Only the resolved Path is saved, not the alias text. An entry whose Path no longer
        /// matches its OriginalPath is written as Identifier plus Value.
        /// </summary>
        private ApplicationPathConfiguration[] GetUserdefinedPaths()
        {
            List<ApplicationPathConfiguration> configs = new List<ApplicationPathConfiguration>();
            foreach (var path in paths)
            {
                if (path.Value.IsUserdefined)
                {
                    var userConfig = new ApplicationPathConfiguration() { Identifier = path.Key, Value = path.Value.Path };
                    configs.Add(userConfig);
                }
            }
            return configs.ToArray();
        }

        /// <summary>
        /// Sets the new value for this path and all paths depending on this path.
        /// </summary>
        /// <param name="pathInfo">The path which changed.</param>
        private void NotifyDependantPaths(PathInfo pathInfo)
        {
            if (pathInfo == null)
                throw new ArgumentNullException("pathInfo");

            // Breadth-first: each dependant is re-resolved from its own AliasPath, reported, and
            // then its own dependants are queued. If A uses %B% and B uses %C%, changing C updates
            // B and then A.
            Queue<PathInfo> pathsToNotify = new Queue<PathInfo>(GetDependantPaths(pathInfo.Identifier));

            while (pathsToNotify.Count > 0)
            {
                pathInfo = pathsToNotify.Dequeue();
                string oldValue = pathInfo.Path;
                // Re-resolving from AliasPath picks up the new alias value that ResolveSingle
                // registered for the changed identifier.
                pathInfo.Path = resolver.ResolveSingle(pathInfo.Identifier, pathInfo.AliasPath);
                RaisePathChanged(pathInfo.Identifier, pathInfo.Path, oldValue);

                foreach (var p in GetDependantPaths(pathInfo.Identifier))
                    pathsToNotify.Enqueue(p);
            }
        }

        /// <summary>
        /// Reads the user-defined entries fresh from the current dictionary each time, so entries
        /// restored to their original value drop out of the saved section.
        /// </summary>
        private void PersistUserdefinedPath()
        {
            ApplicationPathConfiguration[] userdefinedPaths = GetUserdefinedPaths();
            configurationService.WriteConfiguration("Syritia.SyritiaComponentFramework.UserPaths", userdefinedPaths);
        }

        private bool ResetRequired(string pathIdentifier, out PathInfo pathInfo)
        {
            return paths.TryGetValue(pathIdentifier, out pathInfo) && pathInfo.IsUserdefined;
        }
    }
}
