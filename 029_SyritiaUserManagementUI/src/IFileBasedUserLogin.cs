namespace Syritia.UserManagementUI
{
    /// <summary>
    /// Represents the functionality to change the file used to store local password files.
    /// </summary>
    public interface IFileBasedUserLogin
    {
        /// <summary>
        /// Gets the Password File.
        /// </summary>
        string PasswordFile { get; set; }

        /// <summary>
        /// Gets the Local Password File.
        /// </summary>
        string LocalPasswordFile { get; set; }

        /// <summary>
        /// Saves the file configuration.
        /// </summary>
        bool SaveConfiguration();
    }
}
