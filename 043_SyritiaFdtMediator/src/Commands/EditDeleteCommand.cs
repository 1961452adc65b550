using System;

using Syritia.Components;
using Syritia.Fdt.Container;
using Syritia.Fdt.Mediator;
using Syritia.UIFramework;

namespace Syritia.Fdt.Mediator.Commands
{
	/// <summary>
	/// Summary description for EditDeleteCommand.
	/// </summary>
	public class EditDeleteCommand : AbstractBaseCommand
	{
		#region Constructor



		/// <summary>
		/// Initializes a new instance of the <see cref="EditDeleteCommand"/> class.
		/// </summary>
		/// <param name="fdtMediator">The FDT mediator.</param>
		public EditDeleteCommand(FdtMediator fdtMediator)
			: base(fdtMediator)
		{
			originalName = "Edit.Delete";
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

			CommandStates returnValue = CommandStates.Disabled;
			// Der Fehler aus CanRemove(IDtmProxy controller, out string)
			string errorMessage = string.Empty;

			#endregion Variables

			// Same selection is read twice below: as a project node for the state check and as a
			// virtual node for the link check.
			IProjectNode controller = Utility.GetSelectedObject(this.fdtMediator.UIFramework.SelectedObject) as IProjectNode;

			System.Collections.Generic.IList<string> lKeyList = this.FdtMediator.GetDeactivatedMenuEntriesforDtm(this.fdtMediator.GetProgId(controller));

			if ((lKeyList != null) && (lKeyList.Contains(this.originalName)))
				return CommandStates.Disabled;

			if (fdtMediator.ActiveControl == ActiveControlType.Tasks)
				return CommandStates.Disabled;

			IVirtualNode vNode = Utility.GetSelectedObject(this.fdtMediator.UIFramework.SelectedObject) as IVirtualNode;
			// A virtual node whose project-node link is gone has nothing left to delete.
			if (vNode != null && vNode.IsProjectNodeLinkDeleted)
				return CommandStates.Disabled;

			if (controller != null)
			{
				// Removal is asked of the parent, so the root node, which has no parent, can never
				// be deleted.
				IProjectNode parent = controller.Parent;
				if (parent != null && parent.CanRemove(controller, ref errorMessage))
				{
					returnValue = CommandStates.Enabled;
				}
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
			if (this.fdtMediator == null)
				throw new IllegalStateException();

			// The container is dereferenced in finally, so it is checked before the try.
			if (this.fdtMediator.SyritiaFdtContainer == null)
				throw new ArgumentNullException("syritiaFdtContainer");

			if (this.fdtMediator.SyritiaFdtContainer.IsWorkInProgress)
				return;

			try
			{
				this.fdtMediator.SyritiaFdtContainer.IsWorkInProgress = true;

				IDtmProxy controller = Syritia.Fdt.Container.Utility.GetSelectedObject(this.fdtMediator.UIFramework.SelectedObject) as IDtmProxy;

				if (controller != null)
				{
					IDtmProxy parent = controller.ParentDtm;

					// Selection is cleared before removal so the UI does not keep pointing at a
					// node that may disappear.
					this.uiFramework.SelectedObject = null;

					// On success the parent becomes the selection; on refusal the node is
					// reselected so the selection is never left empty.
					if (this.fdtMediator.SyritiaFdtContainer.RemoveChild(controller))
					{
						this.uiFramework.SelectedObject = new SelectionObject(parent);
					}
					else
					{
						this.uiFramework.SelectedObject = new SelectionObject(controller);
					}
				}
			}
			catch (Exception ex)
			{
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
