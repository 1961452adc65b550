/*
 * Implements the Edit.Paste command: GetCommandState decides whether paste is offered and
 * OnExecute carries it out. Both methods resolve the selected object through
 * Utility.GetSelectedObject and look up the "FdtTree" control in the UI framework's control bar
 * dictionary. While a tree node label is being edited, paste goes to that label as a simulated
 * Ctrl+V rather than to the project. Otherwise OnExecute sets the container's IsWorkInProgress
 * flag, chooses a paste target (the root project, a channel, a channel the user picks, or a
 * position among a channel's children) and clears the flag in finally.
 */
using System;
using System.Collections.Generic;

using Syritia.Components;
using Syritia.Fdt.Container;
using Syritia.Fdt.Mediator;
using Syritia.Fdt.UI.Controls;
using Syritia.UIFramework;

using Syncfusion.Windows.Forms.Tools;

namespace Syritia.Fdt.Mediator.Commands
{
	/// <summary>
	/// Summary description for EditPasteCommand.
	/// </summary>
	public class EditPasteCommand : AbstractBaseCommand
	{
		#region Constructor



		/// <summary>
		/// Initializes a new instance of the <see cref="EditPasteCommand"/> class.
		/// </summary>
		/// <param name="fdtMediator">The FDT mediator.</param>
		public EditPasteCommand(FdtMediator fdtMediator)
			: base(fdtMediator)
		{
			originalName = "Edit.Paste";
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
			IProjectNode controller = null;
			// Der Fehler aus CanPaste(out string)
			string errorMessageContainer = string.Empty;
			// Der Rückgabewert
			CommandStates returnValue = CommandStates.Disabled;

			#endregion Variables

            controller = Utility.GetSelectedObject(this.fdtMediator.UIFramework.SelectedObject) as IProjectNode;

			// The selected node's ProgId selects a list of deactivated menu entries; if
			// "Edit.Paste" is on it, paste is disabled before any other check.
			System.Collections.Generic.IList<string> lKeyList = this.FdtMediator.GetDeactivatedMenuEntriesforDtm(this.fdtMediator.GetProgId(controller));

			if ((lKeyList != null) && (lKeyList.Contains(this.originalName)))
				return CommandStates.Disabled;

			// Paste stays disabled while the Tasks control is active, whatever is selected.
			if (fdtMediator.ActiveControl == ActiveControlType.Tasks)
				return CommandStates.Disabled;

			FdtTreeCtrl fdtTreeCtrl = null;
			if (this.uiFramework.ControlBarFrameDictionary.ContainsKey("FdtTree"))
			{
				fdtTreeCtrl = this.uiFramework.ControlBarFrameDictionary["FdtTree"].Control as FdtTreeCtrl;
			}
			// Editing a label with text on the clipboard enables paste even if no node could
			// accept pasted content, because OnExecute then forwards Ctrl+V to the label editor.
			if (fdtTreeCtrl != null && fdtTreeCtrl.CurrentSelectedTreeNode != null && fdtTreeCtrl.CurrentSelectedTreeNode.IsEditing && System.Windows.Forms.Clipboard.ContainsText())
			{
				returnValue = CommandStates.Enabled;
				return returnValue;
			}

            // CanPaste may write a reason into errorMessageContainer, but only its boolean result
            // decides the state.
            if (controller != null && controller.CanPaste(ref errorMessageContainer))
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

			#endregion Variables

			if (this.uiFramework.ControlBarFrameDictionary.ContainsKey("FdtTree"))
			{
				fdtTreeCtrl = this.uiFramework.ControlBarFrameDictionary["FdtTree"].Control as FdtTreeCtrl;
			}
            FdtStructTreeCtrl fdtStructTreeCtrl = null;
            if (this.uiFramework.ControlBarFrameDictionary.ContainsKey("FdtStructTree"))
            {
                fdtStructTreeCtrl = this.uiFramework.ControlBarFrameDictionary["FdtStructTree"].Control as FdtStructTreeCtrl;
            }

			// The check comes before the flag is set, so a paste started while another operation
			// runs is ignored rather than nested.
			if (this.fdtMediator.SyritiaFdtContainer.IsWorkInProgress)
				return;

			// When the focused tree is editing a label, Ctrl+V is sent to the editor and the
			// method returns without touching the container or the work flag.
			if (this.uiFramework.FocusedFrameworkWindow.Control == fdtTreeCtrl)
			{
				if (fdtTreeCtrl.CurrentSelectedTreeNode.IsEditing)
				{
					System.Windows.Forms.SendKeys.SendWait("^V");
					return;
				}
			}
            else if (this.uiFramework.FocusedFrameworkWindow.Control == fdtStructTreeCtrl)
            {
                if (fdtStructTreeCtrl.CurrentSelectedTreeNode.IsEditing)
                {
                    System.Windows.Forms.SendKeys.SendWait("^V");
                    return;
                }
            }

			try
			{
				// Setting the flag inside try ensures the finally block resets it even when a
				// later step throws.
				this.fdtMediator.SyritiaFdtContainer.IsWorkInProgress = true;

				IProjectNode parent = Syritia.Fdt.Container.Utility.GetSelectedObject(this.fdtMediator.UIFramework.SelectedObject) as IProjectNode;

				if (parent == null)
					throw new ArgumentNullException("parent");

				ISyritiaFdtContainer container = this.fdtMediator.SyritiaFdtContainer;
				if (container == null)
					throw new ArgumentNullException("syritiaFdtContainer");

				// A node without a parent is the root and is pasted into as the project.
				if (parent.Parent == null)
				{
					container.Paste(parent as IProject);
				}
				else if (parent is IFdtChannelProxy)
				{
					container.Paste(parent as IFdtChannelProxy);
				}
				else
				{
                    // For other DTM nodes the channels able to take the clipboard node are asked
                    // for; a single candidate is used directly, several are offered in a dialog
                    // owned by the main window, and a null choice skips the paste.
                    IList<IFdtChannelProxy> listOfFdtChannelProxyUsableForAddClipBoardNodeOperation 
                        = ((IDtmProxy)parent).GetListOfFdtChannelProxyUsableForAddClipBoardNodeOperation();

                    if (listOfFdtChannelProxyUsableForAddClipBoardNodeOperation != null && listOfFdtChannelProxyUsableForAddClipBoardNodeOperation.Count > 0)
					{
                        IFdtChannelProxy selectedFdtChannelProxy;

                        if (listOfFdtChannelProxyUsableForAddClipBoardNodeOperation.Count == 1)
                        {
                            selectedFdtChannelProxy = listOfFdtChannelProxyUsableForAddClipBoardNodeOperation[0];
                        }
                        else
                        {
                            selectedFdtChannelProxy = new FdtChannelProxySelection().ShowFdtChannelProxySelection(listOfFdtChannelProxyUsableForAddClipBoardNodeOperation, 
                                this.fdtMediator.MainWinHandle);
                        }

                        if (selectedFdtChannelProxy != null)
						{
                            container.Paste(selectedFdtChannelProxy);
						}
					}
					else if (parent.Parent != null && parent.Parent is IFdtChannelProxy)
					{
						// The loop counts up to and including the selected node, so index is its
						// position plus one: a selected third child (position 2) gives index 3. If
						// it is not found, index equals the child count.
						int index = 0;
						foreach (IProjectNode controller in parent.Parent.Children)
						{
							index++;
							if (ReferenceEquals(controller, parent))
								break;
						}

						if (container.Paste(parent.Parent as IFdtChannelProxy, index))
						{
							// After a successful paste the child at index, the one following the
							// originally selected node, becomes the selection.
							fdtMediator.UIFramework.SelectedObject = new SelectionObject(parent.Parent.Children[index]);


								if (uiFramework.FocusedFrameworkWindow.Control == fdtTreeCtrl)
								{
									fdtTreeCtrl.SelectedNode = parent.Parent.Children[index];
								}
								else
								{
									// When the tree lacks focus the selection goes through the
									// IFdtService from the mediator's site, and is skipped if no
									// such service exists.
									IFdtService fdtService = this.fdtMediator.Site.GetService(typeof(IFdtService)) as IFdtService;
									if (fdtService != null)
									{
										fdtService.SetSelectedObject(parent.Parent.Children[index]);
									}
								}

						}
					}
				}
			}
			catch (Exception ex)
			{
				// Only the caught exception's message and inner exception are carried into the new
				// Exception; its own type and stack trace are not.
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
