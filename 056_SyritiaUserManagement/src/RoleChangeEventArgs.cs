/*
 * Carries the roles after a role change has taken effect; unlike CancelRoleChangeEventArgs it
 * gives handlers no way to veto. The parameterless constructor leaves Roles null.
 */
using System;
using System.Collections.Generic;

namespace Syritia.UserManagement {
    [Serializable]
    public class RoleChangeEventArgs : EventArgs {
        public RoleChangeEventArgs() : base() { }

        public RoleChangeEventArgs(ICollection<IRole> newRoles) : base() {
            roles = newRoles;
        }

        public ICollection<IRole> Roles { get { return roles; } }
        private ICollection<IRole> roles;
    }
}
