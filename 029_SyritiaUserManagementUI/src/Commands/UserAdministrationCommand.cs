using System;
using System.Security.Principal;

using Syritia.Components;
using Syritia.UserManagement;

namespace Syritia.UserManagementUI.Commands
{
    /// <summary>
    /// Opens a form for user administration.
    /// </summary>
    public class UserAdministrationCommand : Command, IDisposable
    {
        private bool active;
        private readonly IUserAdministration adminService;
        private UserAdministrationForm userAdminForm;
        private IIdentity currentUser;
        private bool disposed;

        /// <summary>
        /// Gets or sets a value indicating whether this command is enabled.
        /// </summary>
        public bool Enabled
        {
            get { return this.active; }
            set { this.active = value; }
        }

        public IIdentity CurrentUser
        {
            get { return this.currentUser; }
            set { this.currentUser = value; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UserAdministrationCommand"/> class.
        /// </summary>
        /// <param name="adminService">The admin service.</param>
        public UserAdministrationCommand(IUserAdministration adminService)
        {
            this.OriginalName = "Tools.UserAdministration";
            this.adminService = adminService;
        }

        /// <summary>
        /// Called when a command execution is requested.
        /// </summary>
        /// <param name="context">Context in which the command is executed (the owner of the command).</param>
        /// <param name="parameters">Command specific parameters.</param>
        protected override void OnExecute(Object context, params object[] parameters)
        {
            // The form is created once and reused on later executions; it is only freed by
            // Dispose, so repeated commands do not leak dialogs.
            if (this.userAdminForm == null)
            {
                this.userAdminForm = new UserAdministrationForm(this.adminService);
            }
            // Users and the current identity are pushed again on every execution, so the reused
            // form shows the service's list as it is at that moment.
            this.userAdminForm.Users = this.adminService.Users;
            this.userAdminForm.CurrentUser = this.currentUser;
            // ShowDialog is modal and does not dispose the form on close, which is what allows it
            // to be shown again.
            this.userAdminForm.ShowDialog();
        }

        /// <summary>
        /// Gets the current state of the command.
        /// </summary>
        /// <param name="context">Context in which the command is executed (the owner of the command).</param>
        /// <param name="parameters">Command specific parameters.</param>
        /// <returns>Return a value of <see cref="CommandStates"/></returns>
        public override CommandStates GetCommandState(Object context, params object[] parameters)
        {
            // A disabled command is hidden rather than greyed out; Enabled defaults to false, so
            // the command stays invisible until set.
            if (!this.active)
            {
                return CommandStates.Invisible;
            }
            return CommandStates.Default;
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose resources
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources</param>
        private void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                // The form is touched only when disposing is true, because managed objects must
                // not be used from a finalizer path.
                if (disposing && this.userAdminForm != null)
                {
                    // The form may already be disposed elsewhere, so it is checked before calling
                    // Dispose again.
                    if (!this.userAdminForm.IsDisposed)
                    {
                        this.userAdminForm.Dispose();
                    }
                    this.userAdminForm = null;
                }
                // Setting the flag makes further Dispose calls do nothing.
                this.disposed = true;
            }
        }
    }
}
