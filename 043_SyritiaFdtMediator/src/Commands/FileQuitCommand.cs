using System;

using Syritia.Components;
using Syritia.Fdt.Mediator;

namespace Syritia.Fdt.Mediator.Commands
{
	/// <summary>
	/// Summary description for FileQuitCommand.
	/// </summary>
	public class FileQuitCommand : AbstractBaseCommand
	{
		#region Constructor



		/// <summary>
		/// Initializes a new instance of the <see cref="FileQuitCommand"/> class.
		/// </summary>
		/// <param name="fdtMediator">The FDT mediator.</param>
		public FileQuitCommand(FdtMediator fdtMediator)
			: base(fdtMediator)
		{
			originalName = "File.Quit";
		}

		#endregion Constructor



		#region ICommand Member

		/// <summary>
		/// Gets the state of the command.
		/// </summary>
		/// <param name="context">Context as IFdtContainer to determine the state of the command, e.g. the FdtContainer (Project) or a FdmtProxy.</param>
		/// <returns>The state of the command. Enabled, Checked and Visible may be the relevant flags.
		///		Supported: CommandStates.Enabled, CommandState.Checked, CommandState.Visible
		///		(@see Syritia.Components.CommandStates)
		/// </returns>
		public override CommandStates GetCommandState(Object context, params Object[] parameters)
		{
            return CommandStates.Enabled;  
		}

		#endregion

		#region Abstract class AbstractBaseCommand Member



		/// <summary>
		/// Closes the framework window, ending the application; no busy check is made.
		/// </summary>
		protected override void OnExecute(Object context, params Object[] parameters)
		{
			try
			{
				// Always enabled, even while another command is busy.
				this.uiFramework.Close();
			}
			catch (Exception ex)
			{
				throw;
			}
		}

		#endregion
	}
}
