using Syritia.Components;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;
using Syritia.Fdt.Mediator.Commands;
using System;
using System.Collections.Generic;

namespace Syritia.Fdt.Mediator.Commands
{
    /// <summary>
    /// Command to invoke standard functions on a device (supported by structure tree). This command implements the functionality
    /// of the standard IDtm2.InvokeFunction. The different standard functions like offline parameter, online
    /// parameter ... are implemented by inherited commands with special standard function id set.
    /// </summary>
    internal class DeviceStdFunctionCommand : AbstractBaseCommand
    {
        #region fields
        /// <summary>
        /// Set by each derived constructor; the unknown default is overwritten there.
        /// </summary>
        protected ApplicationID stdFunctionID;
		#endregion
        #region properties
        /// <summary>
        /// Gets the standard application ID.
        /// </summary>
        /// <value>The standard function ID.</value>
        public ApplicationID ApplicationID
        {
            get { return stdFunctionID; }
        }
        #endregion
        #region constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceStdFunctionCommand"/> class.
        /// </summary>
        /// <param name="fdtMediator">The fdt mediator.</param>
        public DeviceStdFunctionCommand(FdtMediator fdtMediator):
            base(fdtMediator)
        {
            // A base instance keeps this default, which only finds a function if the device
            // exposes one for it.
            stdFunctionID = ApplicationID.notSet;
        }
        #endregion
        #region operations
        /// <summary>
        /// Provides a command state for structure child menu of standard function for the currently selected instance.
        /// </summary>
        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            string reason = string.Empty;
            IProjectNode projectNode = Utility.GetSelectedObject(fdtMediator.UIFramework.SelectedObject) as IProjectNode;
            IUiMenuManager menuManager = fdtMediator.SyritiaFdtContainer.MenuManager;
            IDtmProxy dtmProxy = projectNode as IDtmProxy;

            IList<string> deactivatedCommands = this.FdtMediator.GetDeactivatedMenuEntriesforDtm(fdtMediator.GetProgId(projectNode));
            if (deactivatedCommands != null && deactivatedCommands.Contains(OriginalName))
            {
                // Command is deactivated
                return CommandStates.None;
            }

            // Catalog entries never offer standard functions.
            if (dtmProxy != null && (!dtmProxy.IsCatalogObject))
            {
                // Its result is discarded; the call is kept only for any effect it has on the
                // device's function status read below.
                menuManager.GetFdtStdFunctionMenu(projectNode, true);
                if (dtmProxy.Functions != null)
                {
                    // A device that lacks this function leaves the command disabled.
                    IDtmStandardFunction dtmStandardFunction = dtmProxy.Functions.GetStandardFunction(this.stdFunctionID);
                    if (dtmStandardFunction != null)
                    {
                        if (dtmStandardFunction.DtmFunctionStatus.Enabled)
                        {
                            return CommandStates.Enabled;
                        }
                        else
                        {
                            return CommandStates.None;
                        }
                    }
                }
            }

            return CommandStates.None;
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
                IProjectNode projectNode = (Utility.GetSelectedObject(fdtMediator.UIFramework.SelectedObject) as IProjectNode);
                IDtmProxy dtmProxy = projectNode as IDtmProxy;
                // A selection that is not a device, or a device with no function list, does
                // nothing.
                if (dtmProxy != null && dtmProxy.Functions != null)
                {
                    IDtmStandardFunction dtmStandardFunction = dtmProxy.Functions.GetStandardFunction(this.stdFunctionID);
                    if (dtmStandardFunction != null)
                    {
                        dtmProxy.InvokeFunction(dtmStandardFunction);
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
