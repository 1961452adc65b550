/*
 * Keeps user names, their roles and the logged-in identity in memory, and saves the user-to-role
 * map to a primary and/or local file, one encrypted line per user. Role definitions are read from
 * configuration at StartupCompleting, before the file paths are resolved and the map is loaded.
 * StartupCompleted picks a message log and binds the other services, and the UI's Loaded event
 * creates a first admin user when none exists. This instance may or may not be the registered
 * provider of authentication, administration and role access. The Is* checks decide whether it
 * acts on changes itself or mirrors another provider's events. Identity and role changes raise
 * cancellable events before they take effect.
 */
#pragma warning disable 1591

using System;
using System.IO;
using System.Threading;
using System.Reflection;
using System.Text;
using System.Configuration;
using System.Runtime.Remoting;
using System.Collections;
using System.Collections.Generic;
using System.Security.Principal;
using System.Windows.Forms;
using System.ComponentModel;
using System.Globalization;
using System.Xml;
using System.Xml.Serialization;
using Syritia.UserManagementUI;
using Syritia.UserManagementUI.Commands;
using Syritia.Components;
using Syritia.Components.Design;
using Syritia.Internal.UserManagement;
using Syritia.UIFramework;

namespace Syritia.UserManagement
{
	[SyritiaComponentService(typeof(IAuthentication))]
	[SyritiaComponentService(typeof(IUserAdministration))]
	[SyritiaComponentService(typeof(IRoleAccess))]
	[SyritiaComponentConfiguration("Syritia.UserManagement.UserRoles", typeof(UserRoleConfiguration))]
	[SyritiaComponentConfiguration("Syritia.UserManagement.UserManagement", typeof(UserManagementConfiguration))]
	public class UserManager : SyritiaComponent, IAuthentication, IUserAdministration, IRoleAccess, IServiceProvider, IFileBasedRoleAccess
	{
		/// <summary>
		/// System name of the fallback role used while nobody is logged in; the noRole field is
		/// built with the same string.
		/// </summary>
		public const string NO_ROLE = "Syritia.NoRole";
		internal const string CONFIG_SECTION = "Syritia.UserManagement";

		/// <summary>
		/// Role assignments keyed by user name; LoadUserRoleData replaces the whole map, and this
		/// map is what gets written to the role files.
		/// </summary>
		IDictionary<string, ICollection<IRole>> userRoles = new Dictionary<string, ICollection<IRole>>();
		/// <summary>
		/// Known users keyed by name, filled by CreateUser and also as a side effect of
		/// ReadFromStream for every user line read.
		/// </summary>
		IDictionary<string, IIdentity> users = new Dictionary<string, IIdentity>();
		/// <summary>
		/// Configured roles keyed by SystemName, built by ReadRoleConfiguration and used to resolve
		/// role names read from file.
		/// </summary>
		IDictionary<string, IRole> allRoles = new Dictionary<string, IRole>();
		/// <summary>
		/// Roles of the logged-in user; points either at noRoles or directly at that user's list in
		/// userRoles.
		/// </summary>
		ICollection<IRole> currentRoles = new List<IRole>();
		IIdentity ident;
		IRole noRole = new Role("Syritia.NoRole", "No Users role", "Default role if no user is logged in.");
		/// <summary>
		/// One-element array holding noRole, returned for a null identity and used as currentRoles
		/// while nobody is logged in.
		/// </summary>
		IRole[] noRoles;
		UserManagementConfiguration config;

		/// <summary>
		/// Primary role file; when it is not local, saving merges only the changed user's entry
		/// into it.
		/// </summary>
		string userFile;
		/// <summary>
		/// Local role file, also used as the save target when userFile is empty.
		/// </summary>
		string localUserFile;
		/// <summary>
		/// Resolved in InitializeServices; comparing these with this (see the Is* properties) tells
		/// whether this instance is the active provider.
		/// </summary>
		IAuthentication authenticationService;
		IAuthorizationService authorizationService;
		IUserAdministration adminService;
		IRoleAccess roleAccess;
		IUserLogin userLogin;
		IWindowsUserLinkAdministration windowsUserLinkAdministration;
		IMessageLogs2 logs;
		IMessageLog2 messageLog;
		IUIFramework2 uiFramework;

		UserAdministrationCommand uaCommand;
		PathAdministrationCommand paCommand;
		/// <summary>
		/// Output tab shown after a message is logged; replaced by the first configured tab when no
		/// General tab exists.
		/// </summary>
		string messageTab = "General";


		public UserManager()
		{
			// Enabled before any file is read or written, since every stored line goes through
			// Encryption.
			Encryption.Enabled = true;
			noRoles = new IRole[] { noRole };
			// Starts with the no-user role so CurrentRoles is not empty before a login.
			currentRoles = noRoles;
		}

		public override IEnumerable Commands
		{
			get
			{
				// Only the active administration provider exposes commands; any other instance
				// returns an empty array.
				if (!IsUserAdmin)
					return new Command[0];
				// Commands are created lazily on first request, after the services have been
				// resolved.
				if (uaCommand == null)
					InitializeCommands();
				return new Command[] { uaCommand, paCommand };
			}
		}


		public override void Initialize()
		{
			// Work is deferred to the startup events, where configuration and other services are
			// used; Completing runs before Completed.
			this.ComponentFramework.StartupCompleting += new EventHandler(ComponentFramework_StartupCompleting);
			this.ComponentFramework.StartupCompleted += new EventHandler(ComponentFramework_StartupCompleted);
		}


		void ComponentFramework_StartupCompleting(object sender, EventArgs e)
		{
			// Roles must be known before LoadUserRoleData so that role names in the file can be
			// resolved.
			ReadRoleConfiguration();
            this.config = this.ConfigurationService.ReadConfiguration(CONFIG_SECTION) as UserManagementConfiguration;

            // convert relative rooted filepath in absolute one
            if (config.UserRolesFile != null && config.UserRolesFile.Length > 0)
                config.UserRolesFile = FileHelper.GetRootedPath(config.UserRolesFile);

            if (config.LocalUserRolesFile != null && config.LocalUserRolesFile.Length > 0)
                config.LocalUserRolesFile = FileHelper.GetRootedPath(config.LocalUserRolesFile);
            
            // The user section is reset and reread only when both files are configured and neither
            // exists; an empty path or one existing file keeps the current configuration.
            if (!string.IsNullOrEmpty(config.UserRolesFile) && !File.Exists(config.UserRolesFile) && !string.IsNullOrEmpty(config.LocalUserRolesFile) && !File.Exists(config.LocalUserRolesFile))
			{
				this.ConfigurationService.ResetUserSection(CONFIG_SECTION);
				this.config = this.ConfigurationService.ReadConfiguration(CONFIG_SECTION) as UserManagementConfiguration;
			}

			this.userFile = config.UserRolesFile;
			this.localUserFile = config.LocalUserRolesFile;

            // With no path configured at all, the role data defaults to roles.bin under the user's
            // application data folder.
            if (string.IsNullOrEmpty(this.userFile) && string.IsNullOrEmpty(this.localUserFile))
				this.userFile = Path.Combine(ApplicationPaths.UserAppDataPath, "roles.bin");

			LoadUserRoleData();
		}

		void ComponentFramework_StartupCompleted(object sender, EventArgs e)
		{
			if (logs == null)
			{
				logs = (IMessageLogs2)GetService(typeof(IMessageLogs2));
			}

			if (logs != null)
			{
				OutputWindowTabConfiguration[] tabs = ConfigurationService.ReadConfiguration("Syritia.OutputWindow.Tabs") as OutputWindowTabConfiguration[];
				// Any tab named General is used; otherwise the first tab becomes the target, and
				// with no tabs messageLog stays null so WriteToMessageLog does nothing.
				foreach (OutputWindowTabConfiguration cfg in tabs)
				{
					if (cfg.SystemName == "General")
					{
						messageLog = logs.GetMessageLog("General");
					}
				}

				if (messageLog == null && tabs.Length > 0)
				{
					messageLog = logs.GetMessageLog(tabs[0].SystemName);
					messageTab = tabs[0].SystemName;
				}
			}

			// Services are resolved only after startup has completed.
			InitializeServices();
		}


		void MainForm_Shown(object sender, EventArgs e)
		{
			// Runs once the UI has loaded: with no known users, a first user must be created
			// before anything else.
			WaitForUserRoleData();
			if (users.Count == 0)
				CreateTempAdminUser();
		}

		void InitializeServices()
		{
			uiFramework = GetService(typeof(IUIFramework2)) as IUIFramework2;

			if (uiFramework != null)
			{
				uiFramework.Loaded += MainForm_Shown;
			}

			// Required services throw ServiceNotFoundException when missing, while roleAccess and
			// adminService may stay null.
			this.authenticationService = GetServiceThrowIfNotFound<IAuthentication>();
			this.roleAccess = (IRoleAccess)GetService(typeof(IRoleAccess));
			this.userLogin = GetServiceThrowIfNotFound<IUserLogin>();
			this.authorizationService = GetServiceThrowIfNotFound<IAuthorizationService>();
			// Command enablement follows every rights change.
			this.authorizationService.RightsChanged += new EventHandler<EventArgs>(authorizationService_RightsChanged);
			adminService = (IUserAdministration)GetService(typeof(IUserAdministration));
			// These subscriptions may point at this instance itself; the handlers return early
			// when IsUserAdmin, so its own events are not applied twice.
			if (adminService != null)
			{
				adminService.UserCreated += new EventHandler<IdentityEventArgs>(adminService_UserCreated);
				adminService.UserRemoved += new EventHandler<IdentityEventArgs>(adminService_UserRemoved);
			}

			windowsUserLinkAdministration = GetServiceThrowIfNotFound<IWindowsUserLinkAdministration>();
		}

		/// <summary>
		/// Resolves T from the container and throws ServiceNotFoundException with the type's full
		/// name instead of returning null.
		/// </summary>
		T GetServiceThrowIfNotFound<T>() where T : class
		{
			T service = GetService(typeof(T)) as T;
			if (service == null)
				throw new ServiceNotFoundException(typeof(T).FullName);
			return service;
		}

		protected virtual void InitializeCommands()
		{
			// Repeats the checks made in Commands so direct calls and overrides stay guarded.
			if (!IsUserAdmin || uaCommand != null)
				return;

			this.uaCommand = new UserAdministrationCommand(this);
			if (this.authenticationService != null)
				this.uaCommand.CurrentUser = this.authenticationService.Identity;

			// The as-cast hands the command null when the login service is not file based.
			this.paCommand = new PathAdministrationCommand(this.userLogin as IFileBasedUserLogin, this);
			// Applies the current right at once so the new commands start with the correct enabled
			// state.
			UpdateCommands();
		}

		void ReadRoleConfiguration()
		{
            // A missing role configuration aborts startup with ConfigurationErrorsException.
            UserRoleConfiguration[] syritiaUserRoles = this.ConfigurationService.ReadConfiguration("Syritia.UserManagement.UserRoles") as UserRoleConfiguration[];
            if (syritiaUserRoles == null)
            {
                throw new ConfigurationErrorsException("Missing role configuration!");
            }
			for (int i = 0; i < syritiaUserRoles.Length; i++)
			{
				UserRoleConfiguration syritiaUserRole = syritiaUserRoles[i];
				// DisplayName and Description are looked up as resource keys for the current UI
				// culture, with the raw text as fallback.
				string displayName = this.CommonResourceService.GetString(syritiaUserRole.DisplayName, syritiaUserRole.DisplayName, CultureInfo.CurrentUICulture);
				string description = this.CommonResourceService.GetString(syritiaUserRole.Description, syritiaUserRole.Description, CultureInfo.CurrentUICulture);
				// A duplicate SystemName makes Dictionary.Add throw, so role system names must be
				// unique.
				this.allRoles.Add(syritiaUserRole.SystemName, new Role(syritiaUserRole.SystemName, displayName, description));
			}
		}


		#region Authentication

		public IIdentity Identity
		{
			get	{ return ident; }
			set
			{
				// Assigning the same reference is ignored and raises no events.
				if (ident != value)
				{
					CancelIdentityEventArgs c = new CancelIdentityEventArgs(value);
					OnCancelIdentityChanged(c);
					// Any IdentityChanging handler can veto the change, and ident then keeps its
					// old value.
					if (c.Cancel)
						return;

					ident = value;
					try
					{
						// Failures while updating roles and commands are logged, not thrown, so
						// IdentityChanged is still raised with the new identity.
						InternalIdentityChanged(ident);
					}
					catch (Exception ex)
					{
						WriteToMessageLog(Resource.ERR_ExceptionDuringNewUserNotification+" - "+ex.Message, MessageSeverity.Error);
					}
					OnIdentityChanged(new IdentityEventArgs(ident));
				}
			}
		}

		public event EventHandler<CancelIdentityEventArgs> IdentityChanging;
		public event EventHandler<IdentityEventArgs> IdentityChanged;

		#endregion

		#region Administration

		public ICollection<IIdentity> Users
		{
			// Live view of the dictionary values, not a copy.
			get { return this.users.Values; }
		}

		public IIdentity CreateUser(string name)
		{
			if (name == null)
				throw new ArgumentNullException("name");

			WaitForUserRoleData();
			// The dictionary uses the default ordinal comparer, so names differing only in case
			// count as different users.
			if (this.users.ContainsKey(name))
				throw new ArgumentException("User with name "+name+" already exists!");

			Identity ident = new Identity(name);
			this.users.Add(name, ident);
			// Each new user starts with an empty role list, so GetUserRoles does not fail for it.
			this.userRoles.Add(name, new List<IRole>());

			OnUserCreated(new IdentityEventArgs(ident));
			// Saves only this user's entry into a non-local primary file; the local file is
			// rewritten in full.
			SaveUserRoleData(name);

			return ident;
		}

		public void RemoveUser(IIdentity user)
		{
			if (user == null)
				throw new ArgumentNullException("user");
			if (!this.users.ContainsKey(user.Name))
				throw new ArgumentException("User with name "+user.Name+" does not exist!");

			WaitForUserRoleData();
			this.users.Remove(user.Name);
			this.userRoles.Remove(user.Name);
			
			// The file is saved before UserRemoved is raised; with the user gone from userRoles,
			// its entry is dropped from a merged primary file.
			SaveUserRoleData(user.Name);
			OnUserRemoved(new IdentityEventArgs(user));
		}

		public IIdentity GetUser(string name)
		{
			if (name == null)
				throw new ArgumentNullException("name");
			// Unknown names return null rather than throwing.
			if (!this.users.ContainsKey(name))
				return null;
			return this.users[name];
		}

		public ICollection<IRole> GetUserRoles(IIdentity identity)
		{
			// A null identity means nobody is logged in and yields the no-user role array.
			if (identity == null)
				return this.noRoles;
			WaitForUserRoleData();
			if (!this.users.ContainsKey(identity.Name))
				throw new ArgumentException("User with name "+identity.Name+" does not exist!");
			// Returns the stored list itself, not a copy.
			return this.userRoles[identity.Name];
		}

		public void SetUserRoles(IIdentity identity, ICollection<IRole> roles)
		{
			if (identity == null)
				throw new ArgumentNullException("identity");
			if (roles == null)
				throw new ArgumentNullException("roles");

			WaitForUserRoleData();
			if (!this.users.ContainsKey(identity.Name))
				throw new ArgumentException("User with name "+identity.Name+" does not exist!");

			// The cancellable event is raised only when the logged-in user's roles change and this
			// instance provides role access.
			if (identity.Equals(this.ident) && IsRoleAccess)
			{
				CancelRoleChangeEventArgs c = new CancelRoleChangeEventArgs(roles);
				OnCancelCurrentRolesChanged(c);
				if (c.Cancel)
					return;
			}
			
			// Remove then Add replaces the entry, and the caller's collection is stored as given.
			this.userRoles.Remove(identity.Name);
			this.userRoles.Add(identity.Name, roles);

			if (identity.Equals(this.ident) && IsRoleAccess)
			{
				// currentRoles now references the same stored collection as userRoles.
				currentRoles = this.userRoles[identity.Name];
				OnCurrentRolesChanged(new RoleChangeEventArgs(this.userRoles[identity.Name]));
			}

			SaveUserRoleData(identity.Name);

            StringBuilder roleString = new StringBuilder("");
            // Builds a comma-separated list of display names for tracing, casting each element to
            // Role.
            foreach (Role r in roles)
                roleString.Append(r.DisplayName + ", ");
            TracingActivities.Info("User roles changed for '{0}': {1}", identity.Name, roleString); 
		}

		#endregion

		#region RoleAccess

		public ICollection<IRole> Roles
		{
			get { return this.allRoles.Values; }
		}

		public event EventHandler<IdentityEventArgs> UserCreated;
		public event EventHandler<IdentityEventArgs> UserRemoved;
		public event EventHandler<CancelRoleChangeEventArgs> CurrentRolesChanging;
		public event EventHandler<RoleChangeEventArgs> CurrentRolesChanged;

		public ICollection<IRole> CurrentRoles
		{
			// Returns a copy so callers cannot alter the current role list.
			get { return new List<IRole>(this.currentRoles); }
		}

		public ICollection<IRole> AllRoles
		{
			get { return this.allRoles.Values; }
		}

		#endregion

		#region Roles

		protected void	LoadUserRoleData()
		{
			Dictionary<string, ICollection<IRole>> newUserRoles = new Dictionary<string,ICollection<IRole>>() ;
			// Without available data the map becomes empty rather than keeping the previous
			// entries.
			if (FileHelper.IsDataAvailable(userFile, localUserFile))
			{
				try
				{
					Stream fs	= FileHelper.GetStream(userFile, localUserFile, false);
					newUserRoles	= ReadFromStream(fs);
				}
				catch (Exception ex)
				{    
					this.WriteToMessageLog (Resource.ERR_ReadingUserRoleData + " - " + ex.Message, MessageSeverity.Error) ;
					// Read errors are logged and rethrown, so userRoles keeps its previous value.
					throw;
				}
			}
			// The map is swapped in only after a complete read.
			userRoles = newUserRoles;
		}


		protected void	SaveUserRoleData(string userName)
		{
			try
			{
                // An empty userFile falls back to localUserFile, and that value is kept for later
                // saves.
                if (string.IsNullOrEmpty(userFile))
					userFile = localUserFile;

				// For a path FileHelper.IsLocalFile reports as not local, the file is read, only
				// userName's entry is replaced or removed, and the map written back, keeping
				// entries that exist only in that file.
				if (!FileHelper.IsLocalFile(userFile))
				{
					try
					{
						if (File.Exists(userFile))
						{
							Stream fs = FileHelper.GetNetworkStream(userFile, 5000);
							Dictionary<string, ICollection<IRole>> map = ReadFromStream(fs);
							if (map.ContainsKey(userName))
								map.Remove(userName);
							if (userRoles.ContainsKey(userName))
								map.Add(userName, userRoles[userName]);
							// Rewinds so the merged map is written from the start of the file, and
							// SaveToStream cuts off what remains.
							fs.Position = 0;
							SaveToStream(fs, map);
							fs.Close();
						}
					}
					catch (TimeoutException)
					{
						WriteToMessageLog(Resource.ERR_StoringAuthenticationDataTimeout, MessageSeverity.Error);
					}
					catch (Exception ex)
					{
						WriteToMessageLog(Resource.ERR_StoringAuthenticationData+ex.Message, MessageSeverity.Error);
					}
				}

				// The full local write runs when the two paths differ or the chosen path is local;
				// a non-local path equal to localUserFile is only merged.
				if (userFile != localUserFile || FileHelper.IsLocalFile(userFile))
					SaveToLocalFile();
			}
			catch (Exception ex)
			{
				this.WriteToMessageLog (Resource.ERR_StoringUserRoleData + " - " + ex.Message, MessageSeverity.Error) ;
				// Errors from the local save are logged and then rethrown to the caller.
				throw;
			}
		}


		void SaveToLocalFile()
		{
			// Creates missing directories for either path before the stream is opened.
			if (!string.IsNullOrEmpty(userFile) && !Directory.Exists(Path.GetDirectoryName(userFile)))
				Directory.CreateDirectory(Path.GetDirectoryName(userFile));

			if (!string.IsNullOrEmpty(localUserFile) && !Directory.Exists(Path.GetDirectoryName(localUserFile)))
				Directory.CreateDirectory(Path.GetDirectoryName(localUserFile));

			Stream fs = FileHelper.GetStream(userFile, localUserFile, true);
			SaveToStream(fs, userRoles);
			fs.Flush();			
			fs.Close();
		}


		/// <summary>
		/// Writes one line per user as name|role1#role2 using system names, each line passed
		/// through Encryption.Encrypt; user op1 with roles R1 and R2 gives op1|R1#R2 before
		/// encryption, and a user without roles gives op1|.
		/// </summary>
		static void SaveToStream(Stream fs, IDictionary<string, ICollection<IRole>> rs)
		{
			StreamWriter w = new StreamWriter(fs);

			foreach (var item in rs)
			{
				string temp_str = "";
				foreach (IRole role in item.Value)
				{
					// The # separator goes before every role except the first.
					temp_str = temp_str + (string.IsNullOrEmpty(temp_str) ? "" : "#") + role.SystemName;
				}
				string line = Encryption.Encrypt(item.Key + "|" + temp_str);
				w.WriteLine(line);
			}

			// shorten stream to avoid rest of old file content
			fs.SetLength(fs.Position);
			w.Flush();
		}

		/// <summary>
		/// Decrypts each line, splits it at | into name and role list, and splits the roles at #;
		/// every line must contain a | for split[1] to exist.
		/// </summary>
		Dictionary<string, ICollection<IRole>> ReadFromStream(Stream fs)
		{
			Dictionary<string, ICollection<IRole>> rs = new Dictionary<string,ICollection<IRole>>();
			StreamReader r = new StreamReader(fs);
			string line;

			while ((line = r.ReadLine()) != null)
			{
				line = Encryption.Decrypt(line);
				string[] split = line.Split(new char[]{ '|' });
				string[] roles = split[1].Split(new char[]{ '#' });
				CreateRoleMapping(split[0], roles, rs);
				// Loading a file therefore also fills the users dictionary.
				if (!users.ContainsKey(split[0]))
					users.Add(split[0], new Identity(split[0]));
			}
			return rs;
		}

		/// <summary>
		/// Duplicate user lines throw ArgumentException; empty names are skipped and unknown role
		/// names traced and dropped, so op1| yields an empty list.
		/// </summary>
		void CreateRoleMapping(string user, string[] roles, Dictionary<string, ICollection<IRole>> map)
		{
			if (user == null)
				throw new ArgumentNullException("user");
			if (roles == null)
				throw new ArgumentNullException("roles");

			if (map.ContainsKey(user))
				throw new ArgumentException("Duplicate role definition for user "+user);

			ICollection<IRole> known = new List<IRole>();
			for (int i=0; i<roles.Length; i++)
			{
				if (string.IsNullOrEmpty(roles[i]))
				{
					// workaround after encrypion/decryption
					// could happen to have user without any role
					// but this isn't signal for missing role in configuration
					continue;
				}

				if (!this.allRoles.ContainsKey(roles[i]))
				{
					// don't give up, trace and check the others
					Tracing.SyritiaUserManagement.TraceInformation("Missing role "+roles[i]+" in configuration; role was deleted at user!");
					continue;
				}

				IRole r = this.allRoles[roles[i]];
				known.Add(r);
			}
			map.Add(user, known);
		}

		void WaitForUserRoleData()
		{
			int retries = 0;
			// Polls every 300 ms and gives up after 100 attempts, about 30 seconds, with
			// TimeoutException.
			while (userRoles == null)
			{
				Thread.Sleep(300);
				retries += 1;
				if (retries == 100)
				{
					throw new TimeoutException("User role data not available (waited 30sec!).");
				}
			}
		}

		void adminService_UserRemoved(object sender, IdentityEventArgs e)
		{
            TracingActivities.Info("User removed: '{0}'", e.Identity.Name); 
			// Only mirrors another administration provider; when this instance is the provider,
			// RemoveUser has already saved.
			if (IsUserAdmin)
				return;

			if (this.userRoles == null)
				WaitForUserRoleData();

			if (this.userRoles.ContainsKey(e.Identity.Name))
			{
				this.userRoles.Remove(e.Identity.Name);
				SaveUserRoleData(e.Identity.Name);
			}
		}

		void adminService_UserCreated(object sender, IdentityEventArgs e)
		{
            TracingActivities.Info("User created: '{0}'", e.Identity.Name); 
			// Only mirrors another provider; when this instance is the provider, CreateUser has
			// already added and saved the entry.
			if (IsUserAdmin)
				return;

            if (this.userRoles == null)
                WaitForUserRoleData();

            // Add throws if the name already has an entry.
            this.userRoles.Add(e.Identity.Name, new List<IRole>());
			SaveUserRoleData(e.Identity.Name);
		}


		void InternalIdentityChanged(IIdentity identity)
		{
			// When another service provides authentication, ident is taken from that service
			// rather than from the assigned value.
			if (!IsAuthentication)
			{
				ident = authenticationService.Identity;
			}

			if (uaCommand != null)
			{
				uaCommand.CurrentUser = authenticationService.Identity;
			}
                
			// Roles follow the identity only when this instance provides role access, and an
			// identity without a userRoles entry throws, which the Identity setter logs.
			if (IsRoleAccess)
			{
				if (identity != null)
				{
					WaitForUserRoleData();
					if (!userRoles.ContainsKey(identity.Name))
						throw new SyritiaUserManagementException("Identity unknown to the IRoleAccess service!");
					currentRoles = userRoles[identity.Name];
				}
				else
				{
					currentRoles = noRoles;
				}
				// CurrentRolesChanged is raised here without the cancellable CurrentRolesChanging
				// event.
				OnCurrentRolesChanged(new RoleChangeEventArgs(currentRoles));
			}
		}

		void authorizationService_RightsChanged(object sender, EventArgs e)
		{
			UpdateCommands();
		}

		void UpdateCommands()
		{
			if (uaCommand == null || authorizationService == null)
				return;

			// Both commands depend on the single Syritia.UserAdministration right, checked with a
			// null context.
			bool enabled = authorizationService.HasRight("Syritia.UserAdministration", null) ;
			uaCommand.Enabled = enabled;
			if (paCommand != null)
				paCommand.Enabled = enabled;
		}

		internal void CreateTempAdminUser()
		{
			MessageBox.Show(Resource.WA_NoUser, Resource.MSG_Title, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			using (UserPropertiesForm l = new UserPropertiesForm())
			{
				l.AllRoles = this.Roles;
				l.ForceAdmin = true;
				l.SetInitialRoles(this.config.InitialRoles);
				UserLoginConfiguration ulcfg = this.ConfigurationService.ReadConfiguration("Syritia.UserLogin") as UserLoginConfiguration;
				if (ulcfg.AuthenticateOnStart && ulcfg.UseWindowsAuthentication)
					l.WindowsLoginVisible = true;

				// Cancelling ends the application, through the UI framework if present and
				// otherwise with Application.Exit.
				if (l.ShowDialog() == DialogResult.Cancel)
				{
					IUIFramework2 uif = (IUIFramework2)GetService(typeof(IUIFramework2));
					if (uif != null)
					{
						uif.Close();
						return;
					}

					Application.Exit();
					return;
				}
				else
				{
					// CreateUser throws ArgumentException if the entered name already exists.
					IIdentity ident = CreateUser(l.UserName);
					// Roles are stored before the login below so they take effect when the
					// identity changes.
					this.SetUserRoles(ident, l.UserRoles);
					// The Windows link is set or removed explicitly to match the checkbox.
					if (l.LinkToWindowsUserChecked)
					{
						windowsUserLinkAdministration.EstablishLinkFromUserToWindowsUser(l.UserName);
					}
					else
					{
						windowsUserLinkAdministration.RemoveLinkFromUserToWindowsUser(l.UserName);
					}
					MessageBox.Show(string.Format(CultureInfo.InvariantCulture, Resource.MSG_FirstUser, ident.Name), Resource.MSG_Title, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

					// Logs the new user in through the authentication service, which may be this
					// instance.
					authenticationService.Identity = ident;
				}
			}

		}

		#endregion

		#region Messages

		void WriteToMessageLog (string message, MessageSeverity severity)
		{
			// Messages are dropped when no log was found at startup; otherwise the tab is brought
			// to the front.
			if (messageLog != null)
			{
				messageLog.Message(message, severity);
				logs.Show(this.messageTab);
			}
		}

		#endregion

		#region Events

		protected virtual void OnCancelIdentityChanged(CancelIdentityEventArgs e)
		{
			try
			{
				// Handler exceptions are logged so that a failing subscriber cannot abort the
				// identity change.
				if (IdentityChanging != null)
					IdentityChanging(this, e);
			}
			catch (Exception ex)
			{
				WriteToMessageLog(Resource.ERR_ExceptionDuringNewUserNotification+" - "+ex.Message, MessageSeverity.Error);
			}
		}

		protected virtual void OnIdentityChanged(IdentityEventArgs e)
		{
			try
			{
				if (IdentityChanged != null)
					IdentityChanged(this, e);
			}
			catch (Exception ex)
			{
				WriteToMessageLog(Resource.ERR_ExceptionDuringNewUserNotification+" - "+ex.Message, MessageSeverity.Error);
			}
		}

		/// <summary>
		/// Unlike the identity events, handler exceptions here reach the caller.
		/// </summary>
		protected virtual void OnUserCreated(IdentityEventArgs e)
		{
			if (UserCreated != null)
				UserCreated(this, e);
		}

		protected virtual void OnUserRemoved(IdentityEventArgs e)
		{
			if (UserRemoved != null)
				UserRemoved(this, e);
		}

		protected virtual void OnCancelCurrentRolesChanged(CancelRoleChangeEventArgs e)
		{
			if (CurrentRolesChanging != null)
				CurrentRolesChanging(this, e);
		}

		protected virtual void OnCurrentRolesChanged(RoleChangeEventArgs e)
		{
			if (CurrentRolesChanged != null)
				CurrentRolesChanged(this, e);
		}

		#endregion


		#region IServiceProvider Members

		/// <summary>
		/// Serves only the three service interfaces; any other type is treated as a configuration
		/// error.
		/// </summary>
		object IServiceProvider.GetService(Type serviceType)
		{
			if (serviceType == null)
				throw new ArgumentNullException("serviceType");
			if (serviceType.Equals(typeof(IAuthentication)))
				return this;
			if (serviceType.Equals(typeof(IUserAdministration)))
				return this;
			if (serviceType.Equals(typeof(IRoleAccess)))
				return this;			
			throw new ConfigurationErrorsException("Configured wrong service for UserManagement component.");
		}

		#endregion

		#region IFileBasedRoleAccess Members

		/// <summary>
		/// Setting a path does not reload data; SaveConfiguration persists the paths.
		/// </summary>
		public string UserFile
		{
			get { return this.userFile; }
			set { this.userFile = value; }
		}

		public string LocalUserFile
		{
			get { return this.localUserFile; }
			set { this.localUserFile = value; }
		}

		#endregion

		/// <summary>
		/// Copies the current paths into config and writes the section; any exception yields false.
		/// </summary>
		public bool SaveConfiguration()
		{
			try
			{
				config.UserRolesFile = this.userFile;
				config.LocalUserRolesFile = this.localUserFile;
				this.ConfigurationService.WriteConfiguration(CONFIG_SECTION, this.config);
			}
			catch
			{
				return false;
			}
			return true;
		}

		
		/// <summary>
		/// True only when the service resolved for this interface is this instance.
		/// </summary>
		bool IsAuthentication
		{
			get {	return this.authenticationService == this;	}
		}

		bool IsRoleAccess
		{
			get	{	return this.roleAccess == this;	}
		}

		bool IsUserAdmin
		{
			get { return this.adminService == this; }
		}
	}

	#region UserRoleConfiguration

	/// <summary>
	/// One configured role read from XML attributes; DisplayName and Description may be resource
	/// keys resolved in ReadRoleConfiguration.
	/// </summary>
	[XmlRoot("UserRole")]
	public class UserRoleConfiguration : SyritiaComponentConfigurationListItem
	{
		string systemName = "";
		string description = "";
		string displayName = "";


		[XmlAttribute("SystemName")]
		[DefaultValue("")]
		[Description("A unique system name for the user role.")]
		[Category("General")]
		public string SystemName
		{
			get { return this.systemName; }
			set { this.systemName = value; }
		}

		[XmlAttribute("Description")]
		[DefaultValue("")]
		[Description("A description for this role. This can optionally be a key for a resource table.")]
		[Category("General")]
		public string Description
		{
			get { return this.description; }
			set { this.description = value; }
		}

		[XmlAttribute("DisplayName")]
		[DefaultValue("")]
		[Description("A display name for this role. This can optionally be a key for a resource table.")]
		[Category("General")]
		public string DisplayName
		{
			get { return this.displayName; }
			set { this.displayName = value; }
		}

	}
	#endregion
}
