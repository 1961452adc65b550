using System;
using System.ComponentModel;

namespace Syritia.UIFramework {
  /// <summary>
  /// Event arguments that carry a workspace.
  /// </summary>
  public class WorkspaceEventArgs : EventArgs {
    public IWorkspace Workspace {
      // Exposes the workspace exactly as passed to the constructor. Null is not rejected.
      get { return ws; }
    }
    public WorkspaceEventArgs(IWorkspace ws) {
      this.ws = ws;
    }
    private IWorkspace ws;
  }

  /// <summary>
  /// Cancelable event arguments that carry a workspace.
  /// </summary>
  public class WorkspaceCancelEventArgs : CancelEventArgs {
    public IWorkspace Workspace {
      // Carries the workspace together with the Cancel flag inherited from CancelEventArgs, which
      // handlers can set.
      get { return ws; }
    }
    public WorkspaceCancelEventArgs(IWorkspace ws) {
      this.ws = ws;
    }
    private IWorkspace ws;
  }
}
