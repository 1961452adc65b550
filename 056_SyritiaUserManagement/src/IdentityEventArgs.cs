/*
 * Carries the identity that an event concerns, such as a created, removed or newly current user;
 * the parameterless constructor leaves it null.
 */
using System;
using System.Security.Principal;

namespace Syritia.UserManagement {
    [Serializable]
    public class IdentityEventArgs : EventArgs {
        public IdentityEventArgs() : base() { }

        public IdentityEventArgs(IIdentity user) : base() { 
            this.user = user;
        }

        public IIdentity Identity { get { return user; } }
        private IIdentity user;
    }
}
