using Syritia.Components;
using Syritia.Fdt.Container;
using Syritia.Fdt.Mediator.Commands;
using Syritia.Fdt.UI;
using Syritia.Fdt.UI.Controls;
using Syritia.UIFramework;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Syritia.Fdt.Mediator.Commands
{
    /// <summary>
    /// Command to copy a device (DTM) and all descendants on structure tree to clipboard.
    /// The clipboard can then be pasted below any child in structure tree.
    /// </summary>
    /// <remarks>Implements the COM object ISET_MENUITEMID_EDIT_COPY_DM.</remarks>
    public class EditCopyCommand : AbstractBaseCommand
    {
        #region constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="EditCopyCommand"/> class.
        /// </summary>
        /// <param name="fdtMediator">The FDT mediator.</param>
        public EditCopyCommand(FdtMediator fdtMediator):
            base(fdtMediator)
        {
            // Must match the deactivated-menu entry name for this command.
            OriginalName = "Edit.Copy";
        }
        #endregion
        #region operations
        /// <summary>
        ///  Provides a command state for structure child menu under edit for the currently selected instance.
        ///  The selected instance may be a project or a child with children support.
        /// </summary>
        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            IProjectNode projectNode;
            string reason = string.Empty;
            CommandStates result = CommandStates.None;

            projectNode = Utility.GetSelectedObject(fdtMediator.UIFramework.SelectedObject) as IProjectNode;
            // Checked before the null test, so the prog id lookup may receive a null node.
            IList<string> deactivatedCommands = this.FdtMediator.GetDeactivatedMenuEntriesforDtm(fdtMediator.GetProgId(projectNode));
            if (deactivatedCommands != null && deactivatedCommands.Contains(OriginalName))
            {
                // Command is deactivated
                return CommandStates.None;
            }


            // If Devices alone is marked for delete then operations on all the child nodes alone should be disabled.
            IVirtualNode virtualNode = Utility.GetSelectedObject(fdtMediator.UIFramework.SelectedObject) as IVirtualNode;
            // A node whose project link is deleted never offers copy.
            if (virtualNode != null)
            {
                if (virtualNode.IsProjectNodeLinkDeleted)
                    return result;
            }

            if (projectNode != null)
            {
                if (projectNode.CanCopy(ref reason))
                {
                    result = CommandStates.Enabled;
                }
            }

            return result;
        }
        /// <summary>
        /// Executes the command with the passed parameters.
        /// </summary>
        /// <param name="context">currently not used.</param>
        /// <param name="parameters">currently not used.</param>
        protected override void OnExecute(object context, params object[] parameters)
        {            
            FdtTreeCtrl fdtTreeCtrl = null;
            FdtStructTreeCtrl fdtStruTreeCtrl = null;

            // Either tree window may be absent from the frame, so each control stays null unless
            // it is registered.
            if (uiFramework.ControlBarFrameDictionary.ContainsKey("FdtTree"))
            {
                fdtTreeCtrl = (uiFramework.ControlBarFrameDictionary["FdtTree"].Control as FdtTreeCtrl);
            }

            if (uiFramework.ControlBarFrameDictionary.ContainsKey("FdtStructTree"))
            {
                fdtStruTreeCtrl = (uiFramework.ControlBarFrameDictionary["FdtStructTree"].Control as FdtStructTreeCtrl);
            }

            if (fdtMediator == null)
            {
                throw new IllegalStateException();
            }

            if (fdtMediator.SyritiaFdtContainer.IsWorkInProgress)
            {
                return;
            }
            // While a tree label is being edited, copy goes to the text box as a Ctrl+C keystroke
            // instead of copying the device.
            if (uiFramework.FocusedFrameworkWindow.Control == fdtTreeCtrl)
            {
                if (fdtTreeCtrl.CurrentSelectedTreeNode.IsEditing)
                {
                    // The busy flag is neither checked nor set on this path, because only text is
                    // copied.
                    SendKeys.SendWait("^C");
                    return;
                }
            }
            else if (uiFramework.FocusedFrameworkWindow.Control == fdtStruTreeCtrl)
            {
                if (fdtStruTreeCtrl.CurrentSelectedTreeNode.IsEditing)
                {
                    SendKeys.SendWait("^C");
                    return;
                }
            }
            try
            {
                fdtMediator.SyritiaFdtContainer.IsWorkInProgress = true;
                // Only devices are copied; projects and channels are silently skipped.
                IDtmProxy dtmProxy = Utility.GetSelectedObject(fdtMediator.UIFramework.SelectedObject) as IDtmProxy;
                if (dtmProxy != null)
                {
                    fdtMediator.SyritiaFdtContainer.Copy(dtmProxy);
                }
            }
            catch (Exception exception)
            {
                // Rethrown with message and inner exception only.
                throw new Exception(exception.Message, exception.InnerException);
            }
            finally
            {
                fdtMediator.SyritiaFdtContainer.IsWorkInProgress = false;
            }
        }
        #endregion
    }
}
