using System;
using System.Windows.Forms;

using Syritia.Components;

namespace Syritia.UserManagementUI.Commands
{
    /// <summary>
    /// Opens the dialog that sets the files holding the passwords and the user roles, and saves them in the configuration.
    /// </summary>
    public class PathAdministrationCommand : Command
    {
        private readonly IFileBasedUserLogin userLogin;
        private readonly IFileBasedRoleAccess roleAccess;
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
        /// Initializes a new instance of the <see cref="PathAdministrationCommand"/> class.
        /// </summary>
        /// <param name="userLogin">The password files; null leaves them out of the dialog.</param>
        /// <param name="roleAccess">The user role files; null leaves them out of the dialog.</param>
        public PathAdministrationCommand(IFileBasedUserLogin userLogin, IFileBasedRoleAccess roleAccess)
        {
            this.OriginalName = "Tools.PathAdministration";
            this.userLogin = userLogin;
            this.roleAccess = roleAccess;
        }

        protected override void OnExecute(Object context, params object[] parameters)
        {
            using (PathAdministrationForm form = new PathAdministrationForm())
            {
                form.PasswordFilesEnabled = this.userLogin != null;
                form.RoleFilesEnabled = this.roleAccess != null;
                if (this.userLogin != null)
                {
                    form.PasswordFile = this.userLogin.PasswordFile;
                    form.LocalPasswordFile = this.userLogin.LocalPasswordFile;
                }
                if (this.roleAccess != null)
                {
                    form.UserFile = this.roleAccess.UserFile;
                    form.LocalUserFile = this.roleAccess.LocalUserFile;
                }
                if (form.ShowDialog() != DialogResult.OK)
                    return;

                bool saved = true;
                if (this.userLogin != null)
                {
                    this.userLogin.PasswordFile = form.PasswordFile;
                    this.userLogin.LocalPasswordFile = form.LocalPasswordFile;
                    saved &= this.userLogin.SaveConfiguration();
                }
                if (this.roleAccess != null)
                {
                    this.roleAccess.UserFile = form.UserFile;
                    this.roleAccess.LocalUserFile = form.LocalUserFile;
                    saved &= this.roleAccess.SaveConfiguration();
                }
                if (!saved)
                    MessageBox.Show(Resource.ER_SavePaths, Resource.MSG_Title_PathAdministration, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Like the user administration, the command is hidden unless it is enabled.
        /// </summary>
        public override CommandStates GetCommandState(Object context, params object[] parameters)
        {
            return this.active ? CommandStates.Default : CommandStates.Invisible;
        }
    }
}
