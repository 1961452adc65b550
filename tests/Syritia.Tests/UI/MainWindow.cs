// The program's parts keep their state in shared places (application data, the DTM catalog, one
// main form per domain): the test classes run one after another.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Syritia.Tests.UI
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Threading;
    using System.Windows.Forms;
    using Syritia.Components;
    using Syritia.StandardUI;
    using Syritia.UIFramework;
    using Xunit;

    /// <summary>
    /// The main program's framework and main window, started as its Main does, from the program's
    /// configuration, on a UI thread of their own; the user configuration and the user data go to a
    /// temporary folder. One per test run: the main form of the standard UI is a single one.
    /// </summary>
    public sealed class MainWindow : IDisposable
    {
        // Windows Forms on Mono runs all that background work posts back (its synchronization context)
        // on the thread that made the process's first control: in the program, its UI thread. While
        // this window runs, its own thread, so that nothing it posted runs later on another test's
        // thread and calls into the closed window.
        private static readonly FieldInfo PostControl = typeof(WindowsFormsSynchronizationContext).GetField("invoke_control", BindingFlags.NonPublic | BindingFlags.Static);
        private readonly object otherPostControl = PostControl.GetValue(null);
        private readonly ManualResetEvent shown = new ManualResetEvent(false);
        private readonly Thread thread;
        private Exception startError;

        public MainWindow()
        {
            this.Folder = Path.Combine(Path.GetTempPath(), "ui" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(this.Folder);
            this.UserConfig = Path.Combine(this.Folder, "User.config");
            // The user's own choices: the start-up action "empty project" instead of the wizard, a project
            // folder ("//" keeps it from being taken as relative to the entry assembly, which the test host
            // lacks), and user and role files of their own.
            string handler = "\" type=\"Syritia.Internal.ConfigurationSectionHandler, Syritia.ComponentsImpl\" />";
            File.WriteAllText(this.UserConfig, "<?xml version=\"1.0\" encoding=\"utf-8\"?><configuration><configSections>"
                + "<section name=\"Syritia.SyritiaComponentFramework.UserPaths" + handler
                + "<section name=\"Syritia.Fdt.Mediator.Configuration" + handler
                + "<section name=\"Syritia.UserLogin" + handler + "<section name=\"Syritia.UserManagement" + handler
                + "</configSections><Syritia.SyritiaComponentFramework.UserPaths type=\"Syritia.Components.Configuration.ApplicationPathConfiguration, Syritia.Components\">"
                + "<Path Identifier=\"UserAppDataPath\" Value=\"" + this.Folder + "\" /></Syritia.SyritiaComponentFramework.UserPaths>"
                + "<Syritia.Fdt.Mediator.Configuration type=\"Syritia.Fdt.Mediator.Configuration.FdtMediatorConfiguration, Syritia.Fdt.MediatorImpl\">"
                + "<FdtMediatorConfiguration StartUpOpenSelection=\"LoadEmptyProject\" DisableDTMCatalogInstalledCheck=\"true\" DTMUpdateOption=\"2\" DefaultProjectDirectory=\"/" + Path.Combine(this.Folder, "Projects") + "\" /></Syritia.Fdt.Mediator.Configuration>"
                + "<Syritia.UserLogin type=\"Syritia.UserManagement.UserLoginConfiguration, Syritia.UserManagementImpl\">"
                + "<UserLogin AuthenticationFile=\"" + Path.Combine(this.Folder, "users.bin") + "\" ShowUsernameInStatusBar=\"true\" /></Syritia.UserLogin>"
                + "<Syritia.UserManagement type=\"Syritia.UserManagement.UserManagementConfiguration, Syritia.UserManagementImpl\">"
                + "<UserManagement UserRolesFile=\"" + Path.Combine(this.Folder, "roles.bin") + "\" /></Syritia.UserManagement></configuration>");
            this.thread = new Thread(this.Run) { IsBackground = true };
            this.thread.SetApartmentState(ApartmentState.STA);
            this.thread.Start();
            Assert.True(this.shown.WaitOne(120000), "The main window did not show.");
            if (this.startError != null)
            {
                throw new InvalidOperationException("The main window did not start.", this.startError);
            }
        }

        public static string AppConfig
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ALROTRA.SensorStudio.exe.config"); }
        }

        public string Folder { get; private set; }

        public string UserConfig { get; private set; }

        public SyritiaComponentFramework Framework { get; private set; }

        public Form Form { get; private set; }

        public T Service<T>()
        {
            return (T)this.Framework.GetService(typeof(T));
        }

        public T Ui<T>(Func<T> function)
        {
            return (T)this.Form.Invoke(function);
        }

        public void Ui(Action action)
        {
            this.Form.Invoke(action);
        }

        /// <summary>Clicks a menu item as the user does, for example "View", "Output".</summary>
        public void ClickMenu(params string[] path)
        {
            this.Ui(() => ClickMenu(this.Form, path));
        }

        /// <summary>Clicks a menu item of a form's main menu; call it on the form's thread.</summary>
        public static void ClickMenu(Form form, params string[] path)
        {
            ToolStripItemCollection items = form.MainMenuStrip.Items;
            ToolStripMenuItem top = null;
            foreach (string text in path)
            {
                ToolStripMenuItem item = items.OfType<ToolStripMenuItem>().First(i => (i.Text ?? string.Empty).Replace("&", string.Empty) == text);
                top = top ?? item;
                if (text == path.Last())
                {
                    top.HideDropDown();
                    item.PerformClick();
                }
                else
                {
                    item.ShowDropDown();
                    items = item.DropDownItems;
                }
            }
        }

        /// <summary>
        /// Clicks a menu item that opens a modal dialog; inspect runs while the dialog is open, then
        /// the dialog closes with the result that inspect leaves in DialogResult.
        /// </summary>
        public void ClickMenu<TDialog>(Action<TDialog> inspect, params string[] path) where TDialog : Form
        {
            Exception error = null;
            var timer = new System.Windows.Forms.Timer { Interval = 300 };
            timer.Tick += delegate
            {
                TDialog dialog = Application.OpenForms.OfType<TDialog>().LastOrDefault(form => form != this.Form);
                if (dialog == null || !dialog.Visible)
                {
                    return;
                }

                timer.Stop();
                try
                {
                    inspect(dialog);
                }
                catch (Exception ex)
                {
                    error = ex;
                }

                dialog.Close();
            };
            this.Ui(timer.Start);
            this.ClickMenu(path);
            this.Ui(timer.Dispose);
            if (error != null)
            {
                throw error;
            }
        }

        public IControlBarFrame2 ControlBar(string systemName)
        {
            return this.Service<IUIFramework2>().ControlBarFrameDictionary[systemName];
        }

        public void Dispose()
        {
            if (this.thread.IsAlive)
            {
                this.Ui(() => this.Form.Close());
                this.thread.Join(30000);
            }

            Directory.Delete(this.Folder, true);
        }

        private void Run()
        {
            var posts = new Control();
            posts.CreateControl();
            PostControl.SetValue(null, posts);
            try
            {
                this.Framework = new SyritiaComponentFramework(AppConfig, this.UserConfig);
                this.Form = StandardUIFramework.GetMainForm();
                this.Form.Shown += delegate { this.shown.Set(); };

                // Main's start-up handler: the first user "admin", logged in as the only user.
                Type startup = Type.GetType("ALROTRA.SensorStudio.Startup, ALROTRA.SensorStudio", true);
                startup.GetField("componentFramework", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, this.Framework);
                this.Framework.StartupCompleted += (EventHandler)Delegate.CreateDelegate(typeof(EventHandler), startup.GetMethod("componentFramework_StartupCompleted", BindingFlags.NonPublic | BindingFlags.Static));
                this.Framework.Init();

                // What the program's /DtmCatalogUpdate start leaves on a machine where it has run: the DTM catalog.
                this.Service<Syritia.Fdt.Mediator.IFdtMediator2>().SilentUpdateCatalog(true);
            }
            catch (Exception ex)
            {
                this.startError = ex;
                this.shown.Set();
                PostControl.SetValue(null, this.otherPostControl);
                return;
            }

            Application.Run(this.Form);
            PostControl.SetValue(null, this.otherPostControl);

            // Forms of this thread still open, such as the fading pictures of a workspace change
            // that the last tests left, would stay among the open forms that other tests look at.
            foreach (Form form in Application.OpenForms.Cast<Form>().Where(form => !form.InvokeRequired).ToArray())
            {
                form.Dispose();
            }
        }
    }

    [CollectionDefinition("MainWindow")]
    public class MainWindowCollection : ICollectionFixture<MainWindow>
    {
    }
}
