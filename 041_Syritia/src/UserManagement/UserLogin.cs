/*
 * Keeps application users in a line-based, encrypted file, checks logins against it, and keeps the
 * login, logout, lock, change-password and path-administration commands in step with the current
 * identity. Initialize only subscribes to framework events. StartupCompleting reads the
 * configuration, roots the file paths, optionally creates a status bar panel and loads the users
 * into pws. StartupCompleted picks a message log and resolves services, and the UI's Loaded event
 * then runs the startup login. Every change to a user is written first as a one-user merge into a
 * network file, then as a full rewrite of the local file. Two XML configuration classes hold the
 * component's settings and access-right entries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Security.Principal;
using System.Threading;
using System.Xml.Serialization;
using Syritia.Components;
using Syritia.Components.Design;
using Syritia.Internal.UserManagement;
using Syritia.UIFramework;
using Syritia.UserManagementUI;
using Syritia.UserManagementUI.Commands;

namespace Syritia.UserManagement
{	
    /// <summary>
    /// The UserLogin class handles the login/logout/change-password procedure.
    /// </summary>
    [SyritiaComponentConfiguration("Syritia.UserManagement.UserLogin", typeof(UserLoginConfiguration))]
    [SyritiaComponentService(typeof(IUserLogin))]
    public class UserLogin : SyritiaComponent, IUserLogin, IWindowsUserLinkAdministration, IServiceProvider, IFileBasedUserLogin
    {
        #region Constants

        /// <summary>
        /// Section name used to read, reset and write this component's configuration.
        /// </summary>
        internal const string CONFIG_SECTION = "Syritia.UserLogin";
        #endregion Constants
        #region Fields

        /// <summary>
        /// Maps each user name to its password, held in encrypted form, and its linked Windows SID.
        /// Lookups use the default comparer, so names are case-sensitive. LoadAuthenticationData
        /// replaces the whole dictionary.
        /// </summary>
        private Dictionary<string, PasswordSID> pws = new Dictionary<string, PasswordSID>();
        /// <summary>
        /// Cache of identity objects, so that repeated logins of one name reuse the same IIdentity
        /// instance.
        /// </summary>
        private readonly Dictionary<string, IIdentity> idents = new Dictionary<string, IIdentity>();
        /// <summary>
        /// Mirror of authenticationService.Identity. It is refreshed in the IdentityChanged handler
        /// and at the end of PerformStartupAuthentication.
        /// </summary>
        private IIdentity currentUser;

        private ISyritiaStatusBarPanel2 statusBarPanel;
        private const int UserNameStatusBarPanelMergeOrder = 4000;

        private UserLoginConfiguration config;
        private string authenticationFile;
        private string localAuthenticationFile;
        /// <summary>
        /// Output tab opened by logs.Show after storage errors. It is replaced in StartupCompleted
        /// when no "General" tab is configured.
        /// </summary>
        private string messageTab = "General";
        /// <summary>
        /// Password quality thresholds taken from the configuration and handed to
        /// ChangePasswordCommand.
        /// </summary>
        private int minQual;
        private int goodQual;

        private IAuthentication authenticationService;
        private IAuthorizationService authorizationService;
        private IUserAdministration adminService;
        private IRoleAccess roleAccess;
        private IMessageLogs2 logs;
        private IMessageLog2 messageLog;
        private IUIFramework2 uiFramework;
        private ChangePasswordCommand cpCommand;
        private LoginCommand loginCommand;
        private LogoutCommand logoutCommand;
        private LockUICommand lockCommand;
        private PathAdministrationCommand paCommand;
        #endregion Fields

        #region Methods

        /// <summary>
        /// Loading is split across framework events: configuration and user data are read in
        /// StartupCompleting, services are resolved in StartupCompleted, and the startup login runs
        /// when the UI has loaded.
        /// </summary>
        public override void Initialize()
        {
            ComponentFramework.StartupCompleting += ComponentFramework_StartupCompleting;
            ComponentFramework.StartupCompleted += ComponentFramework_StartupCompleted;
            ComponentFramework.Terminating += ComponentFramework_Terminating;
        }

        private void ComponentFramework_StartupCompleting(object sender, EventArgs e)
        {
            // The "as" cast yields null when the section holds another type, and the lines below
            // dereference config directly.
            config = ConfigurationService.ReadConfiguration(CONFIG_SECTION) as UserLoginConfiguration;
            if (config.AuthenticationFile != null && config.AuthenticationFile.Length != 0)
            {
                // Relative paths are rooted here, so that File.Exists and the stream helpers do
                // not depend on the working directory.
                config.AuthenticationFile = FileHelper.GetRootedPath(config.AuthenticationFile);
            }
            if (config.LocalAuthenticationFile != null && config.LocalAuthenticationFile.Length != 0)
            {
                config.LocalAuthenticationFile = FileHelper.GetRootedPath(config.LocalAuthenticationFile);
            }
            // The user section is reset only when both files are configured and neither exists. If
            // only one path is set, a missing file does not trigger a reset.
            if (config.AuthenticationFile != null && config.AuthenticationFile.Length != 0 && !File.Exists(config.AuthenticationFile) && config.LocalAuthenticationFile != null && config.LocalAuthenticationFile.Length != 0 && !File.Exists(config.LocalAuthenticationFile))
            {
                // None of the known files exists, so reset the user section
                ConfigurationService.ResetUserSection(CONFIG_SECTION);
                config = ConfigurationService.ReadConfiguration(CONFIG_SECTION) as UserLoginConfiguration;
            }

            authenticationFile = config.AuthenticationFile;
            localAuthenticationFile = config.LocalAuthenticationFile;
            // A fallback is needed only when both paths are empty. The configuration default for
            // AuthenticationFile is "users.bin", so this applies only when the configuration
            // explicitly clears both paths; the file then becomes users.bin under the user's
            // application data folder.
            if (String.IsNullOrEmpty(authenticationFile) && String.IsNullOrEmpty(localAuthenticationFile))
            {
                // Set authentication file, if it is not set in the configuration
                authenticationFile = Path.Combine(ApplicationPaths.UserAppDataPath, "users.bin");
            }
            minQual = config.MinimumPasswordQuality;
            goodQual = config.GoodPasswordQuality;

            //Add the username to the statusbar?
            if (config.ShowUsernameInStatusBar)
            {
                if (uiFramework == null)
                {
                    uiFramework =  GetService(typeof(IUIFramework2)) as IUIFramework2;
                }

                // The panel is created only when both the framework and its panel collection
                // exist. Otherwise statusBarPanel stays null and the identity handler skips the
                // text update.
                if (uiFramework != null && uiFramework.StatusBarPanels != null)
                {
                    statusBarPanel = uiFramework.StatusBarPanels.CreatePanel(UserNameStatusBarPanelMergeOrder);
                }
            }

            // User data is loaded before any service is resolved, so the commands and the startup
            // login find pws filled. Read errors propagate out of this handler.
            LoadAuthenticationData();
        }

        private void ComponentFramework_StartupCompleted(object sender, EventArgs e)
        {
            // The log is chosen in this order: the tab whose system name is "General", otherwise
            // the first configured tab. messageTab follows the choice, so logs.Show opens the same
            // tab. With no tabs, messageLog stays null and storage errors are not written
            // anywhere.
            if (logs == null)
            {
                logs = (IMessageLogs2)GetService(typeof (IMessageLogs2));
            }
            if (logs != null)
            {
                var tabs = ConfigurationService.ReadConfiguration("Syritia.OutputWindow.Tabs") as OutputWindowTabConfiguration[];
                foreach (var tab in tabs)
                {
                    if (tab.SystemName == "General")
                    {
                        messageLog = logs.GetMessageLog("General");
                    }
                }
                if (null == messageLog && tabs.Length != 0)
                {
                    // General not found, use whatever is first
                    messageLog = logs.GetMessageLog(tabs[0].SystemName);
                    messageTab = tabs[0].SystemName;
                }
            }

            // Runs after the message log is chosen. It throws when no IAuthentication service
            // exists.
            InitializeServices();
        }

        /// <summary>
        /// Does nothing while no user is stored, because an empty pws skips every branch. Otherwise
        /// it either asks for a login (AuthenticateOnStart with no identity yet) or installs the
        /// configured default user. It ends by copying the resulting identity into currentUser.
        /// </summary>
        internal void PerformStartupAuthentication()
        {
            WaitForAuthenticationData();
            if (pws.Count > 0)
            {
                if (config.AuthenticateOnStart && authenticationService.Identity == null)
                {
                    // InitializeCommands uses the AuthenticationService so initialize commands after the check
                    InitializeCommands();

                    // Authentication dialog at startup is configured
                    if (config.UseWindowsAuthentication)
                    {
                        // Authentication with windows login is configured
                        WindowsIdentity ident = WindowsIdentity.GetCurrent();
                        string userName = string.Empty;
                        // Looks for the application user whose stored SID equals the current
                        // Windows SID. That user is logged in with its own decrypted stored
                        // password, so CheckPassword passes as long as the entry is unchanged. On
                        // this branch the dialog is not opened, whether or not Authenticate
                        // succeeds.
                        if (ExistsUser(GetWindowsSid(ident), ref userName))
                        {
                            if (Authenticate(userName, Decrypt(pws[userName].Password)))
                            {
                                loginCommand.UserName = userName;
                            }
                        }
                        else
                        {
                            // Example: for "HOST\operator", LastIndexOf returns 4 and index
                            // becomes 5, so the name is "operator". With no backslash, index is 0;
                            // with a trailing backslash, index equals the length. Both cases skip
                            // the name.
                            int index = ident.Name.LastIndexOf("\\", StringComparison.Ordinal) + 1;
                            if (index != 0 && index != ident.Name.Length)
                            {
                                // separator found and not the last char
                                var plainUserName = ident.Name.Substring(index);
                                // The Windows account name only pre-fills the dialog, and only
                                // when such an application user exists. The dialog is still shown.
                                if (ExistsUser(plainUserName))
                                {
                                    loginCommand.UserName = plainUserName;
                                }
                            }
                            // Show authentication dialog, if auto login fails
                            loginCommand.QuitOnCancel = true;
                            loginCommand.Execute(null);
                            loginCommand.QuitOnCancel = false;
                        }
                    }
                    else
                    {
                        loginCommand.QuitOnCancel = true;
                        loginCommand.Execute(null);
                        loginCommand.QuitOnCancel = false;
                    }
                }
                else
                {
                    // authenticate the default user
                    string du = config.DefaultUser;
                    if (!String.IsNullOrEmpty(du))
                    {
                        IIdentity ident = GetIdentity(du);
                        authenticationService.Identity = ident;
                    }
                }

                this.currentUser = authenticationService.Identity;
            }
        }

        /// <summary>
        /// IAuthentication is mandatory and its absence throws. The other services are optional
        /// lookups. Commands created later use the services resolved here, so this must run before
        /// InitializeCommands.
        /// </summary>
        private void InitializeServices()
        {
            if (uiFramework == null)
            {
                uiFramework = (IUIFramework2)GetService(typeof(IUIFramework2));
            }
            if (uiFramework != null)
            {
                // Without an IUIFramework2 service this handler is never attached, and nothing in
                // this class starts the startup login.
                uiFramework.Loaded += MainForm_Load;
            }

            authenticationService = (IAuthentication)GetService(typeof(IAuthentication));
            if (authenticationService == null)
            {
                throw new ConfigurationErrorsException("IAuthentication service not implemented!");
            }
            // Every identity change, including those from the logout and lock commands, updates
            // currentUser, the status bar text and the command states.
            authenticationService.IdentityChanged += authenticationService_IdentityChanged;

            roleAccess = (IRoleAccess)GetService(typeof(IRoleAccess));
            authorizationService = (IAuthorizationService)GetService(typeof(IAuthorizationService));

            adminService = (IUserAdministration)GetService(typeof(IUserAdministration));
            if (adminService != null)
            {
                // Creating or removing a user elsewhere adds or drops the matching entry in pws
                // and writes it to the files.
                adminService.UserCreated += adminService_UserCreated;
                adminService.UserRemoved += adminService_UserRemoved;
            }
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
            PerformStartupAuthentication();
        }

        private void authenticationService_IdentityChanged(object sender, IdentityEventArgs e)
        {
            // currentUser must be set before UpdateCommands, because the command states are
            // computed from it.
            currentUser = authenticationService.Identity;
            if (null != statusBarPanel)
            {
                if (currentUser != null)
                {
                    statusBarPanel.Text = currentUser.Name;
                }
                else
                {
                    statusBarPanel.Text = Resource.MSG_NoUserLoggedIn;
                }
            }
            UpdateCommands();

            if (null == currentUser)
            {
                TracingActivities.Info("User logged out");
            }
            else
            {
                TracingActivities.Info("User logged in as '{0}'", currentUser.Name);
            }
        }

        /// <summary>
        /// Subscribed in Initialize. It does nothing and does not cancel termination.
        /// </summary>
        private void ComponentFramework_Terminating(object sender, CancelEventArgs e)
        {
        }

        #region Access to inner Structure

        /// <summary>
        /// Commands are created on first access, and a null cpCommand marks that none exist yet.
        /// InitializeCommands reads config, so this getter needs StartupCompleting to have run
        /// first.
        /// </summary>
        public override IEnumerable Commands
        {
            get
            {
                if (cpCommand == null)
                {
                    InitializeCommands();
                }

                return new Command[] { cpCommand, loginCommand, logoutCommand, lockCommand, paCommand };
            }
        }
        #endregion Access to inner Structure

        #region IUserLogin methods

        /// <summary>
        /// Authenticates the user with the specified user name and password.
        /// </summary>
        /// <param name="userName">Name of the user.</param>
        /// <param name="password">The password.</param>
        public bool Authenticate(string userName, string password)
        {
            // The password is compared first; only then is the identity set. An exception while
            // getting or setting the identity yields false instead of propagating.
            if (CheckPassword(userName, password))
            {
                try
                {
                    IIdentity ident = GetIdentity(userName);
                    authenticationService.Identity = ident;
                }
                catch
                {
                    return false;
                }
                return true;
            }

            return false;
        }

        /// <summary>
        /// Changes the user password of the user that logged in before.
        /// </summary>
        /// <param name="newPassword">The new password.</param>
        /// <param name="oldPassword">The old password.</param>
        public bool ChangeUserPassword(string newPassword, string oldPassword)
        {
            // A logged-in user is a precondition here, unlike CheckUserPassword, which returns
            // false without one.
            if (currentUser == null)
            {
                throw new SyritiaUserManagementException("Called ChangeUserPassword without current user!");
            }
            // The old password must match the stored one. StorePassword then encrypts the new
            // value and saves it. No quality check is made at this point.
            if (CheckPassword(currentUser.Name, oldPassword))
            {
                StorePassword(currentUser.Name, newPassword);
                TracingActivities.Info("User password change for '{0}'", currentUser.Name);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Checks the user password of the user that logged in before.
        /// </summary>
        /// <param name="password">The password.</param>
        public bool CheckUserPassword(string password)
        {
            if (currentUser == null)
            {
                return false;
            }
            return CheckPassword(currentUser.Name, password);
        }

        /// <summary>
        /// Needs an exact, case-sensitive match of a stored name. A null name throws instead of
        /// returning false.
        /// </summary>
        public bool ExistsUser(string userName)
        {
            if (userName == null)
            {
                throw new ArgumentNullException("userName");
            }
            if (pws == null)
            {
                WaitForAuthenticationData();
            }
            return pws.ContainsKey(userName);
        }

        /// <summary>
        /// Establishes a link between the specified user of this application with the current windows user.
        /// </summary>
        /// <param name="userName">The name of the user to link to this windows user.</param>
        /// <exception cref="ArgumentOutOfRangeException">The specified user is not known to this application. The method returns sliently.</exception>
        /// <exception cref="IOException">An IO exception occurs while storing the link info.</exception>
        /// <see cref="EstablishLinkFromUserToWindowsUser"/>
        public bool LinkUserToWindowsUser(string userName)
        {
            // Only the unknown-user case (ArgumentOutOfRangeException) becomes false; IO errors
            // propagate. When the runtime gives no Windows SID, nothing is stored and the result
            // is still true.
            try
            {
                EstablishLinkFromUserToWindowsUser(userName);
                return true;
            }
            catch (ArgumentOutOfRangeException)
            {
                return false;
            }
        }
        #endregion IUserLogin methods

        #region IWindowsUserLinkAdministration members

        /// <summary>
        /// Establishes a link between the specified user of this application with the current windows user.
        /// </summary>
        /// <param name="userName">The name of the user to link to this windows user.</param>
        /// <exception cref="ArgumentOutOfRangeException">The specified user is not known to this application.</exception>
        /// <exception cref="IOException">An IO exception occurs while storing the link info.</exception>
        public void EstablishLinkFromUserToWindowsUser(string userName)
        {
            // identify the windows user using windows internals
            WindowsIdentity winIdentity = WindowsIdentity.GetCurrent();

            // A null SID from GetWindowsSid means nothing is linked, and the method returns
            // without an error.
            string sid = GetWindowsSid(winIdentity);
            if (sid != null)
            {
                // Passing true clears this SID from every other user, so a Windows account stays
                // linked to at most one application user.
                StoreSID(userName, sid, true);
            }
        }

        /// <summary>
        /// Removes a link between the specified user and the current windows user that was established before calling <see cref="EstablishLinkFromUserToWindowsUser"/>.
        /// </summary>
        /// <param name="userName">The given user name.</param>
        public void RemoveLinkFromUserToWindowsUser(string userName)
        {
            // The empty string marks a user with no link. Other users are untouched. An unknown
            // name throws ArgumentOutOfRangeException from StoreSID.
            StoreSID(userName, string.Empty, false);
        }

        /// <summary>
        /// Returns true if the specified user is linked to the current windows user. This means that if the user was authenticated against the windows system, the user would be automatically authenticated within this application.
        /// </summary>
        /// <param name="userName">The given user name.</param>
        /// <exception cref="ArgumentNullException"><paramref name="userName"/> is null.</exception>
        public bool IsUserLinkedToWindowsUser(string userName)
        {
            if (userName == null)
            {
                throw new ArgumentNullException("userName");
            }
            if (pws == null)
            {
                WaitForAuthenticationData();
            }
            if (!pws.ContainsKey(userName))
            {
                return false;
            }

            PasswordSID psw;
            if (!pws.TryGetValue(userName, out psw))
            {
                return false;
            }

            // identify the windows user using windows internals
            WindowsIdentity winIdentity = WindowsIdentity.GetCurrent();

            // An unlinked user holds an empty SID, which never equals a real SID. When the runtime
            // gives no SID, Equals(null) is false, so the result is false.
            return psw.Sid.Equals(GetWindowsSid(winIdentity));
        }

        /// <summary>
        /// Gets the SID of the Windows user, or null where the runtime has none (Mono does not implement
        /// WindowsIdentity.User): then no user is linked and the login dialog is shown.
        /// </summary>
        private static string GetWindowsSid(WindowsIdentity winIdentity)
        {
            try
            {
                return winIdentity.User.Value;
            }
            catch (NotImplementedException)
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the first user whose SID matches, in the dictionary's enumeration order. name is
        /// written only on a match. A null sid matches no entry.
        /// </summary>
        private bool ExistsUser(string sid, ref string name)
        {
            // even an empty sid will work here
            bool exists = false;
            foreach (KeyValuePair<string, PasswordSID> kvp in pws)
            {
                if (kvp.Value.Sid.Equals(sid))
                {
                    exists = true;
                    name = kvp.Key;
                    break;
                }
            }
            return exists;
        }

        /// <summary>
        /// The named user's entry is saved only when its SID actually changes. Example: linking
        /// user A to SID S while user B holds S sets A to S and saves A, then the loop clears B and
        /// saves B. Each save merges one user into the network file and rewrites the whole local
        /// file.
        /// </summary>
        private void StoreSID(string userName, string sid, bool removeSidFromOtherUsers)
        {
            if (userName == null)
            {
                throw new ArgumentNullException("userName");
            }
            if (pws == null)
            {
                WaitForAuthenticationData();
            }
            if (!pws.ContainsKey(userName))
            {
                throw new ArgumentOutOfRangeException("userName");
            }
            if (!pws[userName].Sid.Equals(sid))
            {
                pws[userName].Sid = sid;
                SaveAuthenticationData(userName);
            }

            // empty windows user name of other users
            if (removeSidFromOtherUsers)
            {
                foreach (KeyValuePair<string, PasswordSID> kvp in pws)
                {
                    if (kvp.Value.Sid.Equals(sid) && !kvp.Key.Equals(userName))
                    {
                        // Only a property of the shared value object changes here, not the
                        // dictionary's structure, so the ongoing enumeration of pws stays valid.
                        pws[kvp.Key].Sid = string.Empty;
                        SaveAuthenticationData(kvp.Key);
                    }
                }
            }
        }
        #endregion IWindowsUserLinkAdministration members

        private IIdentity GetIdentity(string username)
        {
            IIdentity retVal;
            // A name seen for the first time gets a new Identity, which is cached and reused for
            // every later call.
            if (idents.ContainsKey(username))
            {
                retVal = idents[username];
            }
            else
            {
                retVal = new Identity(username);
                idents.Add(username, retVal);
            }
            return retVal;
        }

        #region Command Access

        /// <summary>
        /// Repeated calls do nothing once commands exist. The logout and lock commands receive
        /// authenticationService directly, so InitializeServices must have run first.
        /// </summary>
        protected virtual void InitializeCommands()
        {
            if (cpCommand != null)
            {
                return;
            }
            cpCommand = new ChangePasswordCommand(this, minQual, goodQual);
            loginCommand = new LoginCommand(this, this, Site);
            if (config.AuthenticateOnStart && config.UseWindowsAuthentication)
            {
                // The option to link to the Windows user is offered only when both
                // AuthenticateOnStart and UseWindowsAuthentication are set.
                loginCommand.LinkToWindowsUserPossible = true;
            }
            logoutCommand = new LogoutCommand(authenticationService);
            lockCommand = new LockUICommand(authenticationService, this);
            // The "as" cast passes null when the role access service is missing or does not
            // implement IFileBasedRoleAccess.
            paCommand = new PathAdministrationCommand(this, roleAccess as IFileBasedRoleAccess);

            UpdateCommands();
        }

        private void UpdateCommands()
        {
            // Before the commands exist there is nothing to update. InitializeCommands calls this
            // method again once they are created.
            if (cpCommand == null)
            {
                return;
            }
            cpCommand.Enabled = (currentUser != null);
            loginCommand.UserLoggedIn = (currentUser != null);
            logoutCommand.UserLoggedIn = (currentUser != null);
            // The right "Syritia.UserAdministration" is evaluated again on every identity change,
            // so path administration follows the current user's rights.
            paCommand.Enabled = authorizationService.HasRight("Syritia.UserAdministration");
        }
        #endregion Command Access

        #region Authentication Data Access

        /// <summary>
        /// A mutable pair: Password holds the encrypted password and Sid the linked Windows SID,
        /// empty when unlinked. During a network save the same instance is placed in the merged
        /// dictionary, so it is shared rather than copied.
        /// </summary>
        internal class PasswordSID
        {
            public PasswordSID(string password, string sid)
            {
                this.password = password;
                this.sid = sid;
            }
            private string password = string.Empty;
            /// <summary>
            /// Password is internal for the use in the administration dialog, not for other public usage!
            /// </summary>
            internal string Password
            {
                get { return password; }
                set { password = value; }
            }
            private string sid = string.Empty;
            /// <summary>
            /// Sid is internal for the use in the administration dialog, not for other public usage!
            /// </summary>
            internal string Sid
            {
                get { return sid; }
                set { sid = value; }
            }
        }

        private bool CheckPassword(string username, string pw)
        {
            if (pws == null)
            {
                WaitForAuthenticationData();
            }
            // The stored password is decrypted and compared with the plain input using ordinal
            // string equality. An unknown user fails. A newly created user holds an encrypted
            // empty string, so "" matches it.
            if (pws.ContainsKey(username) && Decrypt(pws[username].Password) == pw)
            {
                return true;
            }
            return false;
        }

        private void StorePassword(string userName, string pw)
        {
            // Both arguments are required, although the exception always names userName.
            if (userName == null || pw == null)
            {
                throw new ArgumentNullException("userName", "userame or password is null!");
            }
            if (pws == null)
            {
                WaitForAuthenticationData();
            }
            // For an unknown name no password is stored, but the save below still runs and writes
            // the unchanged data.
            if (pws.ContainsKey(userName))
            {
                pws[userName].Password = Encrypt(pw);
            }
            SaveAuthenticationData(userName);
        }

        /// <summary>
        /// Loads the authentication data.
        /// </summary>
        protected void LoadAuthenticationData()
        {
            // The data is read into a new dictionary and assigned only after the whole read
            // succeeds, so a failed read leaves pws unchanged. When no file has data, pws becomes
            // empty and the startup login does nothing.
            Dictionary<string, PasswordSID> dict = new Dictionary<string, PasswordSID>();
            if (FileHelper.IsDataAvailable(authenticationFile, localAuthenticationFile))
            {
                try
                {
                    Stream fs = FileHelper.GetStream(authenticationFile, localAuthenticationFile, false);
                    dict = ReadFromStream(fs);
                    fs.Close();
                }
                catch
                {
                    // The error is logged when a log exists and then rethrown, so the calling
                    // startup handler sees it.
                    if (null != messageLog)
                    {
                        messageLog.Message(Resource.ERR_ReadingAuthenticationDataGeneral);
                    }
                    throw;
                }
            }
            pws = dict;
        }

        /// <summary>
        /// Saves the authentication data.
        /// </summary>
        /// <param name="userName">Name of the user.</param>
        protected void SaveAuthenticationData(string userName)
        {
            try
            {
                // An empty main path falls back to the local path. The field keeps that value, so
                // PasswordFile returns the local path afterwards.
                if (authenticationFile == null || authenticationFile.Length == 0)
                {
                    authenticationFile = localAuthenticationFile;
                }
                
                // Save network file
                if (!FileHelper.IsLocalFile(authenticationFile))
                {
                    try
                    {
                        if (File.Exists(authenticationFile))
                        {
                            Stream fs = FileHelper.GetNetworkStream(authenticationFile, 5000);
                            Dictionary<string, PasswordSID> dict = ReadFromStream(fs);
                            // replace the file content for the user!
                            if (dict.ContainsKey(userName))
                            {
                                dict.Remove(userName);
                            }
                            if (pws.ContainsKey(userName))
                            {
                                dict.Add(userName, pws[userName]);
                            }
                            // The stream is rewound after reading so the merged content overwrites
                            // the file from the start. SaveToStream then cuts off any leftover
                            // tail.
                            fs.Position = 0;
                            SaveToStream(fs, dict);
                            fs.Close();
                        }
                    }
                    catch (TimeoutException)
                    {
                        // A timeout or any other failure of the network stage is only logged as a
                        // warning. The local save below still runs.
                        if (null != messageLog)
                        {
                            messageLog.Message(Resource.ERR_StoringAuthenticationDataTimeout, MessageSeverity.Warning);
                            logs.Show(messageTab);
                        }
                    }
                    catch (Exception ex)
                    {
                        if (null != messageLog)
                        {
                            messageLog.Message(Resource.ERR_StoringAuthenticationData + ex.Message, MessageSeverity.Warning);
                            logs.Show(messageTab);
                        }
                    }
                }

                // Save user-local file
                if (authenticationFile != localAuthenticationFile || FileHelper.IsLocalFile(authenticationFile))
                {
                    SaveToLocalFile();
                }
            }
            catch
            {
                if (null != messageLog)
                {
                    messageLog.Message(Resource.ERR_StoringAuthenticationDataGeneral);
                    logs.Show(messageTab);
                }
                throw;
            }
        }

        private void SaveToLocalFile()
        {
            // Missing directories for both configured paths are created before the stream is
            // opened for writing.
            if (!String.IsNullOrEmpty(authenticationFile) && !Directory.Exists(Path.GetDirectoryName(authenticationFile)))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(authenticationFile));
            }
            if (!String.IsNullOrEmpty(localAuthenticationFile) && !Directory.Exists(Path.GetDirectoryName(localAuthenticationFile)))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(localAuthenticationFile));
            }
            Stream fs = FileHelper.GetStream(authenticationFile, localAuthenticationFile, true);
            // The local file is always rewritten in full from pws, unlike the one-user merge done
            // for the network file.
            SaveToStream(fs, pws);
            fs.Flush();
            fs.Close();
        }

        private static void SaveToStream(Stream fs, Dictionary<string, PasswordSID> p)
        {
            StreamWriter sw = new StreamWriter(fs);
            foreach (KeyValuePair<string, PasswordSID> kvp in p)
            {
                // Each user becomes one line holding the encryption of "name|password|sid". The
                // stored password is decrypted first, so the whole line is encrypted once.
                string serialized = Encrypt(kvp.Key + "|" + Decrypt(kvp.Value.Password) + "|" + kvp.Value.Sid);
                sw.WriteLine(serialized);
            }
            // truncate file if it must become shorter!
            fs.SetLength(fs.Position);
            sw.Flush();
        }

        private static Dictionary<string, PasswordSID> ReadFromStream(Stream fs)
        {
            Dictionary<string, PasswordSID> dict = new Dictionary<string, PasswordSID>();
            StreamReader sr = new StreamReader(fs);
            string serialized;
            while ((serialized = sr.ReadLine()) != null)
            {
                // Each line is decrypted first. The user name is the text before the first '|' and
                // the SID the text after the last '|'. The password is everything in between, so a
                // password containing '|' survives. Example: "op|a|b|S" gives name "op", password
                // "a|b" and SID "S".
                serialized = Decrypt(serialized);
                string[] fields = serialized.Split('|');
                int first = serialized.IndexOf('|');
                int last = serialized.LastIndexOf('|');
                // The password is encrypted again for keeping in memory. A line with fewer than
                // two '|' makes Substring throw, and a name that appears twice makes
                // Dictionary.Add throw ArgumentException.
                dict.Add(fields[0], new PasswordSID(Encrypt(serialized.Substring(first + 1, last - first - 1)), fields[fields.Length - 1]));
            }
            return dict;
        }

        private void WaitForAuthenticationData()
        {
            // While pws is null, polls every 300 ms and throws TimeoutException after 100 polls,
            // about 30 seconds. A non-null pws returns at once.
            int dc = 0;
            while (pws == null)
            {
                // don't loop forever
                Thread.Sleep(300);
                dc++;
                if (dc == 100)
                {
                    throw new TimeoutException("Authentication data not available (waited 30sec!).");
                }
            }
        }

        private void adminService_UserCreated(object sender, IdentityEventArgs e)
        {
            if (pws == null)
            {
                WaitForAuthenticationData();
            }
            // A user created again under an existing name loses its old password and SID. A
            // warning is logged when a log exists.
            if (pws.ContainsKey(e.Identity.Name))
            {
                pws.Remove(e.Identity.Name);

                if (null != messageLog)
                {
                    messageLog.Message(string.Format(CultureInfo.InvariantCulture, Resource.WA_CreatingExistingUser, e.Identity.Name));
                }
            }

            // New users start with an encrypted empty password and no Windows link, and are saved
            // at once.
            pws.Add(e.Identity.Name, new PasswordSID(Encrypt(""), ""));
            SaveAuthenticationData(e.Identity.Name);
        }

        private void adminService_UserRemoved(object sender, IdentityEventArgs e)
        {
            if (pws == null)
            {
                WaitForAuthenticationData();
            }
            if (pws.ContainsKey(e.Identity.Name))
            {
                pws.Remove(e.Identity.Name);
                // Because pws no longer holds the name, the network merge drops that user's line
                // and the local rewrite omits it.
                SaveAuthenticationData(e.Identity.Name);
            }
        }
        #endregion Authentication Data Access

        #region Encrypt Decrypt

        /// <summary>
        /// All encryption of stored passwords and file lines goes through these two wrappers around
        /// Encryption.
        /// </summary>
        private static string Decrypt(string p)
        {
            return Encryption.Decrypt(p);
        }

        private static string Encrypt(string p)
        {
            return Encryption.Encrypt(p);
        }
        #endregion Encrypt Decrypt
        #region IServiceProvider Members

        /// <summary>
        /// Implemented explicitly, so the unqualified GetService calls in this class resolve to the
        /// inherited component method. This provider returns itself for IUserLogin and
        /// IWindowsUserLinkAdministration, and throws for any other type instead of returning null.
        /// </summary>
        object IServiceProvider.GetService(Type serviceType)
        {
            if (serviceType == null)
            {
                throw new ArgumentNullException("serviceType");
            }
            if (serviceType.Equals(typeof(IUserLogin)))
            {
                return this;
            }
            if (serviceType.Equals(typeof(IWindowsUserLinkAdministration)))
            {
                return this;
            }
            throw new ConfigurationErrorsException("Configured wrong service for Authentication component.");
        }
        #endregion IServiceProvider Members
        #region IFileBasedUserLogin Members

        /// <summary>
        /// Gets the password file.
        /// </summary>
        public string PasswordFile
        {
            get
            {
                return authenticationFile;
            }
            set
            {
                // The setter changes only the field. The users are not reloaded, and the path is
                // persisted only by SaveConfiguration.
                authenticationFile = value;
            }
        }

        public string LocalPasswordFile
        {
            get
            {
                return localAuthenticationFile;
            }
            set
            {
                localAuthenticationFile = value;
            }
        }

        /// <summary>
        /// Saves the configuration.
        /// </summary>
        public bool SaveConfiguration()
        {
            try
            {
                // The current paths are copied into config before writing. Any exception during
                // the copy or the write yields false.
                config.AuthenticationFile = authenticationFile;
                config.LocalAuthenticationFile = localAuthenticationFile;
                ConfigurationService.WriteConfiguration(CONFIG_SECTION, this.config);
            }
            catch
            {
                return false;
            }
            return true;
        }
        #endregion IFileBasedUserLogin Members
        #endregion Methods
    }

    #region UserLogin config classes

    /// <summary>
    /// Configuration information for the UserLogin component
    /// </summary>
    [XmlRootAttribute("UserLogin")]
    public class UserLoginConfiguration : SyritiaComponentConfiguration
    {
        #region Fields

        //user info file
        string authentFile = "users.bin";
        /// <summary>
        /// The local path is empty by default, so without configuration only AuthenticationFile is
        /// used.
        /// </summary>
        private string altAuthentFile = "";

        /// <summary>
        /// Startup login is on by default. When it is off, PerformStartupAuthentication installs
        /// DefaultUser instead.
        /// </summary>
        private bool authenticateStartup = true;
        private string defaultUser = "";
        /// <summary>
        /// Both quality defaults are 6. The setters keep each value within 0 to 20.
        /// </summary>
        private int pwQuality = 6;
        private int goodPwQuality = 6;
        private bool useWindowsAuthentication;
        private bool showUsernameInStatusBar;

        #endregion Fields

        #region Properties

        /// <summary>
        /// The default is relative. StartupCompleting turns it into a rooted path with
        /// FileHelper.GetRootedPath.
        /// </summary>
        [XmlAttribute("AuthenticationFile"), 
        DefaultValue("users.bin"), 
        Description("The (relative or absolute) path to a file with user information."), 
        Category("General")]
        public string AuthenticationFile
        {
            get
            {
                return authentFile;
            }
            set
            {
                authentFile = value;
            }
        }

        [XmlAttribute("LocalAuthenticationFile"), 
        DefaultValue(""), 
        Description("The (relative or absolute) path to a local file with user information, in case the AuthenticationFile-property is set to a network drive."), 
        Category("General")]
        public string LocalAuthenticationFile
        {
            get
            {
                return altAuthentFile;
            }
            set
            {
                altAuthentFile = value;
            }
        }

        [XmlAttribute("AuthenticateOnStart"), 
        DefaultValue(true), 
        Description("Flag, if a user must authenticate himself on application startup. If this flag is set to false, a defualt user must be set."), 
        Category("General")]
        public bool AuthenticateOnStart
        {
            get
            {
                return authenticateStartup;
            }
            set
            {
                authenticateStartup = value;
            }
        }

        [XmlAttribute("DefaultUser"), 
        DefaultValue(""), 
        Description("The name of the default user, if no authentication on startup is necessary."), 
        Category("General")]
        public string DefaultUser
        {
            get
            {
                return defaultUser;
            }
            set
            {
                defaultUser = value;
            }
        }

        [XmlAttribute("MinimumPasswordQuality"), 
        DefaultValue(6), 
        Description("A minimum quality value for a user password. No check is performed and displayed, if this value is set to 0. The value must be between 0 and 20."), 
        Category("General")]
        public int MinimumPasswordQuality
        {
            get
            {
                return pwQuality;
            }
            set
            {
                // Example: 20 and 0 are accepted, while 21 or -1 throws ArgumentException. Only
                // this range is enforced; GoodPasswordQuality is not compared with this value.
                if (value < 0 || value > 20)
                {
                    throw new ArgumentException("MinimumPasswordQuality must be between 0 and 20!");
                }
                pwQuality = value;
            }
        }

        [XmlAttribute("GoodPasswordQuality"), 
        DefaultValue(6), 
        Description("A quality value for a good user password. The value should be larger or equal than the MinimumPasswordQuality, a smaller value might result in obscure behavior."), 
        Category("General")]
        public int GoodPasswordQuality
        {
            get
            {
                return goodPwQuality;
            }
            set
            {
                // The same 0 to 20 range is enforced here, independently of
                // MinimumPasswordQuality.
                if (value < 0 || value > 20)
                {
                    throw new ArgumentException("GoodPasswordQuality must be between 0 and 20!");
                }
                goodPwQuality = value;
            }
        }

        [XmlAttribute("UseWindowsAuthentication"), 
        DefaultValue(false), 
        Description("Flag, that indicates if the Windows authentication (the Windwos user) is used on startup."), 
        Category("General")]
        public bool UseWindowsAuthentication
        {
            get
            {
                return useWindowsAuthentication;
            }
            set
            {
                useWindowsAuthentication = value;
            }
        }

        [XmlAttribute("ShowUsernameInStatusBar"),
        DefaultValue(false),
        Description("Flag, that indicates if the username shall be displayed within a status bar panel"),
        Category("General")]
        public bool ShowUsernameInStatusBar
        {
            get { return showUsernameInStatusBar; }
            set { showUsernameInStatusBar = value; }
        }

        #endregion Properties
    }

    /// <summary>
    /// A configuration list item that pairs a right's system name with a boolean role expression.
    /// Both default to empty strings.
    /// </summary>
    [XmlRootAttribute("AccessRight")]
    public class AccessRightConfiguration : SyritiaComponentConfigurationListItem
    {
        #region Fields

        private string systemName = "";
        private string expression = "";

        #endregion Fields

        #region Ctor

        public AccessRightConfiguration()
            : base()
        {
        }

        #endregion Ctor

        #region Properties

        [XmlAttribute("SystemName"), 
        DefaultValue(""), 
        Description("A unique system name for the right."), 
        Category("General")]
        public string SystemName
        {
            get
            {
                return systemName;
            }
            set
            {
                systemName = value;
            }
        }

        [XmlAttribute("Expression"), 
        DefaultValue(""), 
        Description("A boolean expression defining the roles needed to have this right."), 
        Category("General")]
        public string Expression
        {
            get
            {
                return expression;
            }
            set
            {
                expression = value;
            }
        }

        #endregion Properties
    }
    #endregion
}
