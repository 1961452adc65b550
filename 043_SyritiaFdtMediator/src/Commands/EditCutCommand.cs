using System;

using Syritia.Components;
using Syritia.Fdt.Container;
using Syritia.Fdt.Mediator;
using Syritia.Fdt.UI.Controls;
using Syritia.UIFramework;

namespace Syritia.Fdt.Mediator.Commands
{
	/// <summary>
	/// Summary description for EditCutCommand.
	/// </summary>
	public class EditCutCommand : AbstractBaseCommand
	{
		#region Constructor



		/// <summary>
		/// Initializes a new instance of the <see cref="EditCutCommand"/> class.
		/// </summary>
		/// <param name="fdtMediator">The FDT mediator.</param>
		public EditCutCommand(FdtMediator fdtMediator)
			: base(fdtMediator)
		{
			originalName = "Edit.Cut";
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
			#region Variables

			// Der Controller
			IProjectNode controller = default(IProjectNode);
			// Der Fehler aus CanCut(out string)
			string errorMessage = string.Empty;
			// Der Rückgabewert
			CommandStates returnValue = CommandStates.Disabled;

			#endregion Variables

			// The selection may be null or not a project node; the deactivated-entry lookup below
			// is still made with that value.
			controller = Utility.GetSelectedObject(this.fdtMediator.UIFramework.SelectedObject) as IProjectNode;

			// Per-DTM blacklist of menu keys; a command is hidden from a device when its
			// originalName appears here, so the constructor string must match that key exactly.
			System.Collections.Generic.IList<string> lKeyList = this.FdtMediator.GetDeactivatedMenuEntriesforDtm(this.fdtMediator.GetProgId(controller));

			if ((lKeyList != null) && (lKeyList.Contains(this.originalName)))
				return CommandStates.Disabled;

			// Tree editing is not available while the task view is active, whatever the selection.
			if (fdtMediator.ActiveControl == ActiveControlType.Tasks)
			  return CommandStates.Disabled;

			// CanCut decides the final state; its error message is only collected, never shown
			// here.
			if (controller != null && controller.CanCut(ref errorMessage))
			{
				returnValue = CommandStates.Enabled;
			}
			return returnValue;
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
			#region Variables

			FdtTreeCtrl fdtTreeCtrl = null;
            FdtStructTreeCtrl fdtStructTreeCtrl = null;

			#endregion Variables

			// Either tree window may be absent from the frame dictionary, leaving its control
			// null; the focus comparisons below then simply do not match.
			if (this.uiFramework.ControlBarFrameDictionary.ContainsKey("FdtTree"))
			{
				fdtTreeCtrl = this.uiFramework.ControlBarFrameDictionary["FdtTree"].Control as FdtTreeCtrl;
			}

            if (this.uiFramework.ControlBarFrameDictionary.ContainsKey("FdtStructTree"))
            {
                fdtStructTreeCtrl = this.uiFramework.ControlBarFrameDictionary["FdtStructTree"].Control as FdtStructTreeCtrl;
            }


			if (this.fdtMediator == null)
				throw new IllegalStateException();

			// A running command owns the container; a second command started meanwhile is ignored
			// rather than queued.
			if (this.fdtMediator.SyritiaFdtContainer.IsWorkInProgress)
				return;

			// While a tree label is being edited, Cut applies to the label text, so the keystroke
			// is forwarded to the edit box instead of cutting the node.
			if (this.uiFramework.FocusedFrameworkWindow.Control == fdtTreeCtrl)
			{
				if (fdtTreeCtrl.CurrentSelectedTreeNode.IsEditing)
				{
					System.Windows.Forms.SendKeys.SendWait("^X");
					return;
				}
			}
            else if (this.uiFramework.FocusedFrameworkWindow.Control == fdtStructTreeCtrl)
            {
                if (fdtStructTreeCtrl.CurrentSelectedTreeNode.IsEditing)
                {
                    System.Windows.Forms.SendKeys.SendWait("^X");
                    return;
                }
            }

			// The flag is reset in finally, so it is cleared even when Cut throws.
			try
			{
				this.fdtMediator.SyritiaFdtContainer.IsWorkInProgress = true;

				IDtmProxy controller
					= Utility.GetSelectedObject(this.fdtMediator.UIFramework.SelectedObject) as IDtmProxy;

				if (controller != null)
				{
					this.fdtMediator.SyritiaFdtContainer.Cut(controller);
				}
			}
			catch (Exception ex)
			{
				// Rethrown with the inner exception of the caught one; the caught exception's own
				// stack trace and type are not kept.
				throw new Exception(ex.Message, ex.InnerException);
			}
			finally
			{
				this.fdtMediator.SyritiaFdtContainer.IsWorkInProgress = false;
			}
		}

		#endregion
	}
}
