/*
 * Carries the roles a pending change would assign, and a handler can veto it through the inherited
 * Cancel flag.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Syritia.UserManagement {
    [Serializable]
    public class CancelRoleChangeEventArgs : CancelEventArgs {
        /// <summary>
        /// Leaves Roles null.
        /// </summary>
        public CancelRoleChangeEventArgs() : base() { }

        public CancelRoleChangeEventArgs(ICollection<IRole> newRoles) : base() {
            roles = newRoles;
        }

        public ICollection<IRole> Roles { get { return roles; } }
        private ICollection<IRole> roles;
    }
}
