using System;
using System.Windows.Forms;

using Syritia.Components;
using Syritia.Fdt.Mediator;
using Syritia.Fdt.UI.Controls;

namespace Syritia.Fdt.Mediator.Commands
{
	/// <summary>
	/// Summary description for ExtrasCatalogManagementCommand.
	/// </summary>
	public class ExtrasCatalogManagementCommand : AbstractBaseCommand
	{
        #region Constructor

        
		/// <summary>
		/// Initializes a new instance of the <see cref="ExtrasCatalogManagementCommand"/> class.
		/// </summary>
		/// <param name="fdtMediator">The FDT mediator.</param>
		public ExtrasCatalogManagementCommand(FdtMediator fdtMediator)
			: base(fdtMediator)
		{
			originalName = "Extras.CatalogManagement";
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
		/// Does the execution of the command.
		/// </summary>
		/// <param name="context">Context as IFdtContainer to determine the state of the command, e.g. the FdtContainer (Project) or a FdmtProxy.</param>
		/// <param name="parameters">Additional parameters for the execution of the command. Must be compatible with IDtmProxy.</param>
		protected override void OnExecute(Object context, params Object[] parameters)
		{
			if (this.fdtMediator == null)
				throw new IllegalStateException();


            // Configuration picks which catalog dialog is shown; only one is ever opened.
            if (fdtMediator.FdtMediatorConfiguration.DTMCatalogManagement2)
            {
                DtmCatalogManagement2 form = new DtmCatalogManagement2();
                form.Init(this.fdtMediator.SyritiaFdtContainer);
                // Modal dialogs block until closed; neither is given the main window as owner.
                form.ShowDialog();

                return;
            }

			DtmCatalogManagement catalogManagement = new DtmCatalogManagement();
			catalogManagement.Init(this.fdtMediator.SyritiaFdtContainer);
            catalogManagement.ShowDialog(); 
		}

		#endregion
	}
}
