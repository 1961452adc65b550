/*
 * Gives typed access to four localized strings of this assembly's embedded resources through one
 * shared ResourceManager.
 */
namespace Syritia.Components
{
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// The strings of Resources.resx.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// Created once for the type; the base name must match the full name of the embedded
        /// resource, or lookups fail.
        /// </summary>
        private static readonly ResourceManager ResourceManager = new ResourceManager("Syritia.Components.Resources", typeof(Resources).Assembly);

        internal static string ExecutingAsGlobalCommand
        {
            // Read anew on each access with the current UI culture, so a culture change applies on
            // the next read; a missing name gives null.
            get { return ResourceManager.GetString("ExecutingAsGlobalCommand", CultureInfo.CurrentUICulture); }
        }

        internal static string ExecutingCommand
        {
            get { return ResourceManager.GetString("ExecutingCommand", CultureInfo.CurrentUICulture); }
        }

        internal static string TheComponentCannotBeFound
        {
            get { return ResourceManager.GetString("TheComponentCannotBeFound", CultureInfo.CurrentUICulture); }
        }

        internal static string AComponentCannotBeFound
        {
            get { return ResourceManager.GetString("AComponentCannotBeFound", CultureInfo.CurrentUICulture); }
        }
    }
}
