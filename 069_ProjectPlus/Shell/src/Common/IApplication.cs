namespace Syritia.Common
{
    /// <summary>
    /// Basic information about the running application: its names, version and data folders.
    /// </summary>
    public interface IApplication
    {
        string CompanyName { get; }

        string ProductName { get; }

        string ProductVersion { get; }

        /// <summary>Gets the folder of the user's data of this product version.</summary>
        string UserApplicationData { get; }

        /// <summary>Gets the folder of the machine-wide data of this product version.</summary>
        string CommonApplicationData { get; }

        /// <summary>Gets the documents folder of this product version.</summary>
        string MyDocuments { get; }

        /// <summary>Gets the folder of the program.</summary>
        string StartupPath { get; }
    }
}
