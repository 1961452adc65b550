namespace Syritia.UserManagementUI
{
    /// <summary>
    /// Represents the functionality to change the file used to store local user files/
    /// </summary>
    public interface IFileBasedRoleAccess
    {
        /// <summary>
        /// Gets the User File
        /// </summary>
        string UserFile { get; set; }

        /// <summary>
        /// Gets the Local User File.
        /// </summary>
        string LocalUserFile { get; set; }

        /// <summary>
        /// Saves the file configuration.
        /// </summary>
        bool SaveConfiguration();
    }
}
