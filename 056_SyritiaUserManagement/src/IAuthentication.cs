using System;
using System.Security.Principal;

namespace Syritia.UserManagement {
    public interface IAuthentication {

        /// <summary>
        /// this event is thrown when the current identity changes. identity is set to null when 
        /// there is no user logged in (system identitiy)
        /// </summary>
        event EventHandler<CancelIdentityEventArgs> IdentityChanging;

        /// <summary>
        /// Raised after a change that was not cancelled in IdentityChanging.
        /// </summary>
        event EventHandler<IdentityEventArgs> IdentityChanged;

        /// <summary>
        /// Null stands for no logged-in user, the system identity.
        /// </summary>
        IIdentity Identity { get; set; }
    }
}
