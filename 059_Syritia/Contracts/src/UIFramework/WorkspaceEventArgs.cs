namespace Syritia.UIFramework
{
    using System;
    using System.ComponentModel;

    /// <summary>
    /// The workspace of a workspace event.
    /// </summary>
    public class WorkspaceEventArgs : EventArgs
    {
        public WorkspaceEventArgs(IWorkspace workspace)
        {
            this.Workspace = workspace;
        }

        public IWorkspace Workspace { get; private set; }
    }

    /// <summary>
    /// The workspace that is about to be left.
    /// </summary>
    public class WorkspaceCancelEventArgs : CancelEventArgs
    {
        public WorkspaceCancelEventArgs(IWorkspace workspace)
        {
            this.Workspace = workspace;
        }

        public IWorkspace Workspace { get; private set; }
    }
}
