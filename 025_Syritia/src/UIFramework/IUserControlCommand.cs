using System;

namespace Syritia.UIFramework {
  using System.Windows.Forms;
  using System.ComponentModel;

  /// <summary>
  /// <see cref="Syritia.UIFramework.UserControlCommand"/> is the abstract class for commands
  /// implemented by a user control.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public abstract class UserControlCommand
  {
    /// <summary>
    /// The user control for which the command is applicable.
    /// </summary>
    public abstract Control UserControl { get; }
  }

  /// <summary>
  /// <see cref="Syritia.UIFramework.UserControlCommand2"/> is the abstract class for commands
  /// implemented by a user control.
  /// </summary>
  public abstract class UserControlCommand2
  {
    /// <summary>
    /// The user control for which the command is applicable.
    /// </summary>
    public abstract Object UserControl { get; }
  }
}
