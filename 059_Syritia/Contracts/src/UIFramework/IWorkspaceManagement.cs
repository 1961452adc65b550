namespace Syritia.UIFramework
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// The workspaces of the main window and the active one.
    /// </summary>
    public interface IWorkspaceManagement
    {
        /// <summary>Gets the workspaces.</summary>
        ICollection<IWorkspace> Workspaces { get; }

        /// <summary>Gets or sets the active workspace; setting it changes the layout of the main window.</summary>
        IWorkspace ActiveWorkspace { get; set; }

        /// <summary>Restores the configured layout of every workspace.</summary>
        void ResetAllWorkspaces();

        /// <summary>Restores the configured layout of a workspace.</summary>
        void ResetWorkspace(IWorkspace workspace);

        /// <summary>Raised when a workspace was activated.</summary>
        event EventHandler<WorkspaceEventArgs> WorkspaceLoaded;

        /// <summary>Raised before the active workspace is left; a handler may cancel.</summary>
        event EventHandler<WorkspaceCancelEventArgs> WorkspaceClosing;

        /// <summary>Raised when the active workspace was left.</summary>
        event EventHandler<WorkspaceEventArgs> WorkspaceClosed;
    }
}
