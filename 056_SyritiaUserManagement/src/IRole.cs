namespace Syritia.UserManagement {
    /// <summary>
    /// SystemName is used for checks; DisplayName is only for showing to users.
    /// </summary>
    public interface IRole {

        /// <summary>
        /// the name of the role used by the applications for right checks, etc.
        /// </summary>
        string SystemName { get; }

        /// <summary>
        /// a short description of the provided capabilities/rights
        /// </summary>
        string Description { get; }

        /// <summary>
        /// the name of the role as displayed in frontends/GUIs
        /// </summary>
        string DisplayName { get; }
    }
}
