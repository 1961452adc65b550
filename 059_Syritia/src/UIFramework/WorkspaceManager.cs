namespace Syritia.UIFramework
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Threading;
    using Syritia.Components;
    using Syritia.Internal.UIFramework;

    [SyritiaComponentService(typeof(IWorkspaceManagement))]
    public partial class WorkspaceManager : SyritiaComponent, IWorkspaceManagement
    {
        /// <summary>
        /// Section name default workspace layout configuration in application configuration file.
        /// </summary>
        private const string defaultWorkspaceLayoutSectionName = "Syritia.UIFramework.WorkspaceLayout";

        /// <summary>
        /// Section name user defined workspace layout configuration in application configuration file.
        /// </summary>
        private const string userWorkspaceLayoutSectionName = "Syritia.UIFramework.UserWorkspaceLayout";

        /// <summary>
        /// Current layout configuration version.
        /// </summary>
        private const int currentLayoutVersion = 2;

        /// <summary>
        /// Main window of application.
        /// </summary>
        private Window mainWindow;

        /// <summary>
        /// Active workspace.
        /// </summary>
        private Workspace activeWorkspace;

        /// <summary>
        /// Reference to Syritia UI framework.
        /// </summary>
        private WpfUIFramework uiFramework;

        /// <summary>
        /// Workspace list.
        /// </summary>
        private readonly List<Workspace> workspaces = new List<Workspace>();

        /// <summary>
        /// Flag indicates if workspace management is initialized.
        /// </summary>
        private bool initialized;

        /// <summary>
        /// Flag indicates if workspace is activated for the first time.
        /// </summary>
        private bool firstTimeActivated;

        /// <summary>
        /// Reference to workspaces conf.
        /// </summary>
        private List<WorkspaceConfiguration> workspaceConfigurations;

        /// <summary>
        /// Reference to workspace layout conf.
        /// </summary>
        private List<WorkspaceLayoutConfiguration> workspaceLayoutConfigurations;

        #region Public Methods

        /// <summary>
        /// Called when the component needs to be initialized.
        /// If the component has an Owner component this is called immediately before
        /// calling its Initialize method.
        /// If the component has no Owner component this method is called by the
        /// {@link ComponentManager} at the end of the startup process.
        /// </summary>
        public override void Initialize()
        {
            base.ComponentFramework.StartupCompleted += this.OnComponentFrameworkStartupCompleted;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Called if the component framework raies the StartupCompleted event.
        /// It initializes the component.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The ComponentCancelEventArgs instance containing the event data.</param>
        private void OnComponentFrameworkStartupCompleted(object sender, EventArgs e)
        {
            // Startup may complete after InternalInitialize already built the workspaces; the
            // count check keeps them from being created twice.
            if (this.workspaces.Count == 0)
            {
                this.InitWorkspaces();
            }
        }

        /// <summary>
        /// Initializes the workspaces.
        /// </summary>
        private void InitWorkspaces()
        {
            foreach (WorkspaceConfiguration configuration in this.ReadWorkspaceConfigurations())
            {
                this.workspaces.Add(CreateWorkspace(configuration));
            }

            // With no configured workspace, a single fallback workspace is used so there is always
            // at least one and First() below cannot fail.
            if (this.workspaces.Count == 0)
            {
                this.workspaces.Add(CreateDefaultWorkspace());
            }

            this.activeWorkspace = this.GetDefaultWorkspace();
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Sets up the workspace management.
        /// </summary>
        /// <param name="mainWindow">The main window.</param>
        /// <param name="uiFramework">The ui framework.</param>
        internal void InternalInitialize(Window mainWindow, WpfUIFramework uiFramework)
        {
            this.mainWindow = mainWindow;
            this.uiFramework = uiFramework;
            // Set before building so the public setters and resets accept calls from here on.
            this.initialized = true;

            if (this.workspaces.Count == 0)
            {
                this.InitWorkspaces();
            }

            this.CreateWorkspaceItems();
            this.ActivateDefaultWorkspace();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Create workspace from configuration.
        /// </summary>
        /// <param name="configuration">workspace configuration.</param>
        /// <returns>workspace</returns>
        private static Workspace CreateWorkspace(WorkspaceConfiguration configuration)
        {
            Workspace workspace = new Workspace(configuration);

            return workspace;
        }

        /// <summary>
        /// Creates the default workspace.
        /// This method is for backward compatibility. If no workspace is defined in the configuration, a default workspace will be created.
        /// </summary>
        /// <returns>Default workspace.</returns>
        private static Workspace CreateDefaultWorkspace()
        {
            Workspace workspace = Workspace.DefaultWorkspace;

            return workspace;
        }

        /// <summary>
        /// Gets the default workspace.
        /// </summary>
        /// <returns>IWorkspace</returns>
        private Workspace GetDefaultWorkspace()
        {
            // The first workspace flagged Default in merge order wins; without any, the first in
            // merge order is used.
            Workspace workspace = this.workspaces.FirstOrDefault(item => item.Default);

            return workspace ?? this.workspaces.First();
        }

        /// <summary>
        /// Activates the default workspace.
        /// </summary>
        private void ActivateDefaultWorkspace()
        {
            if (!this.firstTimeActivated)
            {
                // Activation needs the loaded window; otherwise it is retried once the window
                // loads, queued on the dispatcher so it runs after the Loaded handlers.
                if (!this.mainWindow.IsLoaded)
                {
                    this.mainWindow.Loaded += (obj, e) => Dispatcher.CurrentDispatcher.BeginInvoke(new Action(this.ActivateDefaultWorkspace));
                    return;
                }
                else
                {
                    // Set before activating so a second Loaded event or repeated call cannot
                    // activate again.
                    this.firstTimeActivated = true;

                    // activeWorkspace is both the old and the new workspace here, so its initial
                    // layout is recorded in the configuration list before it is applied.
                    this.SetActiveWorkspace(this.activeWorkspace);
                    this.RaiseWorkspaceLoaded();
                }
            }
        }

        /// <summary>
        /// Creates the workspace items for each defined workspace.
        /// </summary>
        private void CreateWorkspaceItems()
        {
            foreach (Workspace workspace in this.Workspaces)
            {
                // The fallback workspace from CreateDefaultWorkspace gets no items built from
                // configuration.
                if (workspace != Workspace.DefaultWorkspace)
                {
                    workspace.WorkspaceItems.AddRange(this.CreateWorkspaceItems(workspace));
                }
            }
        }

        /// <summary>
        /// Creates the workspace items.
        /// </summary>
        /// <returns>List of workspace items. Normally only one item is created which represents the wokspace layout tree.</returns>
        private List<WorkspaceItem> CreateWorkspaceItems(Workspace workspace)
        {
            var workspaceItems = new List<WorkspaceItem>();
            // Layout configurations are read and cached on first call; a workspace without a
            // matching layout gets null.
            WorkspaceLayoutConfiguration layoutConfiguration = this.ReadWorkspaceLayoutConfigurations().FirstOrDefault(l => l.WorkspaceSystemName == workspace.SystemName);

            this.CreateWorkspaceItems(workspace, workspaceItems, layoutConfiguration);
            this.EnumerateAvailableControlBars(workspace, layoutConfiguration);

            return workspaceItems;
        }

        /// <summary>
        /// Update workspace.AvailableControlbars.
        /// </summary>
        /// <param name="workspace">Workspace.</param>
        /// <param name="layoutConfiguration">Configuration.</param>
        private void EnumerateAvailableControlBars(Workspace workspace, WorkspaceLayoutConfiguration layoutConfiguration)
        {
            if (layoutConfiguration != null && layoutConfiguration.LayoutItems != null)
            {
                // Deferred query over the configuration items; it reflects later changes to that
                // array rather than a snapshot.
                workspace.ControlBarSystemNames = layoutConfiguration.LayoutItems.Where((item) => !string.IsNullOrEmpty(item.ControlBarSystemName)).Select((item) => item.ControlBarSystemName);
            }
            else
            {
                workspace.ControlBarSystemNames = Enumerable.Empty<string>();
            }
        }

        /// <summary>
        /// Creates the workspace items from read layout configuration.
        /// </summary>
        /// <param name="workspace">Workspace for which the items shall be created.</param>
        /// <param name="workspaceItems">Workspae items list.</param>
        /// <param name="layout">The workspace layout configuration. (Can be null if no layout configuration was found.)</param>
        private void CreateWorkspaceItems(Workspace workspace, List<WorkspaceItem> workspaceItems, WorkspaceLayoutConfiguration layout)
        {
            if (layout != null && layout.LayoutItems != null)
            {
                // GenerateTree may return null, in which case the workspace ends up with no items.
                FixLayoutTreeNode mainLayoutTreeRoot = GenerateLayoutTree(layout, workspace.HasMdiArea);

                if (mainLayoutTreeRoot != null)
                {
                    workspaceItems.Add(this.CreateWorkspaceItem(mainLayoutTreeRoot));
                }
            }
            else if (workspace.HasMdiArea)
            {
                // Without a layout, a workspace that has an MDI area shows only the editor host as
                // a single headerless item.
                var workspaceItem = new WorkspaceItem(new FixLayoutTreeNode { IsEditorArea = true });
                workspaceItem.Control = this.GetEditorHost();
                workspaceItem.IsHeaderVisible = false;
                workspaceItems.Add(workspaceItem);
            }
        }

        /// <summary>
        /// Generates the layout tree by using the read layout items.
        /// </summary>
        /// <param name="layout">The layout.</param>
        /// <param name="hasEditorArea">Indicates if workspace has editor area</param>
        private static FixLayoutTreeNode GenerateLayoutTree(WorkspaceLayoutConfiguration layout, bool hasEditorArea)
        {
            var generator = new FixLayoutTreeGenerator();

            // Add all control bars
            foreach (WorkspaceLayoutConfigurationItem layoutConfigurationItem in layout.LayoutItems)
            {
                generator.AddControlBar(
                    new FixLayoutControlBar()
                    {
                        SystemName = layoutConfigurationItem.ControlBarSystemName,
                        MergeOrder = layoutConfigurationItem.MergeOrder,
                        Level = layoutConfigurationItem.Level,
                        Orientation = (FixLayoutOrientation)Enum.Parse(typeof(FixLayoutOrientation), layoutConfigurationItem.Orientation),
                        Width = layoutConfigurationItem.Width,
                        Height = layoutConfigurationItem.Height,
                        IsVisible = layoutConfigurationItem.IsVisible,
                        IsResizable = layoutConfigurationItem.IsResizable
                    });
            }

            // Generate the layout tree
            return generator.GenerateTree(hasEditorArea);
        }

        /// <summary>
        /// Createn the workspace item.
        /// </summary>
        /// <param name="treeNode">Layout treenode.</param>
        /// <returns>Workspace item for the given tree node.</returns>
        private WorkspaceItem CreateWorkspaceItem(FixLayoutTreeNode treeNode)
        {
            WorkspaceItem workspaceItem = new WorkspaceItem(treeNode);

            // If current layout node is the editor area, show the real editor host instead of an undockable window.
            if (workspaceItem.IsEditorArea)
            {
                workspaceItem.Control = this.GetEditorHost();
                workspaceItem.IsHeaderVisible = false;
            }
            else if (!string.IsNullOrEmpty(workspaceItem.ControlBarSystemName))
            {
                // An unknown control bar name leaves the item with no control rather than a
                // missing control placeholder.
                ControlBarDataItem controlBarDataItem = uiFramework.GetControlBarDataItem(workspaceItem.ControlBarSystemName);

                if (controlBarDataItem != null)
                {
                    workspaceItem.ControlDisplayName = controlBarDataItem.Caption;
                    workspaceItem.Control = controlBarDataItem.ControlBar;
                    workspaceItem.ControlBarDataItem = controlBarDataItem;
                    workspaceItem.IsHeaderVisible = controlBarDataItem.IsHeaderVisible;

                    // Always collapsed bars stay in the tree but start hidden.
                    if (controlBarDataItem.IsAlwaysCollapsed)
                    {
                        workspaceItem.IsVisible = false;
                    }
                }
            }

            if (treeNode.FirstChild != null)
            {
                WorkspaceItem item = this.CreateWorkspaceItem(treeNode.FirstChild);
                // ChildItems index 0 is always the first child when it exists; a tree with only a
                // SecondChild would put it at index 0, which UpdateIntermediateItemSizes then
                // reads as index 1.
                item.ParentItem = workspaceItem;
                workspaceItem.ChildItems.Add(item);
            }

            if (treeNode.SecondChild != null)
            {
                WorkspaceItem item = this.CreateWorkspaceItem(treeNode.SecondChild);
                item.ParentItem = workspaceItem;
                workspaceItem.ChildItems.Add(item);
            }

            // Must run after both children are built, because it reads their sizes through
            // ChildItems[0] and ChildItems[1].
            UpdateIntermediateItemSizes(treeNode, workspaceItem);

            return workspaceItem;
        }

        /// <summary>
        /// Updates the width and height of the intermediate workspace items. The width and height can be null in the default case. In such a case we need to set the width and height of an item depending on its FixLayoutOrientation.
        /// </summary>
        /// <param name="treeNode">The tree node.</param>
        /// <param name="workspaceItem">The workspace item.</param>
        private static void UpdateIntermediateItemSizes(FixLayoutTreeNode treeNode, WorkspaceItem workspaceItem)
        {
            // Only for intermediate tree node items
            if (!workspaceItem.IsEditorArea && string.IsNullOrEmpty(workspaceItem.ControlBarSystemName))
            {
                // Set width and height of parent item
                if (treeNode.FirstChild != null)
                {
                    // If child item is a left/right item, the parent must take the width of the first child
                    if (treeNode.FirstChild.Orientation == FixLayoutOrientation.Left || treeNode.FirstChild.Orientation == FixLayoutOrientation.Right)
                    {
                        // Left or right children split horizontally, so the parent takes the
                        // child's height; top or bottom children give their width instead.
                        workspaceItem.Height = workspaceItem.ChildItems[0].Height;
                        workspaceItem.HeightUnitType = workspaceItem.ChildItems[0].HeightUnitType;
                    }
                    else
                    {
                        workspaceItem.Width = workspaceItem.ChildItems[0].Width;
                        workspaceItem.WidthUnitType = workspaceItem.ChildItems[0].WidthUnitType;
                    }
                }

                if (treeNode.SecondChild != null)
                {
                    // If child item is a left/right item, the parent must take the width of the first child
                    if (treeNode.SecondChild.Orientation == FixLayoutOrientation.Left || treeNode.SecondChild.Orientation == FixLayoutOrientation.Right)
                    {
                        // The second child only narrows the size taken from the first, keeping the
                        // smaller of the two. Example: heights 300 and 200 give 200; if either is
                        // null the first child's value stays.
                        if (workspaceItem.Height > workspaceItem.ChildItems[1].Height && workspaceItem.Height != null && workspaceItem.ChildItems[1].Height != null)
                        {
                            workspaceItem.Height = workspaceItem.ChildItems[1].Height;
                            workspaceItem.HeightUnitType = workspaceItem.ChildItems[1].HeightUnitType;
                        }
                    }
                    else
                    {
                        if (workspaceItem.Width > workspaceItem.ChildItems[1].Width && workspaceItem.Width != null && workspaceItem.ChildItems[1].Width != null)
                        {
                            workspaceItem.Width = workspaceItem.ChildItems[1].Width;
                            workspaceItem.WidthUnitType = workspaceItem.ChildItems[1].WidthUnitType;
                        }
                    }
                }
            }
        }

        #endregion

        #region Configuration Read From/Writing To Configuration File

        /// <summary>
        /// Reads workspace configurations separated by their merge order.
        /// </summary>
        /// <returns>Workspace configurations.</returns>
        private IEnumerable<WorkspaceConfiguration> ReadWorkspaceConfigurations()
        {
            if (this.workspaceConfigurations == null)
            {
                ISyritiaConfigurationService configurationService = this.GetService<ISyritiaConfigurationService>(true);
                var configurationItems = (WorkspaceConfiguration[])configurationService.ReadConfiguration("Syritia.UIFramework.Workspace");
                if (configurationItems != null && configurationItems.Length > 0)
                {
                    // Sorted by merge order, which decides workspace order and which Default wins.
                    List<WorkspaceConfiguration> workspaceConfigurations = configurationItems.OrderBy((configuration) => configuration.MergeOrder).ToList();

                    // Resolve the language strings.
                    ICommonResourceService commonResourceService = this.GetService<ICommonResourceService>(true);
                    foreach (WorkspaceConfiguration configuration in workspaceConfigurations)
                    {
                        // DisplayName and ToolTipText hold resource keys in the configuration and
                        // are replaced in place by localized text for the current UI culture.
                        configuration.DisplayName = commonResourceService.GetString(configuration.DisplayName, CultureInfo.CurrentUICulture);
                        configuration.ToolTipText = commonResourceService.GetString(configuration.ToolTipText, CultureInfo.CurrentUICulture);
                    }

                    this.workspaceConfigurations = workspaceConfigurations;
                }
                else
                {
                    // An empty list is cached too, so a missing section is read only once.
                    this.workspaceConfigurations = new List<WorkspaceConfiguration>();
                }
            }

            return this.workspaceConfigurations;
        }

        /// <summary>
        /// Reads the workspace layout configurations separated by their merge order.
        /// </summary>
        /// <returns>Workspace layout configurations separated by their merge order.</returns>
        private IEnumerable<WorkspaceLayoutConfiguration> ReadWorkspaceLayoutConfigurations()
        {
            if (this.workspaceLayoutConfigurations == null)
            {
                WorkspaceLayoutConfiguration[] layoutConfs = this.ReadDefaultWorkspaceLayoutConfigurations();
                WorkspaceLayoutConfiguration[] userLayoutConfigs = this.ReadUserWorkspaceLayoutConfigurations();

                if (userLayoutConfigs != null)
                {
                    // The current implementation does not support that undockable windows have different layout for same workspaces. This means every workspace has only one layout.
                    for (int i = 0; i < layoutConfs.Length; i++)
                    {
                        // If the user file holds several layouts for one workspace, only the first
                        // is considered.
                        var conf = userLayoutConfigs.Where(userConf => userConf.WorkspaceSystemName == layoutConfs[i].WorkspaceSystemName).FirstOrDefault();
                        // A saved user layout replaces the default only if it has the current
                        // version and uses exactly the same set of control bars; otherwise the
                        // default layout wins, so a layout saved against a changed default set is
                        // dropped.
                        if (conf != null && conf.Version == currentLayoutVersion && ValidateControlBars(layoutConfs[i], conf))
                        {
                            layoutConfs[i] = conf;
                        }
                    }
                }

                // Runs after the merge, so user layouts are validated too; an invalid one throws
                // and stops layout reading rather than falling back to the default.
                CheckForMultipleEditorAreas(layoutConfs);
                // Cached for the lifetime of the manager; later user changes are captured by
                // SetActiveWorkspace into this same list, which SaveWorkspaces writes out.
                this.workspaceLayoutConfigurations = layoutConfs.ToList();
            }

            return this.workspaceLayoutConfigurations;
        }

        /// <summary>
        /// Validates if default layout and user layout are applicable.
        /// </summary>
        /// <remarks>
        /// If the default layout was changed in a new version, this validation returns false and takes the new default layout.
        /// Otherwise crashs might occur when trying to apply layout.
        /// </remarks>
        /// <param name="defaultLayoutConf">Default layout configuration.</param>
        /// <param name="userLayoutConf">User layout configuration.</param>
        /// <returns>True if both are applicable; Else false.</returns>
        private static bool ValidateControlBars(WorkspaceLayoutConfiguration defaultLayoutConf, WorkspaceLayoutConfiguration userLayoutConf)
        {
            var defaultCbSystemNames = new List<string>();
            var userCbSystemNames = new List<string>();

            CollectUsedControlBars(defaultLayoutConf.LayoutItems, defaultCbSystemNames);
            CollectUsedControlBars(userLayoutConf.LayoutItems, userCbSystemNames);

            // Compared as sorted distinct name sets; order, duplicates, sizes and positions may
            // differ. Example: default {A,B} and user {B,A,A} match, but {A} and {A,B} do not.
            return defaultCbSystemNames.OrderBy((i) => i).SequenceEqual(userCbSystemNames.OrderBy((i) => i));
        }

        /// <summary>
        /// Collects the used control bars from a given array of layout items.
        /// </summary>
        /// <param name="workspaceLayoutConfigurationItem">The workspace layout configuration item.</param>
        /// <param name="usedControlBars">List of used controlbars.</param>
        private static void CollectUsedControlBars(WorkspaceLayoutConfigurationItem[] workspaceLayoutConfigurationItem, List<string> usedControlBars)
        {
            if (workspaceLayoutConfigurationItem != null)
            {
                foreach (WorkspaceLayoutConfigurationItem layoutItem in workspaceLayoutConfigurationItem)
                {
                    // Empty names belong to non control bar items and are skipped; duplicates are
                    // counted once.
                    if (!string.IsNullOrEmpty(layoutItem.ControlBarSystemName) && !usedControlBars.Contains(layoutItem.ControlBarSystemName))
                    {
                        usedControlBars.Add(layoutItem.ControlBarSystemName);
                    }
                }
            }
        }

        /// <summary>
        /// Reads the default workspace layout configurations.
        /// </summary>
        /// <returns>Configuration</returns>
        private WorkspaceLayoutConfiguration[] ReadDefaultWorkspaceLayoutConfigurations()
        {
            // A missing section yields null and the foreach below throws.
            var configItems = (WorkspaceLayoutConfiguration[])base.ConfigurationService.ReadConfiguration(defaultWorkspaceLayoutSectionName);

            // Combine items with same workspace system name.
            var configs = new Dictionary<string, WorkspaceLayoutConfiguration>();
            foreach (WorkspaceLayoutConfiguration configItem in configItems)
            {
                WorkspaceLayoutConfiguration item;
                // Several sections with the same workspace system name are merged into the first
                // one, concatenating their layout items in reading order.
                if (!configs.TryGetValue(configItem.WorkspaceSystemName, out item))
                {
                    configs[configItem.WorkspaceSystemName] = configItem;
                }
                else if (configItem.LayoutItems != null)
                {
                    // If the first entry had null LayoutItems, Concat would throw here; later
                    // entries with null items are skipped.
                    item.LayoutItems = item.LayoutItems.Concat(configItem.LayoutItems).ToArray();
                }
            }

            // Order follows dictionary enumeration, not merge order.
            return configs.Select(kvp => kvp.Value).ToArray();
        }

        /// <summary>
        /// Reads the layout configuration from user configuration file. This is the saved user layout.
        /// </summary>
        private WorkspaceLayoutConfiguration[] ReadUserWorkspaceLayoutConfigurations()
        {
            return (WorkspaceLayoutConfiguration[])base.ConfigurationService.ReadConfiguration(WorkspaceManager.userWorkspaceLayoutSectionName);
        }

        /// <summary>
        /// Checks for multiple editor areas.
        /// </summary>
        private static void CheckForMultipleEditorAreas(WorkspaceLayoutConfiguration[] layoutConfs)
        {
            foreach (WorkspaceLayoutConfiguration layoutConfig in layoutConfs)
            {
                layoutConfig.Validate();

                if (!layoutConfig.IsValid)
                {
                    throw new GeneralSyritiaException(string.Format(CultureInfo.InvariantCulture, "Error in WorkspaceLayout configuration for workspace '{0}': {1}", layoutConfig.WorkspaceSystemName, layoutConfig.ErrorMessage));
                }
            }
        }

        /// <summary>
        /// Saves the workspace layout configurations to user configuration file.
        /// </summary>
        internal void SaveWorkspaces()
        {
            if (base.ConfigurationService != null)
            {
                // Writes every cached layout, including unchanged defaults captured on activation,
                // so they become user layouts on the next start.
                base.ConfigurationService.WriteConfiguration(WorkspaceManager.userWorkspaceLayoutSectionName, this.workspaceLayoutConfigurations.ToArray());
            }
        }

        #endregion

        #region Editor Host

        /// <summary>
        /// Gets the editor host.
        /// </summary>
        /// <returns>UIElement.</returns>
        private object GetEditorHost()
        {
            // A red placeholder label stands in when no editor host is registered, so the layout
            // still renders.
            return this.uiFramework.EditorHost ?? GetMissingControl("_EditorHost_");
        }

        /// <summary>
        /// Gets the missing control.
        /// If a configured control wasn't found use the result of this message to indicate that the control is missing.
        /// </summary>
        /// <param name="name">Name of the missed control.</param>
        /// <returns>UIElement.</returns>
        private static object GetMissingControl(string name)
        {
            return new Label
            {
                Background = Brushes.Red,
                Content = string.Format(CultureInfo.CurrentCulture, "Missing control: {0}", name),
                HorizontalContentAlignment = HorizontalAlignment.Center,
                VerticalContentAlignment = VerticalAlignment.Center,
                HorizontalAlignment = HorizontalAlignment.Stretch,
                VerticalAlignment = VerticalAlignment.Stretch
            };
        }

        #endregion

        #region Workspace managing

        /// <summary>
        /// Sets the active workspace.
        /// </summary>
        /// <param name="workspace">Workspace to activate.</param>
        private void SetActiveWorkspace(Workspace workspace)
        {
            // The host is read on every switch; the layout currently shown is captured from the
            // old active workspace before the new one is applied, so this must run before
            // ApplyWorkspace and before activeWorkspace is reassigned by the caller.
            WorkspaceHost workspaceHost = this.uiFramework.WorkspaceHost as WorkspaceHost;
            workspaceHost.DetermineWorkspaceLayout(this.activeWorkspace);

            if (this.activeWorkspace != null)
            {
                var layoutItems = new List<WorkspaceLayoutConfigurationItem>();

                // Walks the item tree depth first; only items naming a control bar become layout
                // items, intermediate split nodes are flattened away and rebuilt by the tree
                // generator on the next read.
                var stack = new Stack<WorkspaceItem>(this.activeWorkspace.WorkspaceItems);
                while (stack.Count > 0)
                {
                    WorkspaceItem workspaceItem = stack.Pop();

                    if (!string.IsNullOrEmpty(workspaceItem.ControlBarSystemName))
                    {
                        layoutItems.Add(workspaceItem.ConvertToLayoutItem());
                    }
                    else
                    {
                        foreach (WorkspaceItem workspaceItemChild in workspaceItem.ChildItems)
                        {
                            stack.Push(workspaceItemChild);
                        }
                    }
                }

                // Stamped with the current version so ReadWorkspaceLayoutConfigurations accepts it
                // as a user layout after a restart; a version mismatch makes the saved layout be
                // ignored.
                var newSettings = new WorkspaceLayoutConfiguration();
                newSettings.Version = WorkspaceManager.currentLayoutVersion;
                newSettings.WorkspaceSystemName = this.activeWorkspace.SystemName;
                newSettings.LayoutItems = layoutItems.ToArray();

                // Replace or add layout configuration
                if (this.workspaceLayoutConfigurations == null)
                {
                    this.workspaceLayoutConfigurations = new List<WorkspaceLayoutConfiguration>();
                }

                WorkspaceLayoutConfiguration current = this.workspaceLayoutConfigurations.FirstOrDefault(w => w.WorkspaceSystemName == this.activeWorkspace.SystemName);
                // Keeps at most one layout per workspace system name in the list, matching the
                // one-layout-per-workspace rule applied when reading.
                if (current != null)
                {
                    this.workspaceLayoutConfigurations.Remove(current);
                }

                this.workspaceLayoutConfigurations.Add(newSettings);
            }

            workspaceHost.ApplyWorkspace(workspace);
        }

        #endregion

        #region IWorkspaceMangement Members
        /// <summary>
        /// Gets or sets the active workspace.
        /// </summary>
        /// <value>
        /// The active workspace.
        /// </value>
        public IWorkspace ActiveWorkspace
        {
            get
            {
                return this.activeWorkspace;
            }
            set
            {
                if (!this.initialized)
                {
                    throw new InvalidOperationException("The workspace manager has not been initialized yet.");
                }

                // Throws InvalidCastException for an IWorkspace implementation other than
                // Workspace; a null value reaches the Contains check and is rejected there.
                var workspace = (Workspace)value;
                if (!this.workspaces.Contains(workspace))
                {
                    throw new ArgumentException("Workspace is unknown to workspace manager.");
                }

                // Selecting the already active workspace is a no-op: no closing question, no
                // layout capture, no events.
                if (this.activeWorkspace != workspace)
                {
                    // Any WorkspaceClosing handler setting Cancel leaves the current workspace
                    // active and raises no events.
                    if (this.AskForClosingActiveWorkspace())
                    {
                        // The old workspace's layout is captured here while activeWorkspace still
                        // points to it; assigning activeWorkspace first would save the new
                        // workspace's items under the wrong name.
                        this.SetActiveWorkspace(workspace);

                        // Taken after SetActiveWorkspace but before reassignment, so the closed
                        // event reports the workspace that was left.
                        Workspace closed = this.activeWorkspace;

                        this.activeWorkspace = workspace;
                        this.RaiseWorkspaceClosed(closed);
                        this.RaiseWorkspaceLoaded();
                    }
                }
            }
        }

        /// <summary>
        /// Resets the user settings for all workspaces.
        /// </summary>
        public void ResetAllWorkspaces()
        {
            if (!this.initialized)
            {
                throw new InvalidOperationException("The workspace manager has not been initialized yet.");
            }

            // The user section is cleared and the cached list is reset to the default layouts;
            // SetActiveWorkspace then replaces the active one.
            base.ConfigurationService.ResetUserSection(WorkspaceManager.userWorkspaceLayoutSectionName);
            this.workspaceLayoutConfigurations = this.ReadDefaultWorkspaceLayoutConfigurations().ToList();

            foreach (Workspace ws in this.Workspaces)
            {
                // Defaults are read fresh from configuration, bypassing the cached merge with user
                // layouts.
                WorkspaceLayoutConfiguration layoutConfiguration = this.ReadDefaultWorkspaceLayoutConfigurations().FirstOrDefault(l => l.WorkspaceSystemName == ws.SystemName);

                ws.WorkspaceItems.Clear();
                this.CreateWorkspaceItems(ws, ws.WorkspaceItems, layoutConfiguration);
            }

            // Records the rebuilt layout of the active workspace and reapplies it.
            this.SetActiveWorkspace(this.activeWorkspace);
        }

        /// <summary>
        /// Resets the user settings for the given workspace.
        /// </summary>
        /// <param name="workspace">Workspace to be reset.</param>
        public void ResetWorkspace(IWorkspace workspace)
        {
            if (!this.initialized)
            {
                throw new InvalidOperationException("The workspace manager has not been initialized yet.");
            }

            WorkspaceLayoutConfiguration current = this.workspaceLayoutConfigurations.FirstOrDefault(item => item.WorkspaceSystemName == workspace.SystemName);
            // Removing a missing entry is a no-op; the remaining layouts are written immediately.
            this.workspaceLayoutConfigurations.Remove(current);
            this.SaveWorkspaces();

            foreach (Workspace ws in this.Workspaces)
            {
                // The workspace is rebuilt now; only the active one is also reapplied.
                if (ws.SystemName == workspace.SystemName)
                {
                    WorkspaceLayoutConfiguration layoutConfiguration = this.ReadDefaultWorkspaceLayoutConfigurations().FirstOrDefault(l => l.WorkspaceSystemName == ws.SystemName);

                    ws.WorkspaceItems.Clear();
                    this.CreateWorkspaceItems(ws, ws.WorkspaceItems, layoutConfiguration);
                    if (this.ActiveWorkspace == ws)
                    {
                        this.SetActiveWorkspace(ws);
                    }

                    break;
                }
            }
        }

        /// <summary>
        /// Occurs when [workspace closed].
        /// </summary>
        public event EventHandler<WorkspaceEventArgs> WorkspaceClosed;

        /// <summary>
        /// Occurs when [workspace closing].
        /// </summary>
        public event EventHandler<WorkspaceCancelEventArgs> WorkspaceClosing;

        /// <summary>
        /// Occurs when [workspace loaded].
        /// </summary>
        public event EventHandler<WorkspaceEventArgs> WorkspaceLoaded;

        /// <summary>
        /// Gets the workspaces.
        /// </summary>
        /// <value>
        /// The workspaces.
        /// </value>
        public ICollection<IWorkspace> Workspaces
        {
            get
            {
                // Returns a new list each time; adding to it does not change the managed
                // workspaces.
                return this.workspaces.Cast<IWorkspace>().ToList();
            }
        }

        /// <summary>
        /// Gets the workspace layout configurations.
        /// </summary>
        /// <value>
        /// The workspace layout configurations.
        /// </value>
        public ICollection<WorkspaceLayoutConfiguration> WorkspaceLayoutConfigurations
        {
            get
            {
                // Returns the live cached list, null until layouts have been read.
                return this.workspaceLayoutConfigurations;
            }
        }
        #endregion

        #region Private Members
        /// <summary>
        /// Raises the workspace loaded event.
        /// </summary>
        private void RaiseWorkspaceLoaded()
        {
            if (this.WorkspaceLoaded != null)
            {
                this.WorkspaceLoaded(this, new WorkspaceEventArgs(this.ActiveWorkspace));
            }
        }

        /// <summary>
        /// Raises the workspace closed event.
        /// </summary>
        /// <param name="closed">The closed.</param>
        private void RaiseWorkspaceClosed(IWorkspace closed)
        {
            if (closed != null && this.WorkspaceClosed != null)
            {
                this.WorkspaceClosed(this, new WorkspaceEventArgs(closed));
            }
        }

        /// <summary>
        /// Determines whether [is workspace active].
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if [is workspace active]; otherwise, <c>false</c>.
        /// </returns>
        private bool IsWorkspaceActive()
        {
            return this.ActiveWorkspace != null;
        }

        /// <summary>
        /// Asks for closing active workspace.
        /// </summary>
        /// <returns>True if the active workspace may be closed; otherwise false.</returns>
        private bool AskForClosingActiveWorkspace()
        {
            if (!this.IsWorkspaceActive() || this.WorkspaceClosing == null)
            {
                return true;
            }

            var args = new WorkspaceCancelEventArgs(this.ActiveWorkspace);
            // Handlers run in order on one args object, so a later handler can see or undo an
            // earlier Cancel.
            this.WorkspaceClosing(this, args);

            return !args.Cancel;
        }
        #endregion
    }
}
