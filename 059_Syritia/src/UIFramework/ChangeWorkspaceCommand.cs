/*
 * A menu command bound to one workspace: executing it makes that workspace the manager's active
 * one. Its state is Visible only while the workspace is enabled, and it adds Checked when the
 * active workspace has the same SystemName. OriginalName is "View.Workspace." plus the SystemName,
 * the same name WorkspaceCollectionCommand gives its entries.
 */
using Syritia.Components;

namespace Syritia.UIFramework
{
    internal class ChangeWorkspaceCommand : Command
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ChangeWorkspaceCommand"/> class.
        /// </summary>
        public ChangeWorkspaceCommand(IWorkspaceManagement workspaceManager, IWorkspace workspace)
        {
            this.workspaceManager = workspaceManager;
            this.workspace = workspace;
            this.OriginalName = "View.Workspace." + workspace.SystemName;
        }

        #endregion

        private IWorkspaceManagement workspaceManager;

        private IWorkspace workspace;

        #region Overrides

        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            // A disabled workspace yields 0, so it is neither shown nor checked even when active;
            // workspaces are matched by SystemName, not by reference.
            CommandStates retValue = (this.workspace.Enabled) ? CommandStates.Visible : 0;

            if (this.workspaceManager.ActiveWorkspace.SystemName == this.workspace.SystemName
                && this.workspace.Enabled)
            {
                retValue |= CommandStates.Checked;
            }

            return retValue;
        }

        protected override void OnExecute(object context, params object[] parameters)
        {
            this.workspaceManager.ActiveWorkspace = this.workspace;
        }

        #endregion
    }
}
