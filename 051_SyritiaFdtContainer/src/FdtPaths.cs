using System;
using System.IO;
using System.Windows.Forms;
using Syritia.Components;

namespace Syritia.Fdt.Container
{
    /// <summary>
    /// Provides access to some application specific paths.
    /// </summary>
    public static class FdtPaths
    {
        /// <summary>
        /// Runs once, on first use of the class, so both paths are fixed for the life of the
        /// process unless reassigned internally.
        /// </summary>
        static FdtPaths()
        {
            string commonApplicationDataFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            // Uses the entry assembly's company name as a subfolder, so the path differs per host
            // application.
            DeviceDescriptionPath = Path.Combine(Path.Combine(commonApplicationDataFolder, Application.CompanyName), "DeviceDescriptions");
            // Placed directly under the shared application data folder, without the company
            // subfolder.
            FdtSchemasPath = Path.Combine(commonApplicationDataFolder, "FDTSchemas");
        }

        /// <summary>
        /// Gets the path of the directory where we save the device description packages (EDD, HART CMD etc).
        /// </summary>
        public static string DeviceDescriptionPath {get; internal set;}
      
        /// <summary>
        /// Gets the path of the directory where we save (local) application data.
        /// </summary>
        public static string ApplicationDataPath
        {
            // Forwarded on every read, so it follows any change made in ApplicationPaths.
            get { return ApplicationPaths.ApplicationDataPath; }
        }

        /// <summary>
        /// Gets the path of the directory where the fdt schemas are located.
        /// </summary>
        public static string FdtSchemasPath { get; internal set; }

        /// <summary>
        /// Gets the path of the directory where we save temporary files.
        /// </summary>
        public static string TempPath
        {
            get { return ApplicationPaths.TempPath; }
        }
    }
}
