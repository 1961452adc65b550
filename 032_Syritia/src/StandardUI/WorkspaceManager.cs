/*
 * Keeps the list of workspaces and switches the main form's docking layout between them.
 * Workspaces come from configuration, ordered by merge order, with a "__Default__" workspace added
 * when none are configured. Each workspace's layout is saved per user under the user's application
 * data folder, in a file named from the executable name and the workspace's system name; a copy
 * next to the executable, when present, is the predefined fallback. Switching saves the old
 * layout, loads the new one, hides bars not available there and restores the focused window,
 * raising closing, closed and loaded events around it. A separate startup layout is written when
 * no predefined files exist and is loaded by resets lacking a predefined file.
 */
#region Using

using System;
using System.Collections.Generic;
using System.Collections;
using System.Diagnostics;
using Syncfusion.Runtime.Serialization;
using Syritia.Components;
using Syritia.UIFramework;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using System.Globalization;
using Syritia.UIFramework.Implementation;
using Syritia.Internal.StandardUI;
using System.Linq;

#endregion

namespace Syritia.StandardUI {
    class WorkspaceManager : IWorkspaceManagement, IDisposable {

        #region Members

        /// <summary>
        /// Form whose docking layout is saved and loaded; it is also the route to the framework and
        /// its services.
        /// </summary>
        readonly StandardUIForm mainForm;
        readonly SerializeMode serializeMode;
        /// <summary>
        /// Workspaces and activeWindows always grow together, so activeWindows[i] holds the window
        /// last focused in workspaces[i], or null.
        /// </summary>
        readonly ArrayList workspaces = new ArrayList();
        readonly ArrayList activeWindows = new ArrayList();

        IWorkspace activeWorkspace;
        /// <summary>
        /// Pseudo workspace "__Startup__" that is not in the list; it is set as the active
        /// workspace while the startup layout is saved or loaded.
        /// </summary>
        Workspace startupLayoutWorkspace;
        /// <summary>
        /// Set once StoreStartupLayout has written the startup storage; Dispose flushes that
        /// storage only in that case.
        /// </summary>
        bool startupLayoutStored;
        /// <summary>
        /// Executable file name followed by ".{0}.Workspace"; for App.exe and a workspace "Debug"
        /// the name is "App.exe.Debug.Workspace".
        /// </summary>
        readonly string persistPathTemplate;
        readonly bool suppressChangingForm;

        #endregion

        #region Constructor

        public WorkspaceManager(StandardUIForm mainForm) {
            this.mainForm = mainForm;

            // Makes serializer failures surface as exceptions.
            AppStateSerializer.ShouldThrowException = true;
            // One mode, chosen by a switch, for every storage this manager creates.
            serializeMode = Internal.StandardUI.Switches.StoreWorkspaceFilesAsXml ? SerializeMode.XMLFile : SerializeMode.BinaryFile;

            persistPathTemplate = Path.GetFileName(Application.ExecutablePath) + ".{0}.Workspace";

            //create startupLayoutWorkspace
            var workspaceConfiguration = new WorkspaceConfiguration();
            workspaceConfiguration.SystemName = "__Startup__";
            startupLayoutWorkspace = new Workspace(workspaceConfiguration);

            // Null or empty here leaves only the default workspace added below.
            var workspaceConfigurations = (WorkspaceConfiguration[])mainForm.Framework.ConfigurationService.ReadConfiguration("Syritia.UIFramework.Workspace");

            if (workspaceConfigurations != null && workspaceConfigurations.Length > 0) {
                var commonResourceService = (ICommonResourceService2)mainForm.Framework.Site.GetService(typeof(ICommonResourceService2));

                foreach (WorkspaceConfiguration conf in SortWorkspaceConfigurations(workspaceConfigurations)) {
                    // DisplayName and ToolTipText from the configuration are used as resource keys
                    // and replaced in place by their localized strings.
                    conf.DisplayName = commonResourceService.GetString(conf.DisplayName, CultureInfo.CurrentUICulture);
                    conf.ToolTipText = commonResourceService.GetString(conf.ToolTipText, CultureInfo.CurrentUICulture);
                    Workspace workspace = new Workspace(conf);
                    workspaces.Add(workspace);
                    activeWindows.Add(null);
                }
            }

            // Guarantees at least one workspace, so the list is never empty.
            if (workspaces.Count == 0) {
                WorkspaceConfiguration conf = new WorkspaceConfiguration();
                conf.SystemName = "__Default__";
                var w = new Workspace(conf);
                workspaces.Add(w);
                activeWindows.Add(null);
            }

            var traceSwitch = new TraceSwitch("Syritia.SuppressWorkspaceChangingForm", "Suppress the Workspace changing form");
            // TraceError is true when the switch's configured level is Error or higher; it then
            // turns off the changing animation form.
            suppressChangingForm = traceSwitch.TraceError;
        }

        #endregion

        #region IWorkspaceManagement Members

        public ICollection Workspaces {
            get {
                return workspaces;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Flushes every workspace's user storage, then reloads the active workspace from its
        /// predefined file or from the startup layout.
        /// </summary>
        public void ResetAllWorkspaces() {
            DeleteAllUserWorkspaceStorages();

            //load again
            reloadActiveWorkspace();
        }

        public void ResetWorkspace(IWorkspace workspace) {
            if (workspace == null)
                throw new ArgumentNullException("workspace");

            // Only the given workspace's user storage is flushed; the screen changes only if that
            // workspace is the active one.
            getUserWorkspaceStorage(workspace).FlushSerializer();

            if (workspace.SystemName == activeWorkspace.SystemName)
                reloadActiveWorkspace();
        }

        #endregion

        #region IWorkspaceManagement Members

        public IWorkspace ActiveWorkspace {
            get {
                return activeWorkspace;
            }
            set {
                // Captured before the switch, and used below when the new workspace has no
                // remembered window.
                IFrameworkWindow2 focusedWindow = null;

                //fire event
                var e = new WorkspaceCancelEventArgs(activeWorkspace);
                // A handler that cancels stops the switch before anything is saved or changed.
                OnWorkspaceClosing(e);
                if (e.Cancel)
                    return;

                //save the current state of the workspace
                var userWorkspaceStorage = getUserWorkspaceStorage();
                saveActiveWorkspace(userWorkspaceStorage);

                if (Internal.StandardUI.Switches.WriteDefaultWorkspaceFiles)
                    saveActiveWorkspace(createPredefinedWorkspaceStorage());

                for (int i = 0; i < workspaces.Count; i++) {
                    if (workspaces[i] == activeWorkspace) {
                        // Remembers which window was focused in the workspace being left.
                        activeWindows[i] = mainForm.Framework.FocusedFrameworkWindow;
                        break;
                    }
                }
                focusedWindow = mainForm.Framework.FocusedFrameworkWindow;

                OnWorkspaceClosed(new WorkspaceEventArgs(activeWorkspace));

                // From here on, storage names refer to the new workspace.
                activeWorkspace = value;

                //reading the new layout
                userWorkspaceStorage = getUserWorkspaceStorage();
                var changingWorkspaceAnimationForm = showWorkspaceChangingForm();
                // When LoadWorkspace reports failure for the user's layout, the predefined file
                // next to the executable is tried instead.
                if (!mainForm.LoadWorkspace(userWorkspaceStorage))
                    mainForm.LoadWorkspace(getPredefinedWorkspaceStorage());

                // Runs after loading, because a saved layout can show bars that the new workspace
                // does not offer.
                HideControlsUnavailableOnActiveWorkspace();

                mainForm.TabbedMDIManager.MakeSingleTabGroup();

                for (int i = 0; i < workspaces.Count; i++) {
                    if (workspaces[i] == activeWorkspace) {
                        Control activeWnd;
                        IControlBarFrame2 activeControlBar;
                        // A window remembered from an earlier visit to this workspace takes
                        // precedence over the window focused before the switch.
                        if (activeWindows[i] != null) {

                            activeControlBar = activeWindows[i] as IControlBarFrame2;
                            if (activeControlBar != null)
                                activeControlBar.Activate();

                            // An editor is activated only if it is still among the framework's
                            // editors and is visible.
                            if (mainForm.Framework.Editors.Contains(activeWindows[i] as EditorFrame)) {
                                IEditorFrame2 editor = activeWindows[i] as IEditorFrame2;
                                if (editor != null && editor.Visible)
                                    editor.Activate();
                            }

                            break;

                        }
                        else if (focusedWindow != null) {
                            activeControlBar = focusedWindow as IControlBarFrame2;
                            if (activeControlBar != null) {
                                activeWnd = activeControlBar.Control as Control;
                                // A control bar is activated only if its control is still visible
                                // after the new layout is loaded and bars are hidden.
                                if (activeWnd != null && activeWnd.Visible)
                                    activeControlBar.Activate();
                            }

                            if (mainForm.Framework.Editors.Contains(focusedWindow as EditorFrame)) {
                                IEditorFrame2 editor = focusedWindow as IEditorFrame2;
                                if (editor != null && editor.Visible)
                                    editor.Activate();
                            }

                            break;
                        }
                    }
                }
                // Closed before the loaded event is raised, so handlers run after the animation
                // form is gone.
                closeWorkspaceChangingForm(changingWorkspaceAnimationForm);

                OnWorkspaceLoaded(new WorkspaceEventArgs(activeWorkspace));
            }
        }

        public event EventHandler<WorkspaceEventArgs> WorkspaceLoaded;

        public event EventHandler<WorkspaceCancelEventArgs> WorkspaceClosing;

        public event EventHandler<WorkspaceEventArgs> WorkspaceClosed;
        #endregion

        #region Internal Methods

        /// <summary>
        /// Writes the active layout to the user storage and, when the switch asks for it, also to
        /// the predefined file next to the executable.
        /// </summary>
        internal void SaveActiveWorkspace() {
            var userStorage = getUserWorkspaceStorage();
            saveActiveWorkspace(userStorage);

            if (Internal.StandardUI.Switches.WriteDefaultWorkspaceFiles)
                saveActiveWorkspace(createPredefinedWorkspaceStorage());
        }

        void saveActiveWorkspace(AppStateSerializer appSer) {
            // Without an active workspace there is nothing to save; this also covers a null
            // storage from getUserWorkspaceStorage.
            if (activeWorkspace == null)
                return;

            mainForm.SaveWorkspace(appSer);
        }

        /// <summary>
        /// Saves the startup layout only when no predefined workspace files lie beside the
        /// executable. For the save, activeWorkspace is swapped to the startup workspace and then
        /// restored.
        /// </summary>
        internal void StoreStartupLayout() {
            if (!existPredefinedWorkspaces()) {
                var beforeStoringLayout = activeWorkspace;
                activeWorkspace = startupLayoutWorkspace;
                saveActiveWorkspace(getStartupLayoutStorage());
                activeWorkspace = beforeStoringLayout;
                startupLayoutStored = true;
            }
        }

        #endregion

        #region Private Methods

        void reloadActiveWorkspace() {
            ChangingWorkspaceAnimationForm changingWorkspaceAnimationForm = showWorkspaceChangingForm();
            // Null when the active workspace has no predefined file.
            AppStateSerializer workspaceProvider = getPredefinedWorkspaceStorage();

            if (workspaceProvider != null) {
                mainForm.LoadWorkspace(workspaceProvider);
            }
            else {
                // The startup layout is loaded with the startup workspace set as active, and the
                // real active workspace is restored right after.
                var currentWorkspace = activeWorkspace;
                activeWorkspace = startupLayoutWorkspace;
                mainForm.LoadWorkspace(getStartupLayoutStorage());
                activeWorkspace = currentWorkspace;
            }

            HideControlsUnavailableOnActiveWorkspace();

            closeWorkspaceChangingForm(changingWorkspaceAnimationForm);
        }

        /// <summary>
        /// Orders configurations by MergeOrder, moving a duplicate up to the next free number. For
        /// example, orders 5, 5 and 6 become keys 5, 6 and 7, keeping their input order.
        /// </summary>
        private static IEnumerable<WorkspaceConfiguration> SortWorkspaceConfigurations(WorkspaceConfiguration[] workspaceConfigurations) {
            var sortedWorkspaceConfigurations = new SortedList<int, WorkspaceConfiguration>(workspaceConfigurations.Length);

            // Generate a sorted collection of Workspaces from the list of unsorted Workspaces
            foreach (var workspaceConfiguration in workspaceConfigurations) {
                var order = workspaceConfiguration.MergeOrder;

                // If there is already a Workspace with the same order defined, 
                // then just add a sequence of 1s until this order is unique
                while (sortedWorkspaceConfigurations.ContainsKey(order)) {
                    order++;
                }

                sortedWorkspaceConfigurations.Add(order, workspaceConfiguration);
            }

            return sortedWorkspaceConfigurations.Values;
        }

        void HideControlsUnavailableOnActiveWorkspace() {
            // ToList takes a snapshot of the visible controls before any visibility is changed in
            // the loop.
            var visibleControls =
                mainForm.DockingMgr.ControlsArray
                .Where(control => mainForm.DockingMgr.GetDockVisibility(control))
                .ToList();

            foreach (var control in visibleControls) {
                // The availability rule comes from the framework's ControlBarAvailabilityManager;
                // controls are only ever hidden here, never shown.
                if (!mainForm.Framework.ControlBarAvailabilityManager.IsControlAvailableOnWorkspace(control, ActiveWorkspace))
                    mainForm.DockingMgr.SetDockVisibility(control, false);
            }
        }

        AppStateSerializer getUserWorkspaceStorage() {
            if (activeWorkspace != null) {
                if (!Directory.Exists(ApplicationPaths.UserAppDataPath))
                    Directory.CreateDirectory(ApplicationPaths.UserAppDataPath);
                // For an active workspace "Debug" this gives "<user app
                // data>\App.exe.Debug.Workspace".
                return new AppStateSerializer(serializeMode, Path.Combine(ApplicationPaths.UserAppDataPath, ActiveWorkspaceStorageName));
            }
            return null;
        }

        /// <summary>
        /// Unlike the active-workspace overload, this one does not create the folder first.
        /// </summary>
        AppStateSerializer getUserWorkspaceStorage(IWorkspace workspace) {
            if (workspace != null) {
                return new AppStateSerializer(serializeMode, Path.Combine(ApplicationPaths.UserAppDataPath, getWorkspaceStorageName(workspace)));
            }
            return null;
        }

        /// <summary>
        /// Runs for every configured workspace, whether or not a layout was ever saved for it.
        /// </summary>
        internal void DeleteAllUserWorkspaceStorages() {
            // delete all user workspace datafiles
            foreach (IWorkspace workspace in workspaces)
                getUserWorkspaceStorage(workspace).FlushSerializer();
        }

        AppStateSerializer getPredefinedWorkspaceStorage() {
            // Existence is checked on the file name with a ".bin" suffix beside the executable.
            if (existsPredefinedWorkspace()) {
                return new AppStateSerializer(serializeMode, PredefinedActiveWorkspaceStorageName);
            }
            return null;
        }

        /// <summary>
        /// Unlike getPredefinedWorkspaceStorage, returns a storage even when no file exists yet, so
        /// that the file can be written.
        /// </summary>
        AppStateSerializer createPredefinedWorkspaceStorage() {
            if (activeWorkspace != null) {
                return new AppStateSerializer(serializeMode, PredefinedActiveWorkspaceStorageName);
            }
            return null;
        }

        AppStateSerializer getStartupLayoutStorage() {
            // In the user's data rather than the working folder, which need not be writable and
            // which other instances share.
            Directory.CreateDirectory(ApplicationPaths.UserAppDataPath);
            return new AppStateSerializer(serializeMode, Path.Combine(ApplicationPaths.UserAppDataPath, "SyritiaStartupLayout"));
        }

        void deleteStartupLayoutStorage() {
            if (startupLayoutStored)
                getStartupLayoutStorage().FlushSerializer();
        }

        private bool existPredefinedWorkspaces() {
            // Looks for any file matching "<exe name>.*.Workspace.bin" in the executable's folder.
            var list = Directory.GetFiles(Path.GetDirectoryName(Application.ExecutablePath),
                string.Format(CultureInfo.InvariantCulture, persistPathTemplate, "*") + ".bin");
            return list.Length > 0;
        }

        private bool existsPredefinedWorkspace() {
            return File.Exists(PredefinedActiveWorkspaceStorageFileName);
        }

        /// <summary>
        /// Uses the same name pattern as ActiveWorkspaceStorageName, but for any workspace.
        /// </summary>
        string getWorkspaceStorageName(IWorkspace workspace) {
            return string.Format(CultureInfo.InvariantCulture, persistPathTemplate, workspace.SystemName);
        }

        string ActiveWorkspaceStorageName {
            get {
                return string.Format(CultureInfo.InvariantCulture, persistPathTemplate, activeWorkspace.SystemName);
            }
        }

        string PredefinedActiveWorkspaceStorageName {
            get {
                return Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), ActiveWorkspaceStorageName);
            }
        }

        /// <summary>
        /// Adds the ".bin" suffix used for the existence check.
        /// </summary>
        string PredefinedActiveWorkspaceStorageFileName {
            get {
                return PredefinedActiveWorkspaceStorageName + ".bin";
            }
        }

        ChangingWorkspaceAnimationForm showWorkspaceChangingForm() {
            // Returns null when the form is suppressed or while the main form is hidden;
            // closeWorkspaceChangingForm accepts that null.
            if (suppressChangingForm)
                return null;

            ChangingWorkspaceAnimationForm changingWorkspaceAnimationForm = null;
            if (mainForm.Visible) {
                changingWorkspaceAnimationForm = new ChangingWorkspaceAnimationForm(mainForm, 0, 0.05f);
                changingWorkspaceAnimationForm.Show();
                // Focus goes back to the main form after the animation form is shown.
                mainForm.Focus();
            }
            return changingWorkspaceAnimationForm;
        }

        private static void closeWorkspaceChangingForm(ChangingWorkspaceAnimationForm f) {
            if (f != null)
                f.CloseForm();
        }

        #endregion

        #region Protected Methods

        protected virtual void OnWorkspaceLoaded(WorkspaceEventArgs e) {
            // Events are raised through these virtual methods, so a subclass can intercept them.
            if (WorkspaceLoaded != null) WorkspaceLoaded(this, e);
        }

        protected virtual void OnWorkspaceClosing(WorkspaceCancelEventArgs e) {
            if (WorkspaceClosing != null) WorkspaceClosing(this, e);
        }

        protected virtual void OnWorkspaceClosed(WorkspaceEventArgs e) {
            if (WorkspaceClosed != null) WorkspaceClosed(this, e);
        }

        #endregion

        #region IDisposable Members

        public void Dispose() {
            // Flushes the startup layout storage only if this instance stored it.
            deleteStartupLayoutStorage();
        }

        #endregion
    }
}
