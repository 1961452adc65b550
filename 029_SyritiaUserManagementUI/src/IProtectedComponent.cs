namespace Syritia.UserManagementUI
{
    /// <summary>
    /// Represents a single control.
    /// </summary>
    public interface IProtectedComponent
    {
        /// <summary>
        /// Gets or sets a value indicating whether the control is enabled.
        /// </summary>
        /// <value><c>true</c> if this control is enabled.</value>
        bool Enabled { get; set; }
    }
}
