namespace Syritia.Online
{
    /// <summary>
    /// Represents an access control element.
    /// </summary>
    public interface IAccessControlList
    {
        /// <summary>
        /// Gets a value indicating whether the access control element
        /// is enabled.
        /// </summary>
        /// <value><see langword="true"/>
        /// if the element should be enforced; <see langword="false"/>
        /// otherwise.</value>
        bool Enabled { get; }

        /// <summary>
        /// Gets the role allowed access.
        /// </summary>
        /// <value>The role associated with the service.</value>
        string Role { get; }
    }
}
