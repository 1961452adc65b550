using System;

using Syritia.Components;
using Syritia.UserManagement;

namespace Syritia.UserManagementUI.Commands
{
    /// <summary>
    /// Logs the current user out; the application then runs with the roles of no user.
    /// </summary>
    public class LogoutCommand : Command
    {
        private readonly IAuthentication authentication;
        private bool userLoggedIn;

        /// <summary>
        /// Gets or sets a value indicating whether a user is logged in; the command is enabled only then.
        /// </summary>
        public bool UserLoggedIn
        {
            get { return this.userLoggedIn; }
            set { this.userLoggedIn = value; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LogoutCommand"/> class.
        /// </summary>
        /// <param name="authentication">The service that holds the current identity.</param>
        public LogoutCommand(IAuthentication authentication)
        {
            this.OriginalName = "Tools.Logout";
            this.authentication = authentication;
        }

        /// <summary>
        /// Sets the current identity to none.
        /// </summary>
        protected override void OnExecute(Object context, params object[] parameters)
        {
            this.authentication.Identity = null;
        }

        public override CommandStates GetCommandState(Object context, params object[] parameters)
        {
            return this.userLoggedIn ? CommandStates.Enabled : CommandStates.Disabled;
        }
    }
}
