/*
 * Runs the application's main window: it starts the component framework, obtains the WPF UI
 * framework component, and once its template is applied hands the template's workspace host,
 * toolbar tray and main menu to that framework. The window is its own data context and raises
 * PropertyChanged for WindowTitle, which follows the solution name and modified flag reported by
 * the UI framework. Closing asks the framework whether it may terminate, then saves user settings
 * and workspaces and disposes toolbar items; Closed saves toolbar configurations and terminates
 * the framework. The static ComponentFramework and ComponentFrameworkInitializer must be set
 * before the window is constructed.
 */
namespace Syritia.UIFramework
{
    using System;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.IO;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Input;
    using Syritia.Components;
    using Syritia.Internal.UIFramework;
    using Syritia.UIFramework;

    public class ToolBarMainWindow : System.Windows.Window, INotifyPropertyChanged, IDisposable
    {
        private WorkspaceManager workspaceManager;
        private WpfUIFramework uiFramework;
        private ToolBarManager toolBarManager;
        private bool disposed;
        private MenuManager menuManager;

        private WorkspaceHost workspaceHost;
        private ToolBarTray toolBarTray;
        private Menu mainMenu;

        static ToolBarMainWindow()
        {
            // Makes the window look up its default style, and so the template holding the PART_
            // elements read in OnApplyTemplate, under its own type instead of Window.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ToolBarMainWindow), new FrameworkPropertyMetadata(typeof(ToolBarMainWindow)));
        }

        public ToolBarMainWindow()
        {
            // Subscribed before the initializer runs, so the handler is already in place for any
            // termination raised while the framework starts.
            ComponentFramework.Terminated += new EventHandler(componentFramework_Terminated);

            ComponentFrameworkInitializer.Invoke();

            this.Closing += new System.ComponentModel.CancelEventHandler(this.mainWindow_Closing);
            this.Closed += new EventHandler(this.mainWindow_Closed);

            this.Name = "mainWindow";

            CommandBinding helpBinding = new CommandBinding(ApplicationCommands.Help, HelpExecuted, HelpCanExecute);
            this.CommandBindings.Add(helpBinding);

            // Binds DataContext to the window itself, so template bindings such as WindowTitle and
            // StatusBarDataItems resolve against this instance.
            Binding b = new Binding { Source = this, Mode = BindingMode.OneWay };
            this.SetBinding(DataContextProperty, b);

            uiFramework = ComponentFramework.GetComponent("Syritia.UIFramework.WpfUIFramework") as WpfUIFramework;
            uiFramework.CreateRoutedCommands();

            uiFramework.PropertyChanged += new PropertyChangedEventHandler(UIFrameworkPropertyChanged);

            // With no solution yet, the title is just the application name, or the fixed text
            // chosen in SetWindowTitle.
            SetWindowTitle(null, false);

            if (!string.IsNullOrEmpty(this.UIFramework.ApplicationIconUri))
            {
                try
                {
                    // Only a missing icon file is tolerated; other failures, such as a malformed
                    // URI, propagate out of the constructor.
                    this.Icon = System.Windows.Media.Imaging.BitmapFrame.Create(new Uri(this.UIFramework.ApplicationIconUri, UriKind.RelativeOrAbsolute));
                }
                catch(FileNotFoundException)
                {
                }
            }

            // Loads stored user settings onto this window; OnClosing saves them again through a
            // new manager of the same kind.
            UserSettingsManager userSettingsManager = new UserSettingsManager(this, ComponentFramework.GetService<ISyritiaConfigurationService>());
            userSettingsManager.LoadSettings();
        }

        ~ToolBarMainWindow()
        {
            // The finalizer passes false, so it only marks the instance disposed and touches no
            // managed references.
            this.Dispose(false);
        }

        public static IComponentFramework ComponentFramework { get; set; }

        public static Action ComponentFrameworkInitializer { get; set; }

        public WpfUIFramework UIFramework
        {
            get
            {
                if (uiFramework == null)
                {
                    // Fallback for when the field was never set or was cleared by Dispose.
                    uiFramework = ComponentFramework.GetService<IUIFramework>(true) as WpfUIFramework;
                }

                return uiFramework;
            }
        }

        public ObservableCollection<StatusBarPanelViewModel> StatusBarDataItems
        {
            get { return this.UIFramework.StatusBarDataItems; }
        }

        private string windowTitle = string.Empty;
        public string WindowTitle
        {
            get
            {
                return this.windowTitle;
            }
            set
            {
                // Raises the change only when the text differs, so assigning an equal title causes
                // no binding update.
                if (value != this.windowTitle)
                {
                    this.windowTitle = value;
                    this.OnPropertyChanged("WindowTitle");
                }
            }
        }

        internal Menu Menu
        {
            get { return this.mainMenu; }
        }

        public ToolBarTray ToolBarTray
        {
            get { return toolBarTray; }
        }

        /// <summary>
        /// Framework is shutting down, shutdown the application.
        /// </summary>
        private static void componentFramework_Terminated(object sender, EventArgs e)
        {
            // Application.Current is null when no WPF Application object exists, in which case
            // there is nothing to shut down.
            if (System.Windows.Application.Current != null)
            {
                System.Windows.Application.Current.Shutdown();
            }
        }



        private void UIFrameworkPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SolutionName" || e.PropertyName == "SolutionModified")
            {
                SetWindowTitle(this.UIFramework.SolutionName, this.UIFramework.SolutionModified);
            }
        }

        private void mainWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Keeps a cancellation made by an earlier handler; otherwise the close goes ahead only
            // if the framework reports it can terminate.
            if (!e.Cancel)
            {
                e.Cancel = !ComponentFramework.CanTerminate();
            }
        }

        private void mainWindow_Closed(object sender, EventArgs e)
        {
            if (this.toolBarManager != null)
            {
                // Null when the template was never applied, so there are no toolbar configurations
                // to save.
                this.toolBarManager.SaveToolbarControlUserConfigurations();
            }

            ComponentFramework.Terminate();
        }

        private void workspaceManager_WorkspaceLoaded(object sender, WorkspaceEventArgs e)
        {
            if (toolBarManager != null)
            {
                // Shows the toolbars belonging to the loaded workspace, found by its system name,
                // then updates layout so the tray reflects them.
                toolBarManager.ShowWorkspaceToolBars(e.Workspace.SystemName);
            }

            this.UpdateLayout();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #region Overrides

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // The base call raises the Closing event, so mainWindow_Closing has already consulted
            // CanTerminate when e.Cancel is read below.
            base.OnClosing(e);

            // if the Closing event has not been cancelled (for example by asking the user about unsaved stuff),
            // then save all user settings
            if (e != null && !e.Cancel)
            {
                UserSettingsManager userSettingsManager = new UserSettingsManager(this, ComponentFramework.GetService<ISyritiaConfigurationService>());
                userSettingsManager.SaveSettings();
                this.workspaceManager.SaveWorkspaces();

                // dispose all toolbar items
                foreach (var dataItem in this.UIFramework.ToolBarDataItems)
                {
                    dataItem.Dispose();
                }

                // clear toolbar data items
                this.UIFramework.ToolBarDataItems.Clear();
            }
        }


        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Order matters: the workspace host goes to the UI framework first, the toolbar tray
            // is read before InitToolBarManager builds toolbars into it, and mainMenu is set
            // before CreateMainMenu, which adds the top-level items to the Menu property.
            this.workspaceHost = this.GetTemplateChild("PART_WorkspaceHost") as WorkspaceHost;
            this.InitWorkspaceHost();
            this.toolBarTray = this.GetTemplateChild("PART_ToolBarTray") as ToolBarTray;
            this.InitToolBarManager();
            this.mainMenu = this.GetTemplateChild("PART_MainMenu") as Menu;
            this.menuManager = new MenuManager(this, this.uiFramework);
            this.menuManager.CreateMainMenu();

            var editorHost = new EditorHost();
            editorHost.Initialize(ComponentFramework);
            this.UIFramework.EditorHost = editorHost;

            // Runs last, after toolbars exist, because the WorkspaceLoaded subscription made here
            // shows the loaded workspace's toolbars.
            this.InitWorkspaceManager();
        }

        #endregion

        private void HelpCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Help is always available anywhere in the window; marking the event handled stops
            // further routing.
            e.CanExecute = true;
            e.Handled = true;
        }

        private void HelpExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            string helpUri = "adehelp://Overview";
            Uri uri = new Uri(helpUri);
            this.uiFramework.Jump(uri, null);
            e.Handled = true;
        }

        private void SetWindowTitle(string solutionName, bool modified)
        {
            string s;
            
            // If the current working directory holds any file named WPFAPP, the title is that
            // fixed text and the solution name and modified flag are ignored.
            var expFiles = Directory.GetFiles(".","WPFAPP");
            if (expFiles.Length > 0 )
            {
                s = "WPFAPP";
            }
            else
            {
                s = this.UIFramework.ApplicationName;

                // Example: application name App, solution S and modified true give "App - S*"; a
                // blank or whitespace solution name leaves just "App", even when modified.
                if (!string.IsNullOrWhiteSpace(solutionName))
                {
                    s = s + " - " + solutionName;

                    if (modified)
                    {
                        s += "*";
                    }
                }
            }
           
            this.WindowTitle = s;
        }

        private void InitWorkspaceManager()
        {
            this.workspaceManager = ComponentFramework.GetService<IWorkspaceManagement>(true) as WorkspaceManager;
            this.workspaceManager.InternalInitialize(this, this.UIFramework);
            this.workspaceManager.WorkspaceLoaded += new EventHandler<WorkspaceEventArgs>(workspaceManager_WorkspaceLoaded);
        }

        private void InitWorkspaceHost()
        {
            this.UIFramework.WorkspaceHost = this.workspaceHost;
        }

        private void InitToolBarManager()
        {
            // initialize ToolBars
            this.UIFramework.InitializeToolBars();
            // InitializeToolBars runs before the manager, constructed with this window whose
            // ToolBarTray was just read, creates toolbars from configuration.
            this.toolBarManager = new ToolBarManager(this);
            this.toolBarManager.CreateToolBarsFromConfiguration();
        }

        #region IDisposable Members

        public void Dispose()
        {
            this.Dispose(true);
            // Dispose(true) has already dropped the references, so the finalizer is no longer
            // needed.
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            // The disposed flag makes repeated calls do nothing.
            if (!this.disposed)
            {
                if (disposing)
                {
                    // Clean up managed resources.
                    this.workspaceManager = null;
                    // After this, a read of UIFramework falls back to fetching the service again.
                    this.uiFramework = null;
                }

                this.disposed = true;
            }
        }

        #endregion IDisposable Members
    }
}
