using System.Collections.Generic;
using Syritia.Components;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;
using Syritia.Internal.Fdt.Container;

namespace Syritia.Fdt.Mediator.Commands
{
	/// <summary>
	///  Executes a function which can be accessed from FDT function menu.
	/// </summary>
	public class DtmFunctionCommand : AbstractBaseCommand
	{
		#region Fields

		private readonly IFdtMediatorDeactivatedMenuEntry fdtMediatorDeactivatedMenuEntry;
		private IProjectNode selectedProjectNode;

		#endregion
		
		#region Constructor

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="systemName">The system name Property from <see cref="DtmFunction"/> for which the command has been created for.</param>
		/// <param name="fdtMediator">The Fdt Mediator</param>
		public DtmFunctionCommand(string systemName, FdtMediator fdtMediator) : base(fdtMediator)
		{
			// Evil hardcoded value.
			OriginalName = systemName; 

			// The command is enabled only while this service is present, since GetCommandState
			// calls it without a check.
			this.fdtMediatorDeactivatedMenuEntry = fdtMediator.Site.GetService(typeof(IFdtMediatorDeactivatedMenuEntry)) as IFdtMediatorDeactivatedMenuEntry;

			// Listening to selected object changes.
			this.uiFramework.SelectedObjectChanged += SelectedObjectChanged;
		}
		
		#endregion	

		#region Methods

		private void ExecuteCommand()
		{
			System.Windows.Forms.Cursor oldCursor = System.Windows.Forms.Cursor.Current;
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

			// The busy flag disables all function commands while this one runs and is cleared in
			// finally even when the call throws.
			this.fdtMediator.SyritiaFdtContainer.IsWorkInProgress = true;
			try
			{
				var dtmProxy = selectedProjectNode as DtmProxy;
				if (dtmProxy != null)
				{
					IDtmFunction function = GetCommandFunction(dtmProxy);
					if (function != null)
					{
						dtmProxy.InvokeFunction(function);
					}
				}
			}
			finally
			{
				this.fdtMediator.SyritiaFdtContainer.IsWorkInProgress = false;
				System.Windows.Forms.Cursor.Current = oldCursor;
			}
		}

		private IDtmFunction GetCommandFunction(DtmProxy dtmProxy)
		{
			// The function is looked up by OriginalName on every call, so it follows the DTM's
			// current function list.
			return dtmProxy?.Functions?.GetDtmFunction(OriginalName);
		}

		private void SelectedObjectChanged(object sender, System.EventArgs e)
		{
			// Reset old selection.
			this.selectedProjectNode = null;
			// Any selection change clears the stored node first, so a non-SelectionObject
			// selection leaves the command disabled.
			var selectionObject = uiFramework.SelectedObject as Syritia.UIFramework.SelectionObject;
			if (selectionObject == null)
			{
				return;
			}

			// Set project node to which the selected node belongs to.
			this.selectedProjectNode = selectionObject.SelectedObject as IProjectNode;
		}


		public override CommandStates GetCommandState(object context, params object[] parameters)
		{
			if (selectedProjectNode == null)
			{
				return CommandStates.Disabled;
			}
			if (fdtMediator.SyritiaFdtContainer.IsWorkInProgress)
			{
				return CommandStates.Disabled;
			}

			IList<string> deactivatedEntries = fdtMediatorDeactivatedMenuEntry.GetDeactivatedMenuEntriesforDtm(fdtMediator.GetProgId(selectedProjectNode));

			if (deactivatedEntries != null && deactivatedEntries.Contains(OriginalName))
			{
				return CommandStates.Disabled;
			}

			// We only work with Dtms, so do not show this command if
			// the node to which the current selected node belongs to is not a Dtm.
			var dtmProxy = selectedProjectNode as DtmProxy;
			IDtmFunction function = GetCommandFunction(dtmProxy);
			// A node that is not a DtmProxy gives a null function and therefore a disabled
			// command.
			if (function == null || !function.DtmFunctionStatus.Enabled)
			{
				return CommandStates.Disabled;
			}

			return CommandStates.Enabled;
		}
		
		protected override void OnExecute(object context,params object[] parameters)
		{
			// The busy flag blocks a second run while one is in progress.
			if (fdtMediator.SyritiaFdtContainer.IsWorkInProgress)
			{
				// If we are closing the project do not accept execution 
				// of commands at all.
				return;
			}

			if( !(selectedProjectNode is DtmProxy))
			{
				// We only work with Dtms so do not execute if the current node is not
				// belonging to a Dtm.
				return;
			}

			// Execute.
			ExecuteCommand();

		}

		#endregion
	}
}
