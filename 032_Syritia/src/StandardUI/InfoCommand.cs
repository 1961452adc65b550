using System;
using Syritia.Components;
using Syritia.UIFramework;
using System.Windows.Forms;

namespace Syritia.StandardUI
{
  /// <summary>
  /// Always-enabled command, named "Help.Info", that shows InfoForm as a modal dialog over the main
  /// form.
  /// </summary>
  internal class InfoCommand : Command
  {
    private StandardUIFramework framework;

    public InfoCommand(StandardUIFramework framework)
    {
      this.framework = framework;
      this.OriginalName = "Help.Info";
    }

    /// <summary>
    /// The current command states.
    /// </summary>
    /// <param name="context">Context</param>
    /// <param name="parameters">Command-specific parameters.</param>
    /// <returns>Command state flags.</returns>
    public override CommandStates GetCommandState(Object context, params Object[] parameters)
    {
      return CommandStates.Enabled;
    }

    /// <summary>
    /// Notification method, called only if this command is enabled. Implements the command.
    /// </summary>
    /// <param name="context">Context</param>
    /// <param name="parameters">Command-specific parameters.</param>
    protected override void OnExecute(Object context, params Object[] parameters)
    {
      // ShowDialog does not dispose the form when it closes, so the using block releases it.
      using (InfoForm dlg = new InfoForm(this.framework))
      {
        dlg.ShowDialog(StandardUIFramework.MainForm);
      }
    }
  }
}
