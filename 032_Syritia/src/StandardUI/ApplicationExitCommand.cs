using System;
using Syritia.Components;
using Syritia.UIFramework;
using System.Windows.Forms;

namespace Syritia.StandardUI
{
	/// <summary>
	/// Always-enabled command, named "Application.Exit", that closes the main form.
	/// </summary>
	internal class ApplicationExitCommand : Command
	{
		public ApplicationExitCommand()
		{
      this.OriginalName = "Application.Exit";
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
				// Form.Close raises FormClosing, so the main form's closing handlers run first and
				// can cancel the exit.
				StandardUIFramework.MainForm.Close();
			}
	}
}
