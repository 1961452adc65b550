using Syritia.Components;
using Syritia.Fdt.Container;
using Syritia.Fdt.Mediator.Commands;
using Syritia.Fdt.UI;
using Syritia.Fdt.UI.Controls;
using System;
using System.Collections.Generic;

namespace Syritia.Fdt.Mediator.Commands
{
    /// <summary>
    /// Command to add a new child instance to a device (DTM) on structure tree.
    /// The state of the command must be checked and sometimes it is also necessary to show a
    /// dialog to select a device from a catalog. 
    /// This will be done by the element selection service.
    /// </summary>
    /// <remarks>Implements the COM object ISET_MENUITEMID_EDIT_ADD_DM.</remarks>
    public class EditAddCommand : AbstractBaseCommand
    {
        #region constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="EditAddCommand"/> class.
        /// </summary>
        /// <param name="fdtMediator">The FDT mediator.</param>
        public EditAddCommand(FdtMediator fdtMediator):
            base(fdtMediator)
        {
            // OriginalName is matched against the per-device list of deactivated menu entries, so
            // it must keep this exact text.
            OriginalName = "Edit.Add";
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

            // Anything that is not a project node (including nothing selected) leaves the command
            // unavailable.
            projectNode = Utility.GetSelectedObject(fdtMediator.UIFramework.SelectedObject) as IProjectNode;
            if (projectNode != null)
            {
                // only add a DTM if parent can add any device
                if (projectNode.CanAddAny(ref reason))
                {
                    // only add a DTM if no fatal error has occurred while loading the DtmProxy.
                    IDtmProxy dtmProxy = projectNode as IDtmProxy;

                    // A device can switch this command off by prog id even when the parent could
                    // add a child.
                    IList<string> deactivatedCommands = this.FdtMediator.GetDeactivatedMenuEntriesforDtm(fdtMediator.GetProgId(projectNode));
                    if (deactivatedCommands != null && deactivatedCommands.Contains(OriginalName))
                    {
                        // Command is deactivated
                        return CommandStates.None;
                    }

                    // Projects are never blocked by a fatal error here; only a device whose proxy
                    // failed to load is.
                    if ((dtmProxy != null) && (!(dtmProxy is IProject) && (dtmProxy.DtmState == DtmState.FatalError)))
                    {
                        return CommandStates.None;
                    }

                    return CommandStates.Enabled;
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
            // Every later step dereferences the mediator, so a missing one is reported as a state
            // error instead of a null reference.
            if (fdtMediator == null)
            {
                throw new IllegalStateException();
            }

            // Only one container operation at a time; a second click while busy is silently
            // ignored.
            if (fdtMediator.SyritiaFdtContainer.IsWorkInProgress)
            {
                return;
            }
            try
            {
                // The finally block clears this flag on every exit path, including the early
                // returns below.
                fdtMediator.SyritiaFdtContainer.IsWorkInProgress = true;
                IProjectNode projectNode = Utility.GetSelectedObject(fdtMediator.UIFramework.SelectedObject) as IProjectNode;
                if (projectNode != null)
                {
                    ISyritiaFdtContainer syritiaFdtContainer = projectNode.SyritiaFdtContainer;

                    if (syritiaFdtContainer == null)
                    {
                        throw new ArgumentNullException("syritiaFdtContainer");
                    }
                    string reason = string.Empty;

                    // The state check may be stale by the time the command runs, so the add rule
                    // is checked again.
                    if (!projectNode.CanAddAny(ref reason))
                    {
                        return;
                    }

                    // try to get a special selection service
                    IDtmSelectionService dtmSelectionService = this.FdtMediator.Site.GetService(typeof(IDtmSelectionService)) as IDtmSelectionService;
                    // Without a host-supplied selection service the built-in one is used, so
                    // selection always has a service.
                    if (dtmSelectionService == null)
                    {
                        dtmSelectionService = new OriginalDtmSelectionService();
                    }

                    IDtmSelectionService selectionService = dtmSelectionService;
                    // Projects and channels take children directly; a device can only host
                    // children through one of its channels.
                    if (projectNode is IProject)
                    {
                        // if a project project node is the base for a child add we can show all child catalog members
                        IDtmProxy selectedDtmNode = selectionService.SelectDtm(syritiaFdtContainer, projectNode);
                        if (selectedDtmNode == null)
                        {
                            return;
                        }
                        syritiaFdtContainer.AddChild(projectNode as IProject, selectedDtmNode);
                    }
                    else if (projectNode is IFdtChannelProxy)
                    {
                        // if a channel project node is the base for a child add we can show all child catalog members
                        IDtmProxy selectedDtmNode = selectionService.SelectDtm(syritiaFdtContainer, projectNode);
                        if (selectedDtmNode == null)
                        {
                            return;
                        }
                        syritiaFdtContainer.AddChild(projectNode as IFdtChannelProxy, selectedDtmNode);
                    }
                    else
                    {
                        IDtmProxy dtmProxy = projectNode as IDtmProxy;
                        // Repeats the fatal-error rule from the state check, since the selection
                        // may have changed since then.
                        if ((dtmProxy != null) && (dtmProxy.DtmState == DtmState.FatalError))
                        {
                            return;
                        }

                        IList<IFdtChannelProxy> channelProxys = new List<IFdtChannelProxy>();
                        foreach (IProjectNode child in projectNode.Children)
                        {
                            IFdtChannelProxy channelProxy = child as IFdtChannelProxy;
                            if (channelProxy != null)
                            {
                                channelProxys.Add(channelProxy);
                            }
                        }
                        // A device with no channel children gets nothing added and no dialog
                        // shown.
                        if (channelProxys.Count > 0)
                        {
                            IFdtChannelProxy selectedChildHostProjectNode;
                            // if no selectable child hosts are available we dont need a selecdtion or existing child hosts is only one we can select it,
                            if (channelProxys.Count == 1)
                            {
                                selectedChildHostProjectNode = channelProxys[0];
                            }
                            else
                            {
                                // With two or more channels the user picks one; a cancelled dialog
                                // returns null and ends the command.
                                selectedChildHostProjectNode = new FdtChannelProxySelection().ShowFdtChannelProxySelection(channelProxys, fdtMediator.MainWinHandle);
                            }
                            if (selectedChildHostProjectNode != null)
                            {
                                IDtmProxy selectedDtmNode = selectionService.SelectDtm(syritiaFdtContainer, selectedChildHostProjectNode);
                                if (selectedDtmNode == null)
                                {
                                    return;
                                }
                                syritiaFdtContainer.AddChild(selectedChildHostProjectNode, selectedDtmNode);
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                // Only the message and inner exception are kept; the caught exception's own type
                // and stack trace are lost.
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
