using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Principal;
using System.Windows.Forms;
using System.Threading;

using Syritia.Components;
using Syritia.Fdt.Mediator;
using Syritia.UIFramework;
using Syritia.UserManagement;
using ALROTRA.SensorStudio.Properties;

namespace ALROTRA.SensorStudio
{
    using SplashScreen = ALROTRA.SplashScreen.SplashScreen;

    /// <summary>
    /// Class containing the applications entry point.
    /// </summary>
    static internal class Startup
    {
        /// <summary>
        /// Class field containing true, if login was canceled by user, else false.
        /// </summary>
        static private bool m_loginCancel = false;

        /// <summary>
        /// Class field containing true, if DTM catalog update should take place , else false.
        /// </summary>
        static private bool m_dtmCatalogUpdate = false;

        /// <summary>
        /// Constant containing the device type of a TCI call for the RSL400.
        /// </summary>
        const string TCI_RSL400 = "Tci_Rsl400";

        /// <summary>
        /// Class field containing a reference to the application main SyritiaComponentFramework.
        /// </summary>
        static private SyritiaComponentFramework componentFramework;

        /// <summary>
        /// String containing the value of an optionally passed filename to a Sensor Studio
        /// project to be opened on program startup.
        /// </summary>
        static string startProject;

        /// <summary>
        /// Class field containing the device type of a TCI call.
        /// </summary>
        private static string m_tciDevice = string.Empty;

        /// <summary>
        /// Class field containing the filepath to a TPF-File.
        /// </summary>
        private static string m_tciTpfFile = string.Empty;

        /// <summary>
        /// Class attribute containing true if a user has changed in Login Dialog, else false.
        /// </summary>
        static private bool m_identityChanged = false;

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        /// <param name="args">Contains the command line arguments passed to the application.</param>
        [STAThread]
        static void Main(string[] args)
        {
            //Check if OS is XP or higher (with necessary framework extensions)
            OperatingSystem winOs = System.Environment.OSVersion;
            // Win32NT with major version 5 or higher corresponds to Windows 2000/XP and later; Unix
            // (Mono) runs too. Any other platform ends startup.
            if(winOs.Platform != PlatformID.Unix && (winOs.Platform != PlatformID.Win32NT || winOs.Version.Major < 5))
            {
                // The UI culture is set first so that the resource message appears in the
                // configured language.
                Utils.SetCultureUI();
                MessageBox.Show(Resources.MinimumOS, Resources.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            //Check if Framework Extension 3.5 SP1 ist installed
            if (winOs.Platform != PlatformID.Unix && !Utils.IsFramework35SP1Installed())
            {
                // Unlike the OS check, a missing 3.5 SP1 only produces a warning, and startup
                // continues.
                Utils.SetCultureUI();
                MessageBox.Show(Resources.DotNet35Required, Resources.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            
            System.Threading.Thread.CurrentThread.Name = "Main-Thread";
            // Handlers are installed before any framework or UI objects are created, so that early
            // failures are caught too.
            UnexpectedExceptionHandling exceptionHandling = new UnexpectedExceptionHandling();

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            Application.DoEvents();

            //Announce SyritiaComponentFramework.
            componentFramework = new
                 Syritia.Components.SyritiaComponentFramework();

            // Check DTM Catalog update command line arg
            if (args.FirstOrDefault(temp => string.Compare(temp, "/Setup", StringComparison.OrdinalIgnoreCase) == 0) != null)
            {
                // refresh component config files !!
                componentFramework.MergeConfigFiles();
                // With /Setup, the config files are merged and the application exits, unless
                // /DtmCatalogUpdate is also given.
                if (args.FirstOrDefault(temp => string.Compare(temp, "/DtmCatalogUpdate", StringComparison.OrdinalIgnoreCase) == 0) != null)
                {
                        m_dtmCatalogUpdate = true;
                }
                else
                {
                        return;
                }
            }
            else if (args.FirstOrDefault(temp => string.Compare(temp, "/DtmCatalogUpdate", StringComparison.OrdinalIgnoreCase) == 0) != null)
            {
                m_dtmCatalogUpdate = true;
            }
            

            //Detect command line arguments .
            //TCI Call
            if (args != null && args.Length >= 2)
            {
                // The TCI form requires the switch as the first argument and the TPF path as the
                // second. The device is set only when that file exists.
                if (string.Compare(args[0], "/" + TCI_RSL400, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    //TCI call for RSL400 with TPF-File.
                    //TPF File path passed with args[1].
                    m_tciTpfFile = args[1] ;
                    if (File.Exists(m_tciTpfFile))
                    {
                        m_tciDevice = TCI_RSL400;
                    }
                    else
                    {
                        MessageBox.Show("TCI TPF-File '" + m_tciTpfFile + "' from Engineering System does not exist !", Resources.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                }
            }

            //Projectfile call
            if (args != null && args.Length >= 1)
            {
                // A TCI call takes priority, so args[0] is treated as a project file only when no
                // TCI device was recognised.
                if (File.Exists(args[0]) && string.IsNullOrEmpty(m_tciDevice))
                {
                    startProject = args[0];
                }
            }

            // A catalog update runs without UI, so no splash screen is shown. Splash failures,
            // such as a missing bitmap, are ignored.
            if (!m_dtmCatalogUpdate)
            {
                #region Attempt to start Splash Screen.
                try
                {
                    FileInfo appAssemblyFileInfo = new FileInfo(Assembly.GetExecutingAssembly().Location);
                    Image background = new Bitmap(Path.Combine(appAssemblyFileInfo.DirectoryName, "ALROTRA.SplashScreen.bmp"));

                    SplashScreen.SetBackgroundImage(background);
                    SplashScreen.SetName(Resources.ApplicationName);
                    SplashScreen.SetShowInTaskbar(false);
                    SplashScreen.SetProgressEnable(4, 88, 333, Color.FromArgb(65, 75, 85));
                    SplashScreen.ShowSplashScreen();
                }
                catch (Exception) { }

                #endregion
            }

            // The main form is obtained through reflection from the named assembly. If the type or
            // method is not found, this throws.
            Type standardUIWindowClass = Type.GetType("Syritia.StandardUI.StandardUIFramework, Syritia.StandardUIImpl");
            MethodInfo getMainFormMethod = standardUIWindowClass.GetMethod("GetMainForm", BindingFlags.Public | BindingFlags.Static);

            Form mainForm = (Form)getMainFormMethod.Invoke(null, null);

            exceptionHandling.AnnounceComponentFramework(componentFramework);
            componentFramework.StartupCompleted += new EventHandler(componentFramework_StartupCompleted);
            componentFramework.Terminated += new EventHandler(componentFramework_Terminated);
            // Init raises StartupCompleted, which may set m_loginCancel, so the flag is checked
            // only after Init returns.
            componentFramework.Init();


            #region Exit if LoginCancel is true

            if (m_loginCancel)
            {
                componentFramework.Terminate();
                return;
            }
            #endregion

            if (m_dtmCatalogUpdate)
            {
                // Exceptions during the silent update are written to the console instead of
                // raising dialogs.
                UnexpectedExceptionHandling.WriteAllExceptionToConsole = true;
                IFdtMediator2 fdtMediator//Init service
                    = componentFramework.GetService(typeof(IFdtMediator2)) as IFdtMediator2;
                if(fdtMediator != null)
                {
                    // The catalog is rebuilt only when a new DTM was installed. In every case the
                    // framework is then terminated without running the UI.
                    if(fdtMediator.IsNewDTMInstalled())
                    {
                        fdtMediator.SilentUpdateCatalog(true);
                    }
                }
                componentFramework.Terminate();
                return;
            }

            //Main Application Loop.
            Application.Run(mainForm);
        }


        static void componentFramework_StartupCompleted(object sender, EventArgs e)
        {
            // In catalog-update mode there is no login, project handover or wizard.
            if (m_dtmCatalogUpdate)
            {
                return;
            }

            IWorkspaceManagement
                workspaces = componentFramework.GetService(typeof(IWorkspaceManagement)) as IWorkspaceManagement;

            foreach(IWorkspace workspace in workspaces.Workspaces)
            {
                // If no workspace is named "__Default__", the active workspace is left unchanged.
                if(workspace.SystemName == "__Default__")
                {
                    workspaces.ActiveWorkspace = workspace;
                    break;
                }
            }
            
            IFdtMediator2 fdtMediator//Init service
                    = componentFramework.GetService(typeof(IFdtMediator2)) as IFdtMediator2;
            if (fdtMediator == null)
            {
                throw new ServiceNotFoundException("IFdtMediator2");
            }


            //Handover of project, if necessary.
            if (!string.IsNullOrEmpty(startProject))
            {
                fdtMediator.CmdLineProject = startProject;
            }

            // close SplashScreen so that Login Dialog is visible !
            SplashScreen.CloseForm();

            ISyritiaCommandManager
             commandManager //Init service
                = componentFramework.GetService(typeof(ISyritiaCommandManager)) as ISyritiaCommandManager;


            #region SYRITIA User management

            bool loginDone = false;
            IUserAdministration uam
            = componentFramework.GetService(typeof(IUserAdministration)) as IUserAdministration;

            #region Create default "admin:" user if there is no identity.

            if(uam != null)
            {
                ICollection<IIdentity> identities = uam.Users;
                // On an empty user store, an "admin" user is created with only the administrator
                // and engineer roles that exist.
                if(identities.Count == 0)
                {
                    IIdentity newIdentity = uam.CreateUser("admin");
                    ICollection<IRole> roles = uam.Roles;
                    Collection<IRole> neededRoles = new Collection<IRole>();

                    foreach(IRole role in roles)
                    {
                        if(role.SystemName.Equals("Syritia.UserAdministrator") ||role.SystemName.Equals("FDT.Engineer") )
                        {
                            neededRoles.Add(role);
                        }
                    }
                    uam.SetUserRoles(newIdentity, neededRoles);
                }

                // Automatic login applies only when exactly one identity exists, and it uses an
                // empty password. The result decides whether the login dialog is shown.
                if(identities.Count == 1)
                {
                    foreach (IIdentity indent in identities)
                    {
                        IUserLogin auth = componentFramework.GetService(typeof(IUserLogin)) as IUserLogin;
                        loginDone = auth.Authenticate(indent.Name,"");
                    }
                }
            }
            #endregion

            #endregion

            string action = fdtMediator.ChoosedStartUpAction;
            // The wizard runs for the "StartupWizard" start action or for a TCI call, but never
            // when a project file was passed.
            if (action == "StartupWizard" || !string.IsNullOrEmpty(m_tciDevice))
            {
                if (string.IsNullOrEmpty(startProject))
                {
                    //If no automatic login took place, show login.
                    if(!loginDone)
                    {
                        IAuthentication auth = componentFramework.GetService(typeof(IAuthentication)) as IAuthentication;
                        auth.IdentityChanged += new EventHandler<IdentityEventArgs>(auth_IdentityChanged);
                        if (commandManager != null)
                        {
                            commandManager.Execute("Tools.Login", null, null, null);
                            // The login command is treated as cancelled unless it raised
                            // IdentityChanged. Main then terminates the framework after Init
                            // returns.
                            if (m_identityChanged == false)
                            {
                                m_loginCancel = true;
                                return;
                            }
                        }
                    }

                    //Start Wizard.
                    if (commandManager != null)
                    {
                        // A TCI call passes its device type to the wizard instead of the generic
                        // startup mode.
                        if (!string.IsNullOrEmpty(m_tciDevice))
                        {
                            commandManager.Execute("Wizard.Start", null, null, new string[]{m_tciDevice});
                        }
                        else
                        {
                            commandManager.Execute("Wizard.Start", null, null, new string[]{"StartupWithWizard"});
                        }
                    }
                }
            }
        }

        static void auth_IdentityChanged(object sender, IdentityEventArgs e)
        {
            m_identityChanged = true;
        }

        static void componentFramework_Terminated(object sender, EventArgs e)
        {
            // Terminating the framework also closes the Windows Forms message loop.
            Application.Exit();
        }
    }
}
