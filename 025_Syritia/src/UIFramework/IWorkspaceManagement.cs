/*
 * Holds the set of workspaces and the active one. It can reset one or all of them and raises
 * events when a workspace loads, is closing and has closed, with separate cancel-named args for
 * the closing event.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace Syritia.UIFramework
{
    public interface IWorkspaceManagement
    {
        ICollection Workspaces { get; }
        IWorkspace ActiveWorkspace { get; set; }

        void ResetAllWorkspaces();
        void ResetWorkspace(IWorkspace workspace);
        event EventHandler<WorkspaceEventArgs> WorkspaceLoaded;
        event EventHandler<WorkspaceCancelEventArgs> WorkspaceClosing;
        event EventHandler<WorkspaceEventArgs> WorkspaceClosed;
    }
}
