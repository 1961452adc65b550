using Syritia.Components;
using Syritia.Fdt.Container;
using Syritia.Fdt.Mediator.Commands;
using Syritia.Fdt.UI;
using System;
using System.Collections.Generic;

namespace Syritia.Fdt.Mediator.Commands
{
    /// <summary>
    /// Command to stop an ongoing download of the selected device (supported by structure tree).
    /// </summary>
    /// <remarks>Implements the COM object ISET_MENUITEMID_STRUCTURE_ABORT.</remarks>
    public class DeviceAbortCommand : AbstractBaseCommand
    {
        #region constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceAbortCommand"/> class.
        /// </summary>
        /// <param name="fdtMediator">The FDT mediator.</param>
        public DeviceAbortCommand(FdtMediator fdtMediator):
            base(fdtMediator)
        {
            // Matched against the deactivated menu entries, so the text must stay as is.
            OriginalName = "Device.Abort";
        }
        #endregion
        #region operations
        /// <summary>
        ///  Provides a command state for structure child menu Abort for the currently selected instance.
        ///  The selected instance may be a project or a child.
        /// </summary>
        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            IProjectNode projectNode;
            string reason = string.Empty;
            CommandStates result = CommandStates.None;

            // Menu "Device - Abort" must not be enabled while "Device - Disconnect" is disabled.
            // So same method is being followed for disabling the menu if FDT commands are disabled.
            projectNode = Utility.GetSelectedObject(fdtMediator.UIFramework.SelectedObject) as IProjectNode;
            // Runs before the null check, so the prog id lookup may receive a null node.
            IList<string> deactivatedCommands = this.FdtMediator.GetDeactivatedMenuEntriesforDtm(fdtMediator.GetProgId(projectNode));
            if (deactivatedCommands != null && deactivatedCommands.Contains(OriginalName))
            {
                // Command is deactivated
                return CommandStates.None;
            }

            // If Devices alone is marked for delete then operations on all the child nodes alone should be disabled.
            IVirtualNode virtualNode = Utility.GetSelectedObject(fdtMediator.UIFramework.SelectedObject) as IVirtualNode;
            // A node whose project link is marked deleted keeps abort disabled even if the device
            // could abort.
            if (virtualNode != null)
            {
                if (virtualNode.IsProjectNodeLinkDeleted)
                    return result;
            }

            if (projectNode != null)
            {
                if (projectNode.CanAbort(ref reason))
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
                    // Abort runs with the busy flag set, so other commands stay blocked until it
                    // returns.
                    projectNode.Abort();
                }
            }
            catch (Exception exception)
            {
                // Rethrown with message and inner exception only; the original stack trace is
                // dropped.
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
