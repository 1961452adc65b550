/*
 * Keeps a fixed list of workspaces, read once from configuration when the object is built, and
 * tracks which one is active. The constructor runs Initialize, which leaves at least one
 * workspace: a default one named "__Default__" when no configuration exists. Setting
 * ActiveWorkspace raises the closing, closed and loaded events in that order; a cancelled Closing
 * leaves the active workspace unchanged. The reset methods do nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Syritia.UIFramework;
using Syritia.UIFramework.Implementation;

namespace Syritia.ConsoleUI
{
	#region ConsoleWorkspaceManagement class
	/// <summary>
	/// Workspace handling for the ConsoleUI
	/// </summary>
	public class ConsoleWorkspaceManagement : IWorkspaceManagement
	{
		#region Initialization
		private readonly Syritia.Components.ISyritiaConfigurationService configurationService;

		public ConsoleWorkspaceManagement(Syritia.Components.ISyritiaConfigurationService configurationService)
		{
			if (configurationService == null) throw new ArgumentNullException("configurationService");

			this.configurationService = configurationService;
			this.Initialize();
		}
		#endregion

		#region IWorkspaceManagement Members

		public event EventHandler<WorkspaceEventArgs> WorkspaceClosed;

		public event EventHandler<WorkspaceCancelEventArgs> WorkspaceClosing;

		public event EventHandler<WorkspaceEventArgs> WorkspaceLoaded;

		public ICollection Workspaces
		{
			// Returns a new array on each call, so callers cannot change the stored list.
			get { return this.workspaces.ToArray(); }
		}
		
		IWorkspace activeWorkspace;
		public IWorkspace ActiveWorkspace
		{
			get { return this.activeWorkspace; }
			set
			{
				// Events use the old workspace and then the new one. There is no equality check,
				// so setting the same workspace again still raises all three events.
				if (this.WorkspaceClosing != null) {
					WorkspaceCancelEventArgs eCancel = new WorkspaceCancelEventArgs(this.activeWorkspace);
					this.WorkspaceClosing(this, eCancel);
					if (eCancel.Cancel) return;
				}
				if (this.WorkspaceClosed != null) {
					this.WorkspaceClosed(this, new WorkspaceEventArgs(this.activeWorkspace));
				}
				
				this.activeWorkspace = value;
				
				if (this.WorkspaceLoaded != null) {
					this.WorkspaceLoaded(this, new WorkspaceEventArgs(this.activeWorkspace));
				}
			}
		}

		public void ResetAllWorkspaces()
		{
			// not supported
		}

		public void ResetWorkspace(IWorkspace workspace)
		{
			// not supported
		}
		#endregion
		
		#region Intialization methods
		IWorkspace[] workspaces;
		
		private void Initialize()
		{
			// A missing configuration counts as empty.
			WorkspaceConfiguration[] workspaceConfigurations
				= (WorkspaceConfiguration[]) configurationService.ReadConfiguration("Syritia.UIFramework.Workspace")
				?? new WorkspaceConfiguration[0];
			
			// Math.Max keeps at least one slot, for the default workspace.
			this.workspaces = new IWorkspace[Math.Max(workspaceConfigurations.Length, 1)];
			
			if (workspaceConfigurations.Length == 0)
			{
				this.workspaces[0] = new Workspace(new WorkspaceConfiguration {
					SystemName = "__Default__",
				});
			}
			else
			{
				for (int i = 0; i < workspaceConfigurations.Length; i++)
				{
					Workspace workspace = new Workspace(workspaceConfigurations[i]);
					this.workspaces[i] = workspace;
				}
			}
		}
		#endregion

	}
	#endregion
}
