namespace Syritia.Shell.Properties
{
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// The texts of the start of the application (Resources.resx).
    /// </summary>
    internal static class Resources
    {
        private static ResourceManager resourceManager;

        internal static ResourceManager ResourceManager
        {
            // Created on first use with the base name of the embedded resource and this assembly.
            get { return resourceManager ?? (resourceManager = new ResourceManager("Syritia.Shell.Properties.Resources", typeof(Resources).Assembly)); }
        }

        /// <summary>
        /// While null, the ResourceManager looks strings up in the current UI culture.
        /// </summary>
        internal static CultureInfo Culture { get; set; }

        internal static string ApplicationAlreadyRunning
        {
            // GetString returns null when the key is in no culture of the resources.
            get { return ResourceManager.GetString("ApplicationAlreadyRunning", Culture); }
        }

        internal static string DotNetVersionNotSupported
        {
            get { return ResourceManager.GetString("DotNetVersionNotSupported", Culture); }
        }

        internal static string OSVersionNotSupported
        {
            get { return ResourceManager.GetString("OSVersionNotSupported", Culture); }
        }

        internal static string StartupErrorTitle
        {
            get { return ResourceManager.GetString("StartupErrorTitle", Culture); }
        }

        internal static string UnexpectedErrorTitle
        {
            get { return ResourceManager.GetString("UnexpectedErrorTitle", Culture); }
        }
    }
}
