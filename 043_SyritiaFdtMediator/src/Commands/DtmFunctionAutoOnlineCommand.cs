using Syritia.Components;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;
using Syritia.UIFramework;
using Syritia.Fdt.UI.Controls;
using System;
using System.Collections.Generic;
using Syritia.Internal.Fdt.Container;
using MessageSeverity = Syritia.Components.MessageSeverity;

namespace Syritia.Fdt.Mediator.Commands
{
	/// <summary>
	/// Executes a function which can be accessed from FDT function menu.
	/// If the device is offline, a connection before the execution will be made, 
	/// if the devices is already online, then function will
	/// be executed WITHOUT updating the parameters prior to 
	/// the execution of the function!
	/// </summary>
	public partial class DtmFunctionAutoOnlineCommand : AbstractBaseCommand
	{
		#region Fields

		/// <summary>
		/// Provide access to configuration for parameter to <see cref="MediatorCommand"/>
		/// </summary>
		private readonly IFdtMediatorDeactivatedMenuEntry fdtMediatorDeactivatedMenuEntry;

		private IProjectNode selectedProjectNode;

		private IProjectNode connectingProjectNode;

		#region Progress
		
		private ProgressForm progressForm;

		#endregion

		#endregion

		#region Constructor
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="systemName">The system name Property from <see cref="DtmFunction"/> for which the command has been created for.</param>
		/// <param name="fdtMediator">The Fdt Mediator</param>
		public DtmFunctionAutoOnlineCommand(string systemName, FdtMediator fdtMediator) : base(fdtMediator)
		{
			// Evil hardcoded value.
			OriginalName = systemName; 

			// GetCommandState calls this service without a null check, so it must be registered.
			this.fdtMediatorDeactivatedMenuEntry = fdtMediator.Site.GetService(typeof(IFdtMediatorDeactivatedMenuEntry)) as IFdtMediatorDeactivatedMenuEntry;

			// Listening to selected object changes.
			this.uiFramework.SelectedObjectChanged += SelectedObjectChanged;
		}

        #endregion

        #region Methods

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

			// Check Dtm
			var dtmProxy = selectedProjectNode as DtmProxy;
			IDtmFunction function = GetCommandFunction(dtmProxy);
			// An offline device is enabled whatever the function status, because executing
			// connects first; online devices still need Enabled status.
			if (function != null && dtmProxy != null && dtmProxy.DtmState == DtmState.Offline)
			{
				return CommandStates.Enabled;
			}

			//CheckStandardFunction
			if (function == null || !function.DtmFunctionStatus.Enabled)
			{
				return CommandStates.Disabled;
			}

			return CommandStates.Enabled;
		}
		
		protected override void OnExecute(object context,params object[] parameters)
		{
			if (fdtMediator.SyritiaFdtContainer.IsWorkInProgress)
			{
				// If we are closing the project do not accept execution 
				// of commands at all.
				return;
			}

			var dtmProxy = selectedProjectNode as DtmProxy;
			if (dtmProxy == null)
			{
				// We only work with Dtms so do not execute if the current node is not
				// belonging to a Dtm.
				return;
			}
			// When offline, connecting runs and the function is started later from the
			// ProgressEnded handler; the busy flag stays set until that handler clears it, and is
			// cleared here only if Connect throws.
			if (dtmProxy.DtmState == DtmState.Offline)
			{
				try
				{
					fdtMediator.SyritiaFdtContainer.IsWorkInProgress = true;
					connectingProjectNode = selectedProjectNode;
					Connect(selectedProjectNode);
				}
				catch (Exception)
				{
					fdtMediator.SyritiaFdtContainer.IsWorkInProgress = false;
					throw;
				}
			} 
			else
			{
				ExecuteCommand();
			}

		}
		#endregion

		#region Private Methods
		/// <summary>
		/// Any selection change clears the stored node first; the connect-ended handler uses the
		/// node captured at execute time, not the current selection.
		/// </summary>
		private void SelectedObjectChanged(object sender, System.EventArgs e)
		{
			// Reset old selection.
			this.selectedProjectNode = null;
			var selectionObject = uiFramework.SelectedObject as Syritia.UIFramework.SelectionObject;
			if (selectionObject == null)
			{
				return;
			}

			// Set project node to which the selected node belongs to.
			this.selectedProjectNode = selectionObject.SelectedObject as IProjectNode;
		}

		private IDtmFunction GetCommandFunction(DtmProxy dtmProxy)
		{
			return dtmProxy?.Functions?.GetDtmFunction(OriginalName);
		}

		/// <summary>
		/// Updates the progress form.
		/// </summary>
		private void SyritiaFdtContainerConnectionProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			// Progress events can arrive while no progress form exists; they are ignored.
			if (progressForm == null)
			{
				return;
			}

			string title = this.FdtMediator.CommonResourceService.GetString("Device.Connect@FDTResources");
			progressForm.UpdateProgress(title, string.Empty, e.NodeName, e.Percent);
		}
		

		/// <summary>
		/// Ends the progress form and executes the function once the device is online.
		/// </summary>
		private void SyritiaFdtContainerConnectionProgressEnded(object sender, ProgressChangedEventArgs e)
		{
			// Close progress form.
			string title = this.FdtMediator.CommonResourceService.GetString("Device.Connect@FDTResources");
			// Assumes progressForm is set whenever this handler runs.
			progressForm.UpdateProgress(title, string.Empty, string.Empty, 0);
			progressForm.EndDisplay();

			// Cleared before the sender check so a failed connect never leaves all function
			// commands disabled.
			fdtMediator.SyritiaFdtContainer.IsWorkInProgress = false;

			var syritiaFdtContainer = sender as ISyritiaFdtContainer;
			if (syritiaFdtContainer == null)
			{
				return;
			}

			// Unsubscribed after each connect, so repeated executions do not stack handlers.
			syritiaFdtContainer.ProgressChanged -= SyritiaFdtContainerConnectionProgressChanged;
			syritiaFdtContainer.ProgressEnded -= SyritiaFdtContainerConnectionProgressEnded;

			DtmProxy dtmProxy = connectingProjectNode as DtmProxy;
			// A DTM still not online after connecting is logged as an error and the function is
			// not run.
			bool connectionProblem = dtmProxy == null || (dtmProxy.DtmState != DtmState.Online);

			if (connectionProblem)
			{
				string errorMsg = this.FdtMediator.CommonResourceService.GetString("Device.FailedToConnect");
				this.FdtMediator.GetMessageLog().LocalizableMessage("DtmErrorOccurred@FDTResources", MessageSeverity.Error, dtmProxy?.Name, errorMsg);
			}
			else
			{
				// We are already online.
				ExecuteCommand(connectingProjectNode);
			}
		}

		private void ExecuteCommand()
		{
			ExecuteCommand(selectedProjectNode);
		}

		private void ExecuteCommand(IProjectNode projectNode)
		{
			System.Windows.Forms.Cursor oldCursor = System.Windows.Forms.Cursor.Current;
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

			fdtMediator.SyritiaFdtContainer.IsWorkInProgress = true;
			try
			{
				var dtmProxy = projectNode as DtmProxy;
				IDtmFunction function = GetCommandFunction(dtmProxy);

				// State is rechecked because it may change between the enabled check and
				// execution.
				if (dtmProxy == null || function == null || dtmProxy.DtmState != DtmState.Online) return;
				
				dtmProxy.InvokeFunction(function);
			}
			finally
			{
				fdtMediator.SyritiaFdtContainer.IsWorkInProgress = false;
				System.Windows.Forms.Cursor.Current = oldCursor;
			}
		}
		#endregion
	}
}
