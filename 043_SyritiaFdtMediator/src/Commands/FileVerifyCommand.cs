using System;
using Syritia.Components;
using Syritia.Fdt.Container;
using Syritia.Fdt.Mediator;

namespace Syritia.Fdt.Mediator.Commands
{
	/// <summary>
	/// Summary description for FileVerifyCommand.
	/// </summary>
	public class FileVerifyCommand : AbstractBaseCommand
	{
        #region Constructor

        
		/// <summary>
		/// Initializes a new instance of the <see cref="FileVerifyCommand"/> class.
		/// </summary>
		/// <param name="fdtMediator">The FDT mediator.</param>
		public FileVerifyCommand(FdtMediator fdtMediator)
			: base(fdtMediator)
		{
			originalName = "File.Verify";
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
			// Enabled only with a project open that the container allows to verify.
			if (this.fdtMediator.SyritiaFdtContainer.Project != null && this.fdtMediator.SyritiaFdtContainer.CanStartVerifyProject)
			{
				return CommandStates.Enabled;
			}

			return CommandStates.Disabled;
		}

		/// <summary>
		/// Starts the verification of the project; the mediator shows the progress and, when the
		/// container reports the project verified, the result.
		/// </summary>
		protected override void OnExecute(Object context, params Object[] parameters)
		{
			// A running operation owns the container; the command is then ignored.
			if (this.fdtMediator.SyritiaFdtContainer.IsWorkInProgress)
			{
				return;
			}

			this.fdtMediator.SyritiaFdtContainer.StartVerifyProject();
		}

		#endregion
	}
}
