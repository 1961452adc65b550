using System;
using Syritia.Components;
using Syritia.UIFramework;

namespace Syritia.StandardUI
{
	/// <summary>
	/// One instance per workspace. For example, a workspace with SystemName "Editor" gives the
	/// command name "View.Workspace.Editor".
	/// </summary>
	internal class ChangeWorkspaceCommand : Command
	{
    private IWorkspaceManagement workspaceManager;
		private IWorkspace workspace;

		public ChangeWorkspaceCommand(IWorkspaceManagement workspaceManager, IWorkspace workspace)
		{
      this.workspaceManager = workspaceManager;
			this.workspace = workspace;
			this.OriginalName = "View.Workspace."+workspace.SystemName;
		}

		/// <summary>
		/// The current command states.
		/// </summary>
		/// <param name="context">Context</param>
		/// <param name="parameters">Command-specific parameters.</param>
		/// <returns>Command state flags.</returns>
		public override CommandStates GetCommandState(Object context, params Object[] parameters)
		{
			CommandStates result = this.workspace.Enabled ? CommandStates.Enabled : CommandStates.Disabled;

			// Workspaces are compared by SystemName, not by reference. A disabled workspace is
			// never shown checked, even when it is active.
			if (this.workspaceManager.ActiveWorkspace.SystemName==this.workspace.SystemName && this.workspace.Enabled)
			{
				result |= CommandStates.Checked;
      }
			
			return result;
		}

		/// <summary>
		/// Notification method, called only if this command is enabled. Implements the command.
		/// </summary>
		/// <param name="context">Context</param>
		/// <param name="parameters">Command-specific parameters.</param>
		protected override void OnExecute(Object context, params Object[] parameters)
		{
			this.workspaceManager.ActiveWorkspace = this.workspace;
		}
	}
}
