using Syritia.Components;
using Syritia.Fdt.Container;
using System;
using System.Collections.Generic;

namespace Syritia.Fdt.Mediator.Commands
{
    /// <summary>
    /// Command to start the topology scan (for MFC FRAME).
    /// </summary>
    /// <remarks>Implements the COM object ISET_MENUITEMID_STRUCTURE_SCANTOPOLOGY. For ISET_MENUITEMID_STRUCTURE_CHANNELSCANTOPOLOGY see ChannelScanTopologyCommand class.</remarks>
    public class DeviceTopologyScan : AbstractBaseCommand
    {
        #region constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceTopologyScan"/> class.
        /// </summary>
        /// <param name="fdtMediator">The FDT mediator.</param>
        public DeviceTopologyScan(FdtMediator fdtMediator):
            base(fdtMediator)
        {
            // Must match the deactivated-menu entry name for this command.
            OriginalName = "Device.TopologyScan";
        }
        #endregion
        #region operations
        /// <summary>
        /// Provides a command state for structure child menu Topology Scan for the currently selected instance.
        /// </summary>
        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            string reason = string.Empty;
            IProjectNode projectNode = Utility.GetSelectedObject(fdtMediator.UIFramework.SelectedObject) as IProjectNode;
            IUiMenuManager menuManager = fdtMediator.SyritiaFdtContainer.MenuManager;

            IList<string> deactivatedCommands = this.FdtMediator.GetDeactivatedMenuEntriesforDtm(fdtMediator.GetProgId(projectNode));
            if (deactivatedCommands != null && deactivatedCommands.Contains(OriginalName))
            {
                // Command is deactivated
                return CommandStates.None;
            }

            IDtmProxy dtmProxy;
            // A selected channel is redirected to its parent device, because the scan is offered
            // and run on devices.
            if (projectNode is IFdtChannelProxy)
            {
                dtmProxy = projectNode.Parent as IDtmProxy;
                projectNode = projectNode.Parent;
            }
            else
            {
                dtmProxy = projectNode as IDtmProxy;
            }
            // Channel Scan Topology (IDtmFunctionFDT_TOPOLOGYSCAN) supported..., so here IDtmFunctionFDT_SCANTOPOLOGY is being used for checking is supported or not...
            if (dtmProxy != null && (!dtmProxy.IsCatalogObject))
            {
                IDictionary<UIMenuItemID, IUIMenuItem> menuItems = menuManager.GetFdtStdFunctionMenu(projectNode, true);
                if (menuItems == null)
                {
                    return CommandStates.None;
                }
                // Devices that support IDtm2 use the scan topology menu item; others need children
                // and use the channel scan item.
                if (dtmProxy.SupportsIDtm2)
                {
                    if (menuItems.ContainsKey(UIMenuItemID.EnumStructureScanTopology) && menuItems[UIMenuItemID.EnumStructureScanTopology].Enabled)
                    {
                        return CommandStates.Enabled;
                    }
                    return CommandStates.None;
                }
                else
                {
                    // Check if the children exists and then check the digital link is selected and then enable the menu
                    if ((dtmProxy.Children.Count > 0) && menuItems.ContainsKey(UIMenuItemID.EnumStructureChannelScanTopology) && (menuItems[UIMenuItemID.EnumStructureChannelScanTopology].Enabled))
                    {
						return CommandStates.Enabled;
                    }
                    return CommandStates.None;
                }
            }
            else
            {
                return CommandStates.None;
            }
        }
        /// <summary>
        /// Executes the command with the passed parameters.
        /// </summary>
        /// <param name="context">currently not used.</param>
        /// <param name="parameters">currently not used.</param>
        protected override void OnExecute(object context, params object[] parameters)
        {
            if (fdtMediator.SyritiaFdtContainer.IsWorkInProgress)
            {
                return;
            }
            try
            {
                fdtMediator.SyritiaFdtContainer.IsWorkInProgress = true;
                IProjectNode projectNode = Utility.GetSelectedObject(fdtMediator.UIFramework.SelectedObject) as IProjectNode;
                IDtmProxy dtmProxy;
                // Same channel-to-parent redirect as in the state check, so both act on the same
                // device.
                if (projectNode is IFdtChannelProxy)
                {
                    dtmProxy = projectNode.Parent as IDtmProxy;
                    projectNode = projectNode.Parent;
                }
                else
                {
                    dtmProxy = projectNode as IDtmProxy;
                }
                if (dtmProxy != null && (!dtmProxy.IsCatalogObject))
                {
                    if (dtmProxy.SupportsIDtm2)
                    {
                        // IDtm2 devices hand the whole scan to the container.
                        dtmProxy.SyritiaFdtContainer.StartTopologyScan(dtmProxy);
                    }
                    else
                    {
                        // Otherwise each child that is a channel is scanned as a channel; other
                        // children are skipped.
                        foreach (IProjectNode projectNodeChannel in dtmProxy.Children)
                        {
                            IFdtChannelProxy fdtChannelProxy = projectNodeChannel as IFdtChannelProxy;
                            if (fdtChannelProxy != null)
                            {
                                fdtChannelProxy.ScanChannelTopology();
                            }
                        }
                    }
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
