namespace Syritia.Components
{
    using System.IO;
    using System.Windows.Forms;

    /// <summary>
    /// The well-known folders of the program. The component framework hands its
    /// <see cref="ISyritiaApplicationPathService"/> to <c>Initialize</c> at start-up; from then on a
    /// path of the same identifier in the configuration replaces the default.
    /// </summary>
    public static class ApplicationPaths
    {
        private static ISyritiaApplicationPathService pathService;

        /// <summary>Gets the folder of the program.</summary>
        public static string StartupPath
        {
            get { return GetPath("StartupPath", Application.StartupPath); }
        }

        /// <summary>Gets the folder of the user's data.</summary>
        public static string UserAppDataPath
        {
            get { return GetPath("UserAppDataPath", Application.UserAppDataPath); }
        }

        /// <summary>Gets the folder of the program's data shared by its users.</summary>
        public static string ApplicationDataPath
        {
            get { return GetPath("ApplicationDataPath", Application.CommonAppDataPath); }
        }

        /// <summary>Gets the folder for temporary files.</summary>
        public static string TempPath
        {
            get { return GetPath("TempPath", Path.GetTempPath()); }
        }

        /// <summary>Called by the component framework through reflection.</summary>
        internal static void Initialize(ISyritiaApplicationPathService service)
        {
            pathService = service;
        }

        private static string GetPath(string identifier, string defaultValue)
        {
            return pathService == null ? defaultValue : pathService.GetPath(identifier, defaultValue);
        }
    }
}
