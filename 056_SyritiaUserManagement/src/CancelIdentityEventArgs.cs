/*
 * Carries the identity about to become current; a handler can veto the change through the Cancel
 * flag inherited from CancelEventArgs.
 */
using System;
using System.ComponentModel;
using System.Security.Principal;

namespace Syritia.UserManagement {
    [Serializable]
    public class CancelIdentityEventArgs : CancelEventArgs {
        public CancelIdentityEventArgs() : base() { }

        public CancelIdentityEventArgs(IIdentity user) : base() {
            this.user = user;
        }

        public IIdentity Identity { get { return user; } }
        private IIdentity user;
    }
}
