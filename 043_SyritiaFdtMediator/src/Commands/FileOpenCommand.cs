using System;
using Syritia.Components;
using Syritia.Fdt.Container;
using Syritia.Fdt.Mediator;

namespace Syritia.Fdt.Mediator.Commands
{
	/// <summary>
	/// Summary description for FileOpenCommand.
	/// </summary>
	public class FileOpenCommand : AbstractBaseCommand
	{
		/// <summary>
		/// Set only by the recent-files constructor; null or empty makes Execute show the open
		/// dialog.
		/// </summary>
		private string filePath;  


        #region Constructor




		/// <summary>
		/// Initializes a new instance of the <see cref="FileOpenCommand"/> class.
		/// </summary>
		/// <param name="fdtMediator">The FDT mediator.</param>
		public FileOpenCommand(FdtMediator fdtMediator)
			: base(fdtMediator)
		{
			originalName = "File.Open";
		}



		/// <summary>
		/// Initializes a new instance of the <see cref="FileOpenCommand"/> class.
		/// </summary>
		/// <param name="fdtMediator">The FDT mediator.</param>
		/// <param name="filePath">The file path.</param>
		public FileOpenCommand(FdtMediator fdtMediator, string filePath)
			: this(fdtMediator)
		{
			this.filePath = filePath;  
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
			return this.fdtMediator.CanExecuteOpenProjectCommand();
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
				// Without a fixed path the mediator asks the user for the file.
				if (String.IsNullOrEmpty(filePath))
				{
					this.fdtMediator.OpenProject();
				}
				else
				{
					this.fdtMediator.OpenProject(filePath);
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
