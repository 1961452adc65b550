using System;
using System.Globalization;
using System.Windows.Forms;

using Syritia.Components;
using Syritia.UserManagement;

namespace Syritia.UserManagementUI.Commands
{
    /// <summary>
    /// Locks the user interface behind a dialog that only the logged-in user's password closes.
    /// </summary>
    public class LockUICommand : Command
    {
        private readonly IAuthentication authentication;
        private readonly IUserLogin userLogin;

        /// <summary>
        /// Initializes a new instance of the <see cref="LockUICommand"/> class.
        /// </summary>
        /// <param name="authentication">The service that holds the current identity.</param>
        /// <param name="userLogin">The service that checks the current user's password.</param>
        public LockUICommand(IAuthentication authentication, IUserLogin userLogin)
        {
            this.OriginalName = "Tools.LockUI";
            this.authentication = authentication;
            this.userLogin = userLogin;
        }

        /// <summary>
        /// Shows the lock dialog again after a wrong password or an attempt to close it.
        /// </summary>
        protected override void OnExecute(Object context, params object[] parameters)
        {
            if (this.authentication.Identity == null)
                return;

            using (LoginForm form = new LoginForm())
            {
                form.Text = Resource.MSG_Title_Lock;
                form.Message = String.Format(CultureInfo.CurrentUICulture, Resource.MSG_Locked, this.authentication.Identity.Name);
                form.UserName = this.authentication.Identity.Name;
                form.UserNameReadOnly = true;
                form.CancelVisible = false;
                while (true)
                {
                    if (form.ShowDialog() == DialogResult.OK)
                    {
                        if (this.userLogin.CheckUserPassword(form.Password))
                            return;
                        MessageBox.Show(Resource.WA_LoginFailed, Resource.MSG_Title_Lock, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    form.Password = string.Empty;
                }
            }
        }

        /// <summary>
        /// Enabled while a user is logged in.
        /// </summary>
        public override CommandStates GetCommandState(Object context, params object[] parameters)
        {
            return this.authentication != null && this.authentication.Identity != null ? CommandStates.Enabled : CommandStates.Disabled;
        }
    }
}
