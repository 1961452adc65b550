namespace Syritia.Components
{
    using System;

    /// <summary>
    /// Tells whether the current user holds an access right; the command manager asks it before a
    /// command is enabled.
    /// </summary>
    public interface IAuthorizationService
    {
        /// <summary>Raised when the rights of the current user changed.</summary>
        event EventHandler<EventArgs> RightsChanged;

        /// <summary>Tells whether the current user holds the right, for an optional context.</summary>
        bool HasRight(string accessRight, object context);

        /// <summary>Tells whether the current user holds the right, without a context.</summary>
        bool HasRight(string accessRight);

        /// <summary>Gets the lowest access level that grants the right in the context.</summary>
        AccessLevel GetMinimumLevelForRight(string accessRight, object context);
    }
}
