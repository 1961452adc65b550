using System;
using System.Windows.Forms;

using Syritia.Components;
using Syritia.UserManagement;

namespace Syritia.UserManagementUI.Commands
{
    /// <summary>
    /// Lets the logged-in user change the password, with the configured password quality.
    /// </summary>
    public class ChangePasswordCommand : Command
    {
        private readonly IUserLogin userLogin;
        private readonly int minimumQuality;
        private readonly int goodQuality;
        private bool active;

        /// <summary>
        /// Gets or sets a value indicating whether this command is enabled.
        /// </summary>
        public bool Enabled
        {
            get { return this.active; }
            set { this.active = value; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ChangePasswordCommand"/> class.
        /// </summary>
        /// <param name="userLogin">The login service that checks and stores the password.</param>
        /// <param name="minimumQuality">The minimum quality of a new password.</param>
        /// <param name="goodQuality">The quality from which a new password counts as good.</param>
        public ChangePasswordCommand(IUserLogin userLogin, int minimumQuality, int goodQuality)
        {
            this.OriginalName = "Tools.ChangePassword";
            this.userLogin = userLogin;
            this.minimumQuality = minimumQuality;
            this.goodQuality = goodQuality;
        }

        /// <summary>
        /// Shows the change password dialog and stores the new password when it is confirmed.
        /// </summary>
        protected override void OnExecute(Object context, params object[] parameters)
        {
            using (ChangePasswordForm form = new ChangePasswordForm(this.userLogin))
            {
                form.MinimumPasswordQuality = this.minimumQuality;
                form.GoodPasswordQuality = this.goodQuality;
                if (form.ShowDialog() == DialogResult.OK && !this.userLogin.ChangeUserPassword(form.NewPassword, form.OldPassword))
                {
                    MessageBox.Show(Resource.WA_PasswordVerification, Resource.MSG_Title_ChangePW, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }

        /// <summary>
        /// Enabled while a user is logged in.
        /// </summary>
        public override CommandStates GetCommandState(Object context, params object[] parameters)
        {
            return this.active ? CommandStates.Enabled : CommandStates.Disabled;
        }
    }
}
