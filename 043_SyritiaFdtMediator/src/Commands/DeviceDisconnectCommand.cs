using Syritia.Components;
using Syritia.Fdt.Container;
using Syritia.Fdt.Mediator.Commands;
using System;
using System.Collections.Generic;
using Syritia.Fdt.UI.Controls;

namespace Syritia.Fdt.Mediator.Commands
{
    /// <summary>
    /// Command to disconnect all connected devices (supported by structure tree).
    /// </summary>
    /// <remarks>Implements the COM object ISET_MENUITEMID_STRUCTURE_DISCONNECT.</remarks>
    public partial class DeviceDisconnectCommand : AbstractBaseCommand
    {
        #region fields
        /// <summary>
        /// Shown while disconnecting; the progress handlers update and close it.
        /// </summary>
        private ProgressForm progressForm;
        #endregion fields
        #region constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceDisconnectCommand"/> class.
        /// </summary>
        /// <param name="fdtMediator">The FDT mediator.</param>
        public DeviceDisconnectCommand(FdtMediator fdtMediator):
            base(fdtMediator)
        {
            // Must match the deactivated-menu entry name for this command.
            OriginalName = "Device.Disconnect";
        }
        #endregion
        #region operations
        /// <summary>
        /// Provides a command state for structure child menu disconnect for the currently selected instance.
        /// </summary>
        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            CommandStates result = CommandStates.None;


            // If Devices alone is marked for delete then operations on all the child nodes alone should be disabled.
            IVirtualNode virtualNode = Utility.GetSelectedObject(this.fdtMediator.UIFramework.SelectedObject) as IVirtualNode;
            // A node whose project link is deleted never offers disconnect.
            if (virtualNode != null)
            {
                if (virtualNode.IsProjectNodeLinkDeleted)
                    return result;
            }

            IProjectNode projectNode = Utility.GetSelectedObject(this.fdtMediator.UIFramework.SelectedObject) as IProjectNode;
            if (projectNode != null)
            {
                IDtmProxy dtmProxy = projectNode as IDtmProxy;
                // A device can switch disconnect off through its deactivated menu entries.
                IList<string> deactivatedCommands = this.FdtMediator.GetDeactivatedMenuEntriesforDtm(fdtMediator.GetProgId(projectNode));
                if (deactivatedCommands != null && deactivatedCommands.Contains(OriginalName))
                {
                    // Command is deactivated
                    return CommandStates.None;
                }

                // Catalog entries are never connected, so disconnect is offered only for project
                // devices.
                if (dtmProxy != null && (!dtmProxy.IsCatalogObject))
                {
					// Enablement comes from the container's disconnect menu item; its absence
					// leaves the command disabled.
					IDictionary<UIMenuItemID, IUIMenuItem> items = dtmProxy.SyritiaFdtContainer.MenuManager.GetFdtStdFunctionMenu(dtmProxy, true);
					if (items != null && items.ContainsKey(UIMenuItemID.EnumStructureDisconnect))
					{
                        result = items[UIMenuItemID.EnumStructureDisconnect].Enabled ? CommandStates.Enabled : CommandStates.None;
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
                    // Set and cleared on the node's container, not the mediator's container read
                    // above.
                    projectNode.SyritiaFdtContainer.IsWorkInProgress = true;
                    this.DisconnectAll(projectNode);
                }
                finally
                {
                    projectNode.SyritiaFdtContainer.IsWorkInProgress = false;
                }
            }
        }

        /// <summary>
        /// Handles the FDT container disconnection progress changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="Syritia.Fdt.Container.ProgressChangedEventArgs"/> instance containing the event data.</param>
        private void syritiaFdtContainer_DisconnectionProgressChanged(Object sender, ProgressChangedEventArgs e)
        {
            // Events arriving with no form shown are dropped.
            if (this.progressForm == null)
            {
                return;
            }
            string title = this.FdtMediator.CommonResourceService.GetString("Device.Disconnect@FDTResources");
            this.progressForm.UpdateProgress(title, "", e.NodeName, e.Percent);
        }

        /// <summary>
        /// Handles the FDT container disconnection progress ended.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="Syritia.Fdt.Container.ProgressChangedEventArgs"/> instance containing the event data.</param>
        private void syritiaFdtContainer_DisconnectionProgressEnded(Object sender, ProgressChangedEventArgs e)
        {
            string title = this.FdtMediator.CommonResourceService.GetString("Device.Disconnect@FDTResources");
            // The bar is reset before the form closes.
            this.progressForm.UpdateProgress(title, "", "", 0);
            this.progressForm.EndDisplay();

            ISyritiaFdtContainer syritiaFdtContainer = sender as ISyritiaFdtContainer;
            if (syritiaFdtContainer != null)
            {
                // Unsubscribing here stops repeated disconnects from stacking handlers.
                syritiaFdtContainer.ProgressChanged -= new EventHandler<ProgressChangedEventArgs>(this.syritiaFdtContainer_DisconnectionProgressChanged);
                syritiaFdtContainer.ProgressEnded -= new EventHandler<ProgressChangedEventArgs>(this.syritiaFdtContainer_DisconnectionProgressEnded);
            }
        }
        #endregion
    }
}
