using Syritia.Components;
using Syritia.Fdt.Container;
using Syritia.Fdt.Mediator.Commands;
using Syritia.Fdt.UI;
using System;
using System.Collections.Generic;

namespace Syritia.Fdt.Mediator.Commands
{
    /// <summary>
    /// Command to download all or only modified parameters to selected device (supported by structure tree).
    /// </summary>
    /// <remarks>Implements the COM object ISET_MENUITEMID_STRUCTURE_DOWNLOAD.</remarks>
    public class DeviceDownloadCommand : AbstractBaseCommand
    {
        #region constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceDownloadCommand"/> class.
        /// </summary>
        /// <param name="fdtMediator">The FDT mediator.</param>
        public DeviceDownloadCommand(FdtMediator fdtMediator):
            base(fdtMediator)
        {
            // Must match the deactivated-menu entry name for this command.
            OriginalName = "Device.Download";
        }
        #endregion
        #region operations
        /// <summary>
        /// Provides a command state for structure child menu download for the currently selected instance.
        /// The selected instance may be a project or a child.
        /// </summary>
        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            CommandStates result = CommandStates.None;


            IProjectNode projectNode = Utility.GetSelectedObject(fdtMediator.UIFramework.SelectedObject) as IProjectNode;
            // Checked before the null test, so the prog id lookup may receive a null node.
            IList<string> deactivatedCommands = this.FdtMediator.GetDeactivatedMenuEntriesforDtm(fdtMediator.GetProgId(projectNode));
            if (deactivatedCommands != null && deactivatedCommands.Contains(OriginalName))
            {
                // Command is deactivated
                return CommandStates.None;
            }

            // If Devices alone is marked for delete then operations on all the child nodes alone should be disabled.
            IVirtualNode virtualNode = Utility.GetSelectedObject(fdtMediator.UIFramework.SelectedObject) as IVirtualNode;
            // A node whose project link is deleted never offers download.
            if (virtualNode != null)
            {
                if (virtualNode.IsProjectNodeLinkDeleted)
                    return result;
            }

            string reason = string.Empty;
            // The node decides whether download is possible; the reason text is not shown.
            if ((projectNode != null) && (projectNode.CanDownload(ref reason)))
            {
                result = CommandStates.Enabled;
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
            if (fdtMediator.SyritiaFdtContainer.IsWorkInProgress)
            {
                return;
            }
            try
            {
                fdtMediator.SyritiaFdtContainer.IsWorkInProgress = true;
                IProjectNode projectNode = Utility.GetSelectedObject(fdtMediator.UIFramework.SelectedObject) as IProjectNode;
                if (projectNode != null)
                {
                    projectNode.Download();
                }
            }
            catch (Exception exception)
            {
                // Rethrown with message and inner exception only; the original stack trace is
                // lost.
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
