using Syritia.Components;
using Syritia.Fdt.Container;
using Syritia.Fdt.Mediator.Commands;
using Syritia.Fdt.UI;
using System;
using System.Collections.Generic;

namespace Syritia.Fdt.Mediator.Commands
{
    /// <summary>
    /// Command to upload all or only deviating parameters from selected device to the system (supported by structure tree).
    /// </summary>
    /// <remarks>Implements the COM object ISET_MENUITEMID_STRUCTURE_UPLOAD.</remarks>
    public class DeviceUploadCommand : AbstractBaseCommand
    {
        #region constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceUploadCommand"/> class.
        /// </summary>
        /// <param name="fdtMediator">The FDT mediator.</param>
        public DeviceUploadCommand(FdtMediator fdtMediator):
            base(fdtMediator)
        {
            OriginalName = "Device.Upload";
        }
        #endregion
        #region operations
        /// <summary>
        /// Provides a command state for structure child menu upload for the currently selected instance.
        /// The selected instance may be a project or a child.
        /// </summary>
        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            CommandStates result = CommandStates.None;
            string reason = string.Empty;
            IProjectNode projectNode = Utility.GetSelectedObject(fdtMediator.UIFramework.SelectedObject) as IProjectNode;

            IList<string> deactivatedCommands = this.FdtMediator.GetDeactivatedMenuEntriesforDtm(fdtMediator.GetProgId(projectNode));
            if (deactivatedCommands != null && deactivatedCommands.Contains(OriginalName))
            {
                // Command is deactivated
                return CommandStates.None;
            }

            // If Devices alone is marked for delete then operations on all the child nodes alone should be disabled.
            IVirtualNode virtualNode = Utility.GetSelectedObject(fdtMediator.UIFramework.SelectedObject) as IVirtualNode;
            if (virtualNode != null)
            {
                if (virtualNode.IsProjectNodeLinkDeleted)
                    return result;
            }

            if ((projectNode != null) && (projectNode.CanUpload(ref reason)))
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
                    projectNode.Upload();
                }
            }
            catch (Exception exception)
            {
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
