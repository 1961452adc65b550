using System;
using System.Collections.Generic;
using System.Security.Principal;

namespace Syritia.UserManagement {
    /// <summary>
    /// CurrentRoles is a subset of AllRoles, and a change to it may be vetoed in
    /// CurrentRolesChanging before CurrentRolesChanged fires.
    /// </summary>
    public interface IRoleAccess {

        /// <summary>
        /// Indicates that the current roles will change
        /// </summary>
        event EventHandler<CancelRoleChangeEventArgs> CurrentRolesChanging;

        /// <summary>
        /// Indicates that the current roles have changed
        /// </summary>
        event EventHandler<RoleChangeEventArgs> CurrentRolesChanged;

        /// <summary>
        /// the roles the current user/identity has
        /// </summary>
        ICollection<IRole> CurrentRoles { get; }

        /// <summary>
        /// all available roles, even those the current user/identity does not have
        /// </summary>
        ICollection<IRole> AllRoles { get; }
    }
}
