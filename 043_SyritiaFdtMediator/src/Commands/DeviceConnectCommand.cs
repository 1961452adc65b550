using Syritia.Components;
using Syritia.Fdt.Container;
using Syritia.Fdt.Mediator.Commands;
using System;
using System.Collections.Generic;
using Syritia.Fdt.UI.Controls;

namespace Syritia.Fdt.Mediator.Commands
{
    /// <summary>
    /// Command to connect the selected device (supported by structure tree).
    /// </summary>
    /// <remarks>Implements the COM object ISET_MENUITEMID_STRUCTURE_CONNECT.</remarks>
    public partial class DeviceConnectCommand : AbstractBaseCommand
    {
        #region fields
        /// <summary>
        /// Shown while connecting; the progress handlers update and close it.
        /// </summary>
        private ProgressForm progressForm;
        #endregion fields
        #region constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceConnectCommand"/> class.
        /// </summary>
        /// <param name="fdtMediator">The fdt mediator.</param>
        public DeviceConnectCommand(FdtMediator fdtMediator):
            base(fdtMediator)
        {
            // Must match the deactivated-menu entry name for this command.
            this.OriginalName = "Device.Connect";
        }
        #endregion
        #region operations
        /// <summary>
        /// Provides a command state for structure child menu connect for the currently selected instance.
        /// </summary>
        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            CommandStates result = CommandStates.None;


            // If Devices alone is marked for delete then operations on all the child nodes alone should be disabled.
            IVirtualNode virtualNode = Utility.GetSelectedObject(this.fdtMediator.UIFramework.SelectedObject) as IVirtualNode;
            // A node whose project link is deleted never offers connect.
            if (virtualNode != null)
            {
                if (virtualNode.IsProjectNodeLinkDeleted)
                    return result;
            }

            IProjectNode projectNode = Utility.GetSelectedObject(this.fdtMediator.UIFramework.SelectedObject) as IProjectNode;
            
            if (projectNode != null)
            {
                // A device can switch connect off through its deactivated menu entries.
                IList<string> deactivatedCommands = this.FdtMediator.GetDeactivatedMenuEntriesforDtm(fdtMediator.GetProgId(projectNode));
                if (deactivatedCommands != null && deactivatedCommands.Contains(OriginalName))
                {
                    // Command is deactivated
                    return CommandStates.None;
                }

                IDtmProxy dtmProxy = projectNode as IDtmProxy;
                // Catalog entries are templates, not devices in the project, so they cannot
                // connect.
                if (dtmProxy != null && (!dtmProxy.IsCatalogObject))
                {
					// The container's menu manager decides whether connect is enabled; the item's
					// absence leaves it disabled.
					IDictionary<UIMenuItemID, IUIMenuItem> items = dtmProxy.SyritiaFdtContainer.MenuManager.GetFdtStdFunctionMenu(dtmProxy, true);
					if (items != null && items.ContainsKey(UIMenuItemID.EnumStructureConnect))
					{
                        result = items[UIMenuItemID.EnumStructureConnect].Enabled ? CommandStates.Enabled : CommandStates.None;
					}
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
            // Ignored while another container operation is running.
            if (this.fdtMediator.SyritiaFdtContainer.IsWorkInProgress)
            {
                return;
            }
            IProjectNode projectNode = Utility.GetSelectedObject(this.fdtMediator.UIFramework.SelectedObject) as IProjectNode;
            if (projectNode != null)
            {
                try
                {
                    // The flag is set on the node's own container, while the busy check above
                    // reads the mediator's container.
                    projectNode.SyritiaFdtContainer.IsWorkInProgress = true;
                    this.Connect(projectNode);
                }
                finally
                {
                    projectNode.SyritiaFdtContainer.IsWorkInProgress = false;
                }
            }
        }

        /// <summary>
        /// Handles the FDT container connection progress changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="Syritia.Fdt.Container.ProgressChangedEventArgs"/> instance containing the event data.</param>
        private void syritiaFdtContainer_ConnectionProgressChanged(Object sender, ProgressChangedEventArgs e)
        {
            // Progress events can arrive while no form is shown; they are dropped then.
            if (this.progressForm == null)
            {
                return;
            }
            string title = this.FdtMediator.CommonResourceService.GetString("Device.Connect@FDTResources");
            this.progressForm.UpdateProgress(title, "", e.NodeName, e.Percent);
        }

        /// <summary>
        /// Handles the FDT container connection progress ended.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="Syritia.Fdt.Container.ProgressChangedEventArgs"/> instance containing the event data.</param>
        private void syritiaFdtContainer_ConnectionProgressEnded(Object sender, ProgressChangedEventArgs e)
        {
            string title = this.FdtMediator.CommonResourceService.GetString("Device.Connect@FDTResources");
            // The bar is reset to empty before the form closes.
            this.progressForm.UpdateProgress(title, "", "", 0);
            this.progressForm.EndDisplay();

            ISyritiaFdtContainer syritiaFdtContainer = sender as ISyritiaFdtContainer;
            if (syritiaFdtContainer != null)
            {
                // Both handlers are removed once it ends, so a later connect does not report
                // progress twice.
                syritiaFdtContainer.ProgressChanged -= new EventHandler<ProgressChangedEventArgs>(this.syritiaFdtContainer_ConnectionProgressChanged);
                syritiaFdtContainer.ProgressEnded -= new EventHandler<ProgressChangedEventArgs>(this.syritiaFdtContainer_ConnectionProgressEnded);
            }
        }
        #endregion
    }
}
