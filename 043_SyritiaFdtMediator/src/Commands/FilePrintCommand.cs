using System;

using Syritia.Components;

namespace Syritia.Fdt.Mediator.Commands
{
	/// <summary>
	/// Summary description for FilePrintCommand.
	/// </summary>
	public class FilePrintCommand : AbstractBaseCommand
	{
		#region Constructor



		/// <summary>
		/// Initializes a new instance of the <see cref="FilePrintCommand"/> class.
		/// </summary>
		/// <param name="fdtMediator">The FDT mediator.</param>
		public FilePrintCommand(FdtMediator fdtMediator)
			: base(fdtMediator)
		{
			originalName = "File.Print";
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
			// Always disabled, so OnExecute is not reached from the menu.
			return CommandStates.Disabled;
		}

		#endregion

		#region Abstract class AbstractBaseCommand Member


		/// <summary>
		/// Does the execution of the command.
		/// </summary>
		/// <param name="context">Context as IFdtContainer to determine the state of the command, e.g. the FdtContainer (Project) or a FdmtProxy.</param>
		/// <param name="parameters">Additional parameters for the execution of the command. Must be compatible with IDtmProxy.</param>
		protected override void OnExecute(Object context, params Object[] parameters)
		{
			// Only checks the mediator; printing does nothing.
			if (this.fdtMediator == null)
				throw new IllegalStateException();
		}

		#endregion
	}
}
