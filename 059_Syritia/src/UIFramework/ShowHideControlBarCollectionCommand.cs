/*
 * Supplies a submenu of show/hide toggles, one per control bar key in the framework's
 * ControlBarFrames, filtered to the bars the active workspace lists. The first read of
 * SubCommandInfos builds and caches the entries, reads the active workspace, and subscribes to the
 * workspace manager's loaded and closed events. Those events keep activeWorkspace current, so
 * later reads reuse the cache and only re-run the filter. The collection's own execute does
 * nothing, and its state comes from the base CollectionCommand.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syritia.Components;
using System.Windows;
using System.Collections;
using Syritia.Internal.UIFramework;

namespace Syritia.UIFramework
{
    /// <summary>
    /// Summary description for ShowHideControlBarCollectionCommand.
    /// </summary>
    internal class ShowHideControlBarCollectionCommand : CollectionCommand
    {
        private WpfUIFramework framework;

        /// <summary>
        /// Null until the first read of SubCommandInfos, then holds every entry, including those
        /// outside the active workspace.
        /// </summary>
        private List<CommandInfo> subCommandInfos;

        /// <summary>
        /// Set from the manager when the list is built, replaced on WorkspaceLoaded and cleared on
        /// WorkspaceClosed; while it is null no toggle passes the filter.
        /// </summary>
        private IWorkspace activeWorkspace;

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ShowHideControlBarCollectionCommand"/> class.
        /// </summary>
        public ShowHideControlBarCollectionCommand(WpfUIFramework framework)
        {
            this.OriginalName = "View.ShowHideControlBarCollection";
            this.framework = framework;
        }

        #endregion

        #region Overrides

        public override IList SubCommandInfos
        {
            get
            {
                // The list is built once, so control bars added to ControlBarFrames afterwards do
                // not appear.
                if (this.subCommandInfos == null)
                {
                    this.subCommandInfos = new List<CommandInfo>();

                    // Runs before the loop so activeWorkspace is set before the filter below.
                    // Because this block runs only once, the event handlers are attached once.
                    this.SynchronizeWithWorkspaceManagement();

                    foreach (string systemName in this.framework.ControlBarFrames.Keys)
                    {
                        ControlBarDataItem controlBarDataItem =
                            this.framework.GetControlBarDataItem(systemName);

                        Command command = new ShowHideControlBarCommand(controlBarDataItem);

                        CommandInfo commandInfo = new CommandInfo();
                        commandInfo.DisplayName = controlBarDataItem.OriginalCaption;
                        commandInfo.SystemName = controlBarDataItem.SystemName;
                        commandInfo.Command = command;
                        commandInfo.SmallImageUri = controlBarDataItem.SmallImageUri;
                        commandInfo.LargeImageUri = controlBarDataItem.LargeImageUri;
                        // Every toggle carries the collection's own name as its access right.
                        commandInfo.AccessRight = this.OriginalName;

                        this.subCommandInfos.Add(commandInfo);
                    }
                }

                // Returns a fresh filtered list on each read. For example, if the active workspace
                // lists bars "A" and "B" and bars A, B and C exist, only the A and B toggles are
                // returned.
                return this.GetCommandsAvailableOnActiveWorkspace().ToList();
            }
        }

        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            return base.GetCommandState(context, parameters);
        }

        /// <summary>
        /// The collection only hosts the toggles, so executing it has no effect.
        /// </summary>
        protected override void OnExecute(object context, params object[] parameters)
        {
        }

        #endregion

        #region Helper methods

        private IEnumerable<CommandInfo> GetCommandsAvailableOnActiveWorkspace()
        {
            return this.subCommandInfos.Where(commandInfo =>
            {
                ShowHideControlBarCommand command = commandInfo.Command as ShowHideControlBarCommand;

                // Entries whose command is not a ShowHideControlBarCommand are always kept.
                if (command == null)
                {
                    return true;
                }

                if (this.activeWorkspace == null)
                {
                    return false;
                }

                return this.activeWorkspace.ControlBarSystemNames
                    .Contains(command.ControlBarSystemName);
            });
        }

        private void SynchronizeWithWorkspaceManagement()
        {
            IWorkspaceManagement workspaceManager = 
                this.framework.GetService<IWorkspaceManagement>();

            if (workspaceManager != null)
            {
                this.activeWorkspace = workspaceManager.ActiveWorkspace;

                workspaceManager.WorkspaceClosed += this.WorkspaceClosed;
                workspaceManager.WorkspaceLoaded += this.WorkspaceLoaded;
            }
        }

        private void WorkspaceLoaded(object sender, WorkspaceEventArgs e)
        {
            this.activeWorkspace = e.Workspace;
        }

        private void WorkspaceClosed(object sender, WorkspaceEventArgs e)
        {
            this.activeWorkspace = null;
        }

        #endregion
    }
}
