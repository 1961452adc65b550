using System;
using System.Windows.Forms;

using Syritia.Components;
using Syritia.UIFramework;
using Syritia.UserManagement;

namespace Syritia.UserManagementUI.Commands
{
    /// <summary>
    /// Shows the login dialog until a user logs in with the right password or the dialog is cancelled.
    /// </summary>
    public class LoginCommand : Command
    {
        private readonly IUserLogin userLogin;
        private readonly IWindowsUserLinkAdministration windowsUserLink;
        private readonly IServiceProvider serviceProvider;
        private string userName = string.Empty;
        private bool quitOnCancel;
        private bool linkToWindowsUserPossible;
        private bool userLoggedIn;

        /// <summary>
        /// Gets or sets the user name that the dialog offers; after a login, the name of the logged-in user.
        /// </summary>
        public string UserName
        {
            get { return this.userName; }
            set { this.userName = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether cancelling the dialog closes the application.
        /// </summary>
        public bool QuitOnCancel
        {
            get { return this.quitOnCancel; }
            set { this.quitOnCancel = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the dialog offers to link the user to the Windows user.
        /// </summary>
        public bool LinkToWindowsUserPossible
        {
            get { return this.linkToWindowsUserPossible; }
            set { this.linkToWindowsUserPossible = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether a user is logged in; the command is enabled only while none is.
        /// </summary>
        public bool UserLoggedIn
        {
            get { return this.userLoggedIn; }
            set { this.userLoggedIn = value; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LoginCommand"/> class.
        /// </summary>
        /// <param name="userLogin">The service that checks the password and logs the user in.</param>
        /// <param name="windowsUserLink">The service that links a user to the Windows user.</param>
        /// <param name="serviceProvider">Gives the UI framework, which is closed when the dialog is cancelled with <see cref="QuitOnCancel"/>.</param>
        public LoginCommand(IUserLogin userLogin, IWindowsUserLinkAdministration windowsUserLink, IServiceProvider serviceProvider)
        {
            this.OriginalName = "Tools.Login";
            this.userLogin = userLogin;
            this.windowsUserLink = windowsUserLink;
            this.serviceProvider = serviceProvider;
        }

        /// <summary>
        /// A wrong name or password is refused and the dialog is shown again.
        /// </summary>
        protected override void OnExecute(Object context, params object[] parameters)
        {
            using (LoginForm form = new LoginForm())
            {
                form.UserName = this.userName;
                form.LinkToWindowsUserVisible = this.linkToWindowsUserPossible;
                while (form.ShowDialog() == DialogResult.OK)
                {
                    if (this.userLogin.Authenticate(form.UserName, form.Password))
                    {
                        this.userName = form.UserName;
                        if (this.linkToWindowsUserPossible)
                        {
                            if (form.LinkToWindowsUserChecked)
                                this.windowsUserLink.EstablishLinkFromUserToWindowsUser(this.userName);
                            else
                                this.windowsUserLink.RemoveLinkFromUserToWindowsUser(this.userName);
                        }
                        return;
                    }
                    MessageBox.Show(Resource.WA_LoginFailed, Resource.MSG_Title_Login, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    form.Password = string.Empty;
                }
            }

            if (this.quitOnCancel)
            {
                IUIFramework2 uiFramework = this.serviceProvider == null ? null : this.serviceProvider.GetService(typeof(IUIFramework2)) as IUIFramework2;
                if (uiFramework != null)
                    uiFramework.Close();
                else
                    Application.Exit();
            }
        }

        public override CommandStates GetCommandState(Object context, params object[] parameters)
        {
            return this.userLoggedIn ? CommandStates.Disabled : CommandStates.Enabled;
        }
    }
}
