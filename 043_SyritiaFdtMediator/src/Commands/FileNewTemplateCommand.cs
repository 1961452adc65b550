using System;
using Syritia.Components;
using Syritia.Fdt.Container;
using Syritia.Fdt.Mediator;
using Syritia.Fdt.Mediator.Controls;

namespace Syritia.Fdt.Mediator.Commands
{
	/// <summary>
	/// Summary description for StartTemplateCommand.
	/// </summary>
	public class FileNewTemplateCommand : AbstractBaseCommand
	{
		#region Constructor



		/// <summary>
		/// Initializes a new instance of the <see cref="FileNewTemplateCommand"/> class.
		/// </summary>
		/// <param name="fdtMediator">The FDT mediator.</param>
		public FileNewTemplateCommand(FdtMediator fdtMediator)
			: base(fdtMediator)
		{
			originalName = "File.NewTemplate";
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
			// Uses the same availability check as File.New.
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

				//Auslesen der gespeicherten Pfade der Templates
				OpenNewTemplatesDialog openNewTemplatesDialog = new OpenNewTemplatesDialog(this.fdtMediator.ResourceManager, this.fdtMediator);
				// ShowDialog ohne Handle erstellt das Fenster in die Taskleiste
				openNewTemplatesDialog.ShowDialog();	
														
				// An empty file name means the dialog was cancelled, so no project is created.
				if (!string.IsNullOrEmpty(openNewTemplatesDialog.SelectedTemplateFileName))
				{
					this.fdtMediator.NewProject(openNewTemplatesDialog.SelectedTemplateFileName);
				}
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
