using System;
using Syritia.Components;
using Syritia.Fdt.Container;
using Syritia.Fdt.Mediator;

namespace Syritia.Fdt.Mediator.Commands
{
	/// <summary>
	/// Summary description for FileNewCommand.
	/// </summary>
	public class FileNewCommand : AbstractBaseCommand
	{
		#region Constructor



		/// <summary>
		/// Initializes a new instance of the <see cref="FileNewCommand"/> class.
		/// </summary>
		/// <param name="fdtMediator">The FDT mediator.</param>
		public FileNewCommand(FdtMediator fdtMediator)
			: base(fdtMediator)
		{
			originalName = "File.New";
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
			// New and New-from-template share the same availability check.
			return this.fdtMediator.CanExecuteNewProjectCommand();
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
			if (this.fdtMediator.SyritiaFdtContainer.IsWorkInProgress)
				return;

			try
			{
				this.fdtMediator.SyritiaFdtContainer.IsWorkInProgress = true;

				// The busy flag stays set for the whole creation, including any dialogs it shows.
				this.fdtMediator.NewProject();
			}
			catch (Exception ex)
			{
                throw;
			}
			finally
			{
				this.fdtMediator.SyritiaFdtContainer.IsWorkInProgress = false;
			}
		}

		#endregion
	}
}
