namespace Syritia.Application
{
    using System;
    using System.ComponentModel;
    using System.ComponentModel.Composition.Hosting;
    using System.ComponentModel.Composition.Primitives;
    using System.ComponentModel.Design;
    using System.Configuration;
    using System.Globalization;
    using System.Linq;
    using System.Reflection;
    using System.Threading;
    using System.Windows;
    using System.Windows.Threading;
    using Microsoft.Win32;
    using Syritia.Components;
    using Syritia.Internal;
    using Syritia.Shell;
    using Syritia.Shell.Properties;
    using Syritia.UIFramework;

    /// <summary>
    /// Starts a WPF program on the component framework. <see cref="Init"/> checks that Windows and the
    /// .NET Framework are new enough and that no other instance runs, and shows the splash screen;
    /// <see cref="Run"/> creates the WPF application, composes the parts that MEF finds in the program and
    /// in the UI framework, starts the components that the program's configuration lists and shows the
    /// UI framework's main window until it is closed. A failed check ends the start with a
    /// <see cref="StartupException"/>.
    /// </summary>
    public abstract class ApplicationStarter : IDisposable
    {
        private const string NetFrameworkSetupKey = @"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full";

        private readonly string[] args;
        private readonly Assembly assembly;
        private readonly DotNetVersion requiredDotNetVersion;
        private readonly OSVersion requiredOSVersion;
        private SyritiaComponentFramework componentFramework;
        private CompositionContainer container;
        private Mutex instanceMutex;

        protected ApplicationStarter(string[] args, Assembly assembly, DotNetVersion dotNetVersion, OSVersion osVersion)
        {
            if (assembly == null)
            {
                throw new ArgumentNullException("assembly");
            }
            this.args = args ?? new string[0];
            this.assembly = assembly;
            this.requiredDotNetVersion = dotNetVersion;
            this.requiredOSVersion = osVersion;
        }

        /// <summary>Gets the command line arguments.</summary>
        protected string[] Args
        {
            get { return this.args; }
        }

        /// <summary>Gets the text that the dialog of an unexpected exception shows below the exception.</summary>
        protected virtual string ExceptionDialogHintText
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Checks the system and the running instances and shows the splash screen.
        /// </summary>
        /// <exception cref="StartupException">Windows or the .NET Framework is too old, or another instance runs.</exception>
        public void Init()
        {
            if (!IsSupported(this.requiredOSVersion, Environment.OSVersion))
            {
                throw new StartupException(Resources.StartupErrorTitle, string.Format(CultureInfo.CurrentCulture, Resources.OSVersionNotSupported, this.requiredOSVersion));
            }

            if (!IsSupported(this.requiredDotNetVersion, GetInstalledDotNetRelease()))
            {
                throw new StartupException(Resources.StartupErrorTitle, string.Format(CultureInfo.CurrentCulture, Resources.DotNetVersionNotSupported, this.requiredDotNetVersion));
            }

            if (this.CheckApplicationInstance())
            {
                throw new StartupException(Resources.StartupErrorTitle, Resources.ApplicationAlreadyRunning);
            }

            this.ShowSplashScreen();
        }

        /// <summary>
        /// Creates the application and the component framework, composes the MEF parts and runs the main window
        /// until it is closed.
        /// </summary>
        public void Run()
        {
            System.Windows.Application application = this.CreateApplication();
            application.DispatcherUnhandledException += this.OnDispatcherUnhandledException;

            this.componentFramework = new SyritiaComponentFramework();
            this.componentFramework.UnexpectedException += this.OnUnexpectedException;
            this.ComposeParts();

            ToolBarMainWindow.ComponentFramework = this.componentFramework;
            ToolBarMainWindow.ComponentFrameworkInitializer = this.componentFramework.Init;
            ToolBarMainWindow mainWindow = new ToolBarMainWindow();

            this.CloseSplashScreen();
            application.Run(mainWindow);
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.componentFramework != null)
                {
                    this.componentFramework.Dispose();
                    this.componentFramework = null;
                }
                if (this.container != null)
                {
                    this.container.Dispose();
                    this.container = null;
                }
                if (this.instanceMutex != null)
                {
                    this.instanceMutex.Dispose();
                    this.instanceMutex = null;
                }
            }
        }

        /// <summary>Shows the splash screen; none by default.</summary>
        protected virtual void ShowSplashScreen()
        {
        }

        /// <summary>Closes the splash screen.</summary>
        protected virtual void CloseSplashScreen()
        {
        }

        /// <summary>Creates the WPF application.</summary>
        protected virtual System.Windows.Application CreateApplication()
        {
            return new System.Windows.Application();
        }

        /// <summary>
        /// Tells whether another instance of the program runs already, by a named mutex of the program's
        /// assembly that this instance holds until it ends.
        /// </summary>
        protected virtual bool CheckApplicationInstance()
        {
            bool createdNew;
            this.instanceMutex = new Mutex(true, "Syritia.Application." + this.assembly.GetName().Name, out createdNew);
            return !createdNew;
        }

        /// <summary>Reads the application information of the program's configuration (section "Syritia.Shell.ApplicationInformation").</summary>
        public static ApplicationInformationConfiguration ReadApplicationInformation()
        {
            return ReadSection<ApplicationInformationConfiguration>("Syritia.Shell.ApplicationInformation");
        }

        /// <summary>Reads the settings of the UI framework of the program's configuration (section "Syritia.UIFramework").</summary>
        public static UIFrameworkConfiguration ReadUIFrameworkConfiguration()
        {
            return ReadSection<UIFrameworkConfiguration>("Syritia.UIFramework");
        }

        /// <summary>Tells whether the operating system is Windows of at least the version.</summary>
        internal static bool IsSupported(OSVersion required, OperatingSystem operatingSystem)
        {
            if (operatingSystem == null || operatingSystem.Platform != PlatformID.Win32NT)
            {
                return false;
            }
            int version = (operatingSystem.Version.Major << 8) | Math.Min(operatingSystem.Version.Minor, 0xFF);
            return version >= (int)required;
        }

        /// <summary>Tells whether the installed .NET Framework release (0 when none) is at least the version.</summary>
        internal static bool IsSupported(DotNetVersion required, int installedRelease)
        {
            return installedRelease >= (int)required;
        }

        private static int GetInstalledDotNetRelease()
        {
            try
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(NetFrameworkSetupKey))
                {
                    object release = key != null ? key.GetValue("Release") : null;
                    return release is int ? (int)release : 0;
                }
            }
            catch (System.Security.SecurityException)
            {
                return 0;
            }
        }

        private static T ReadSection<T>(string sectionName) where T : class
        {
            ConfigurationSectionHandler section = ConfigurationManager.GetSection(sectionName) as ConfigurationSectionHandler;
            if (section == null)
            {
                return null;
            }
            return section.Elements.Select(element => element.Data).OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Composes the MEF parts of the program's assembly and of the UI framework. Parts that are components
        /// are created and sited by the component framework from the configuration; the exports of the other
        /// parts are offered as services of the component framework.
        /// </summary>
        private void ComposeParts()
        {
            AggregateCatalog catalog = new AggregateCatalog(
                new AssemblyCatalog(this.assembly),
                new AssemblyCatalog(typeof(ToolBarMainWindow).Assembly));
            this.container = new CompositionContainer(catalog);

            IServiceContainer services = (IServiceContainer)this.componentFramework.GetService(typeof(IServiceContainer));
            foreach (ComposablePartDefinition part in catalog.Parts)
            {
                Type partType = System.ComponentModel.Composition.ReflectionModel.ReflectionModelServices.GetPartType(part).Value;
                if (typeof(IComponent).IsAssignableFrom(partType))
                {
                    continue;
                }

                foreach (System.ComponentModel.Composition.ExportAttribute export in partType.GetCustomAttributes(typeof(System.ComponentModel.Composition.ExportAttribute), true))
                {
                    Type contractType = export.ContractType ?? partType;
                    CompositionContainer exports = this.container;
                    services.AddService(contractType, (serviceContainer, serviceType) => exports.GetExports(serviceType, null, null).First().Value);
                }
            }
        }

        private void OnUnexpectedException(object sender, SyritiaComponentFramework.UnexpectedExceptionEventArgs e)
        {
            this.ShowException(e.Exception, e.Message);
        }

        private void OnDispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            this.ShowException(e.Exception, null);
            e.Handled = true;
        }

        private void ShowException(Exception exception, string message)
        {
            string text = string.IsNullOrEmpty(message) ? exception.Message : message + Environment.NewLine + exception.Message;
            if (!string.IsNullOrEmpty(this.ExceptionDialogHintText))
            {
                text += Environment.NewLine + Environment.NewLine + this.ExceptionDialogHintText;
            }
            MessageBox.Show(text, Resources.UnexpectedErrorTitle, MessageBoxButton.OK, MessageBoxImage.Error);
        }
    }
}
