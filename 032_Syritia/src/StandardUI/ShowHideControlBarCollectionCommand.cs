using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Syritia.Components;
using Syritia.UIFramework;
using Syritia.UIFramework.Implementation;

namespace Syritia.StandardUI
{
    /// <summary>
    /// collection command for command Show/Hide control bars
    /// </summary>
    class ShowHideControlBarCollectionCommand : CollectionCommand
    {
        private StandardUIFramework framework;
        /// <summary>
        /// Built once, on the first read of SubCommandInfos. Later reads only filter it, so control
        /// bars or frames added afterwards get no toggle.
        /// </summary>
        private IList<CommandInfo> subCmdInfos; //toggle commands to control the docking manager's controls
        private IWorkspace activeWorkspace;

        /// <summary>
        /// default constructor to create a collection command Show/Hide
        /// </summary>
        /// <param name="framework"></param>
        public ShowHideControlBarCollectionCommand(StandardUIFramework framework)
        {
            OriginalName = "View.ShowHideControlBarCollection";
            this.framework = framework;
        }

        /// <summary>
        /// gets the collection of sub commands on calling this create toggle commands for docking bars 
        /// </summary>
        public override IList SubCommandInfos
        {
            get
            {
                //wait until mainform has loaded to create the command
                if (subCmdInfos == null)
                {
                    // This block runs once per instance, so the workspace events below are
                    // subscribed only once.
                    subCmdInfos = new List<CommandInfo>();
                    // Captures the active workspace before the first filter runs. The workspace
                    // events then keep it current.
                    SynchronizeWithWorkspaceManagement();
                    ICommonResourceService2 resourceService = (ICommonResourceService2)framework.Site.GetService(typeof(ICommonResourceService2));
                    foreach (StandardUIControlBarConfiguration controlBar in framework.ControlBarConfiguration)
                    {
                        // Fixed-layout bars and bars without a class name get no toggle. Neither
                        // do bars without a frame.
                        if (!controlBar.FixedLayout)
                        {
                            if (!string.IsNullOrEmpty(controlBar.ClassName))
                            {
                                // For example, SystemName "Explorer" gives the command
                                // "View.ShowHideExplorer".
                                string commandName = "View.ShowHide" + controlBar.SystemName;
                                ControlBarFrame controlBarFrame = framework.ControlBarFrames[controlBar.SystemName];
                                if (controlBarFrame != null)
                                {
                                    Command cmd = new ShowHideControlBarCommand(commandName, controlBarFrame.Control);
                                    CommandInfo cmdInfo = new CommandInfo();
                                    if (!string.IsNullOrEmpty(controlBar.Caption))
                                    {
                                        cmdInfo.DisplayName = resourceService.GetString(controlBar.Caption, CultureInfo.CurrentUICulture);
                                    }
                                    else
                                    {
                                        cmdInfo.DisplayName = controlBarFrame.Control.GetType().Name;
                                    }
                                    cmdInfo.SystemName = commandName;
                                    cmdInfo.IconName = controlBar.IconName;
                                    // Without an icon name the icon key is the command name plus
                                    // ".Icon", e.g. "View.ShowHideExplorer.Icon". The tooltip
                                    // fallback below uses the bar's SystemName instead, e.g.
                                    // "Explorer.ToolTip".
                                    cmdInfo.Icon = resourceService.GetIcon(string.IsNullOrEmpty(cmdInfo.IconName) ? cmdInfo.SystemName + ".Icon" : cmdInfo.IconName);
                                    cmdInfo.ToolTipText = resourceService.GetString(string.IsNullOrEmpty(controlBar.ToolTipText) ? controlBar.SystemName + ".ToolTip" : controlBar.ToolTipText,
                                        CultureInfo.CurrentUICulture);
                                    cmdInfo.Command = cmd;
                                    // Every toggle carries the collection's own name as access
                                    // right, so one right governs all of them.
                                    cmdInfo.AccessRight = OriginalName;
                                    subCmdInfos.Add(cmdInfo);
                                }
                            }
                        }
                    }
                }
                // Filtered again on every read against the current workspace. This returns a new
                // list each time.
                return GetCommandsAvailableOnActiveWorkspace().ToList();
            }
        }

        /// <summary>
        /// returns the state of the base collection command
        /// </summary>
        /// <param name="context"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            // The extra parameters are not passed on to the base state.
            return base.GetCommandState(context);
        }

        /// <summary>
        /// no default implementation (will never be called)
        /// </summary>
        /// <param name="context"></param>
        /// <param name="parameters"></param>
        protected override void OnExecute(object context, params object[] parameters)
        {
        }

        /// <summary>
        /// filters sub commands based on the current workspace
        /// </summary>
        /// <returns>command infos appear on active workspace</returns>
        private IEnumerable<CommandInfo> GetCommandsAvailableOnActiveWorkspace()
        {
            return subCmdInfos
                .Where(commandInfo =>
                {
                    // Entries that are not show/hide toggles always pass the filter.
                    if (commandInfo.Command is ShowHideControlBarCommand showHideControlBarCmd)
                    {
                        return framework.ControlBarAvailabilityManager
                            .IsControlAvailableOnWorkspace(showHideControlBarCmd.DockedControl, activeWorkspace);
                    }
                    return true;
                });
        }

        /// <summary>
        /// takes the active workspace and keeps track of loaded and closed workspaces
        /// </summary>
        private void SynchronizeWithWorkspaceManagement()
        {
            IWorkspaceManagement wsMgmt = (IWorkspaceManagement) framework.Site.GetService(typeof(IWorkspaceManagement));
            if (wsMgmt != null)
            {
                activeWorkspace = wsMgmt.ActiveWorkspace;
                wsMgmt.WorkspaceClosed += WorkspaceClosed;
                wsMgmt.WorkspaceLoaded += WorkspaceLoaded;
            }
        }

        private void WorkspaceLoaded(object sender, WorkspaceEventArgs e)
        {
            // A loaded workspace becomes the active one used by the filter.
            activeWorkspace = e.Workspace;
        }

        private void WorkspaceClosed(object sender, WorkspaceEventArgs e)
        {
            // Until the next load, the filter asks about availability with a null workspace.
            activeWorkspace = null;
        }
    }
}
