/*
 * Builds the right-click menus for nodes of an FDT project tree and handles the clicks on their
 * entries. ContextMenu picks the sections from the node type: project, channel, DTM or virtual
 * folder. It moves each section's items into one FdtContextMenu through AddSection. Each entry's
 * Enabled state combines three inputs: the mediator's list of deactivated entries for the node's
 * ProgId, the authorization service's rights, and the node's own Can… checks. The click handlers
 * act on currentContext, which is the node the menu was last built for. For DTM nodes,
 * standardFunctionTable links the fixed standard entries to the standard functions the DTM
 * declares, so the dynamic pass updates those entries instead of adding duplicates.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Resources;
using System.Diagnostics;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using Syritia.Components;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;
using Syritia.Fdt.UI.Controls;
using Syritia.Fdt.UI.Wrapper;
using Syritia.Fdt.Util;
using Syritia.Fdt.UI;
using Syritia.Fdt.Mediator;
using System.Windows;
using IDtmOnlineCompare = Syritia.Fdt.Container.XmlWrapper.IDtmOnlineCompare;
using UIApplicationID = Syritia.Fdt.UI.Controls.UIApplicationID;
using ProgressChangedEventArgs = Syritia.Fdt.Container.ProgressChangedEventArgs;
using Syncfusion.Windows.Forms.Tools;
using IDtm = Jigfdt.Fdt100.IDtm;
using Syritia.UIFramework;

namespace Syritia.Internal.Fdt.UI
{
    /// <summary>
    /// A ContextMenuManager manages the display of context menues with FDT standard
    /// context menu entries.
    /// </summary>
	public partial class ContextMenuManager
	{
        /// <summary>
        /// Backing delegate for FdtChannelProxySelectionRequired. The add accessor keeps it to at
        /// most one subscriber, so OnFdtChannelProxySelectionRequired can return that subscriber's
        /// single answer.
        /// </summary>
        private FdtChannelProxySelectionRequiredEventHandler fdtChannelProxySelectionRequired;
        #region public
        /// <summary>
        /// Asks the one subscriber to choose a channel when a DTM or paste target offers several
        /// usable channels. The handler's return value becomes the chosen channel proxy.
        /// </summary>
        public event FdtChannelProxySelectionRequiredEventHandler FdtChannelProxySelectionRequired 
        {
            add 
            {
                // A second subscription throws EventCanOnlyBeAccessOnceException while one is
                // attached. Once the handler has been removed and the delegate is null again, a
                // new handler can subscribe.
                if(fdtChannelProxySelectionRequired != null) 
                {
                    throw new EventCanOnlyBeAccessOnceException("FdtChannelProxySelectionRequired");
                }
                fdtChannelProxySelectionRequired += value;
            }
            remove 
            {
                fdtChannelProxySelectionRequired -= value;
            }
        }
        
        /// <summary>
        /// Takes the resource manager, the TreeViewAdv and the control itself from the tree
        /// control. All three are read-only for the manager's lifetime, so one manager serves one
        /// tree.
        /// </summary>
        public ContextMenuManager(IFdtTreeCtrl fdtTreeControl)
        {
            // Starts empty. CreateFdtStdFunctionMenu refills it on each DTM menu build, and
            // CreateDtmFunctionContextMenu clears it again.
            standardFunctionTable = new Dictionary<ApplicationID, FdtMenuItem>(5);
            this.resourceManager = fdtTreeControl.TreeCtrlResManager;
            this.fdtTree = fdtTreeControl.FdtTree;
            this.treeCtrl = fdtTreeControl;
        }
        #endregion public

        #region protected
        #region methods
        #region construct context menu

        /// <summary>
        /// returns the context menu for a context
        /// </summary>
        /// <param name="projectNode"> context</param>
        public FdtContextMenu ContextMenu(IProjectNode projectNode, IAuthorizationService authorizationService)
        {
            // The tree control is cast to Control, and its Site is queried for services. The
            // control must therefore be sited before any menu is built, or this line throws a
            // NullReferenceException.
            this.mediatorDeactivedMenuEntryList = (IFdtMediatorDeactivatedMenuEntry)((Control)treeCtrl).Site.GetService(typeof(IFdtMediatorDeactivatedMenuEntry));
            FdtContextMenu ctxMenu;
            // The negative topology scan list is read from configuration only on the first call
            // and cached in the field. Later menus reuse it, so configuration changes made after
            // that are not picked up by this manager.
            if (negativeTopologyScanList == null)
            {
                negativeTopologyScanList = new List<string>(0);
                ISyritiaConfigurationService configService = (ISyritiaConfigurationService)((Control)treeCtrl).Site.GetService(typeof(ISyritiaConfigurationService));
                // The configuration entry is cast to an array of
                // FdtNegativeTopologyScanConfiguration. A null result leaves the cached list
                // empty, so no DTM is excluded from topology scanning.
                Syritia.Fdt.Mediator.FdtNegativeTopologyScanConfiguration[] configItems = (Syritia.Fdt.Mediator.FdtNegativeTopologyScanConfiguration[])configService.ReadConfiguration("Syritia.Fdt.Mediator.NegativeTopologyScanList");
                if (configItems != null)
                {
                    foreach (Syritia.Fdt.Mediator.FdtNegativeTopologyScanConfiguration item in configItems)
                    {
                        negativeTopologyScanList.Add(item.ProgId);
                    }
                }
            }

            // Stored before building so the click handlers, which run later, act on the node this
            // menu was built for. Building a menu for another node silently retargets them.
            currentContext = projectNode;
            // A null node, or a node type without a case, yields an empty menu rather than null.
            ctxMenu = new FdtContextMenu();
            if (projectNode != null) {
                NodeType nodeType = projectNode.GetNodeType();

                switch (nodeType) {
                    case NodeType.DTM:
                        IDtmProxy currentDtmProxy = projectNode as IDtmProxy;
                        // In this branch the node is used as an IDtmProxy without a null check.
                        // The DTM node type is expected to always be carried by a DTM proxy.
                        this.menuManager = currentDtmProxy.SyritiaFdtContainer.MenuManager;
                        this.stdFunctionsTable = menuManager.GetFdtStdFunctionMenu(currentDtmProxy, false);
                        if (currentDtmProxy != null)
                        {
                            if (currentDtmProxy.Functions == null)
                            {
                                // Functions are loaded lazily. Initializing them here lets
                                // CreateDynamicFdtFunctionContextMenu find them already present.
                                currentDtmProxy.InitializeFunction();
                            }
                        }

                        // The virtual-folder add/remove section exists only in the structure tree,
                        // and it always comes first in the menu.
                        if (treeCtrl is Syritia.Fdt.UI.Controls.FdtStructTreeCtrl)
                        {
                            Menu virtMenuItemCollection = CreateBaseVirtualMenu(projectNode, treeCtrl.CurrentSelectedTreeNode, authorizationService);
                            AddSection(ctxMenu, virtMenuItemCollection);
                        }
                        // The order of sections matters beyond layout. CreateFdtStdFunctionMenu
                        // fills standardFunctionTable, CreateDynamicFdtFunctionContextMenu looks
                        // standard functions up in it, and CreateDtmFunctionContextMenu clears it.
                        // Swapping these calls would make the dynamic pass add duplicate standard
                        // entries.
                        Menu baseMenuItemCollection = CreateBaseContextMenu(projectNode, authorizationService);
                        AddSection(ctxMenu, baseMenuItemCollection);
                        Menu baseStdFnMenu = CreateFdtStdFunctionMenu(projectNode, authorizationService);
                        AddSection(ctxMenu, baseStdFnMenu);

                        Menu dynMenuItemCollection = CreateDynamicFdtFunctionContextMenu(currentDtmProxy);
                        AddSection(ctxMenu, dynMenuItemCollection);

                        Menu dtmCtxMenu = CreateDtmFunctionContextMenu(currentDtmProxy);
                        AddSection(ctxMenu, dtmCtxMenu);
                        break;

                    // A channel node gets the optional virtual section followed by its own
                    // add/paste/rename/scan section.
                    case NodeType.CHANNEL_PROXY:
                        if (treeCtrl is Syritia.Fdt.UI.Controls.FdtStructTreeCtrl)
                        {
                            Menu virtMenuItemCollection = CreateBaseVirtualMenu(projectNode, treeCtrl.CurrentSelectedTreeNode, authorizationService);
                            AddSection(ctxMenu, virtMenuItemCollection);
                        }
                        AddSection(ctxMenu, CreateChannelContextMenu(projectNode, authorizationService));
                        break;

                    // A project root gets the optional virtual section followed by the project's
                    // edit and connect-all entries.
                    case NodeType.PROJECT:
                        if (treeCtrl is Syritia.Fdt.UI.Controls.FdtStructTreeCtrl)
                        {
                            Menu virtMenuItemCollection = CreateBaseVirtualMenu(projectNode, treeCtrl.CurrentSelectedTreeNode, authorizationService);
                            AddSection(ctxMenu, virtMenuItemCollection);
                        }
                        AddSection(ctxMenu, CreateProjectContextMenu(projectNode, authorizationService));
                        break;

                    // A virtual folder gets the optional virtual section followed by a rename-only
                    // section.
                    case NodeType.ABSTRACT_VIRTUAL:
                        if (treeCtrl is Syritia.Fdt.UI.Controls.FdtStructTreeCtrl)
                        {
                            Menu virtMenuItemCollection = CreateBaseVirtualMenu(projectNode, treeCtrl.CurrentSelectedTreeNode, authorizationService);
                            AddSection(ctxMenu, virtMenuItemCollection);
                        }
                        AddSection(ctxMenu, CreateVirtualContextMenu(projectNode));
                        break;
                    default:
                        break;
                }
            }
            return ctxMenu;
        }

        /// <summary>
        /// Appends the items of a section to the menu. They are moved, not merged: Mono's MergeMenu
        /// appends plain copies, which lose the FdtMenuItem's tag and the states that the DTM's
        /// functions set on the standard entries afterwards, and send their clicks from the copy.
        /// </summary>
        private static void AddSection(Menu menu, Menu section)
        {
            if (section != null)
            {
                // The items are copied into an array and the section is cleared before AddRange.
                // Each item therefore leaves its section before it joins the target menu, and no
                // collection is changed while it is enumerated.
                MenuItem[] items = new MenuItem[section.MenuItems.Count];
                section.MenuItems.CopyTo(items, 0);
                section.MenuItems.Clear();
                menu.MenuItems.AddRange(items);
            }
        }

        /// <summary>
        /// This method is called when a channel support more than one DTM to be put on.
        /// May be overridden by application to specify the channel to DTM relation.
        /// </summary>
        /// <param name="arg">contains all channels which support the DTM</param>
        protected virtual IFdtChannelProxy OnFdtChannelProxySelectionRequired(FdtChannelProxySelectionRequiredEventArgs arg)
        {
            // With a subscriber, its answer is returned unchanged. A null answer makes both
            // callers skip the add or paste.
            if (fdtChannelProxySelectionRequired != null)
            {
                return fdtChannelProxySelectionRequired(this, arg);
            }
            // Without a subscriber, the first usable channel is taken. Both callers reach this
            // method only when the list holds at least two channels, so index 0 always exists.
            return arg.UsableFdtChannelProxies[0];
        }

        /// <summary>
        /// Adds a DTM under the selected node. Projects and channels take it directly, while any
        /// other node, such as a DTM, first resolves one of its child channels. The new DTM always
        /// comes from AddDTMSelectionDialog, and nothing changes unless the dialog returns OK.
        /// </summary>
        private void OnAddClicked(Object sender, EventArgs args)
        {
            TreeNodeAdv currentSelectedTreeNode = treeCtrl.CurrentSelectedTreeNode;
            if (currentSelectedTreeNode != null)
            {
                // The selected tree node must carry a project node in its Tag. Any other tag
                // aborts the add with an exception instead of silently doing nothing.
                IProjectNode parent = currentSelectedTreeNode.Tag as IProjectNode;
                if (parent == null)
                {
                    throw new ArgumentNullException("parent");
                }
                ISyritiaFdtContainer container = parent.SyritiaFdtContainer;
                if (container == null)
                {
                    throw new ArgumentNullException("syritiaFdtContainer");
                }

                // For a project parent the DTM is added directly at project level, with no channel
                // involved.
                if (parent is IProject)
                {
                    AddDTMSelectionDialog addDtmSelectionDialog = new AddDTMSelectionDialog(container, parent);
                    addDtmSelectionDialog.ShowDialog();
                    if (addDtmSelectionDialog.DialogResult == DialogResult.OK)
                    {
                        // A clone of the dialog's selection is inserted, so the dialog's own
                        // instance never becomes part of the project.
                        IDtmProxy dtmProxy = addDtmSelectionDialog.SelectedDtm.Clone() as IDtmProxy;
                        // Tree updates are suspended while the container adds the child. They are
                        // resumed with the new proxy passed along. Without the suspend, the tree
                        // would redraw for each intermediate change during AddChild.
                        treeCtrl.SuspendUpdateTree(true, null);
                        container.AddChild((IProject)parent, dtmProxy);
                        treeCtrl.SuspendUpdateTree(false, dtmProxy);
                    }
                }

                else if (parent is IFdtChannelProxy)
                {
                    AddDTMSelectionDialog addDtmSelectionDialog = new AddDTMSelectionDialog(container, parent);
                    addDtmSelectionDialog.ShowDialog();
                    if (addDtmSelectionDialog.DialogResult == DialogResult.OK)
                    {
                        IDtmProxy dtmProxy = addDtmSelectionDialog.SelectedDtm.Clone() as IDtmProxy;
                        this.treeCtrl.FdtTree.UseWaitCursor = true;
                        treeCtrl.SuspendUpdateTree(true, null);
                        container.AddChild((IFdtChannelProxy)parent, dtmProxy);
                        treeCtrl.SuspendUpdateTree(false, dtmProxy);
                        this.treeCtrl.FdtTree.UseWaitCursor = false;
                    }
                }
                else
                {
                    // Any other parent is searched for channel children. For example, a DTM with
                    // channels CH1 and CH2 raises the selection event, a DTM with only CH1 uses it
                    // directly, and a DTM with no channels does nothing.
                    IList<IFdtChannelProxy> channelList = new List<IFdtChannelProxy>();
                    foreach (IProjectNode childProjectNode in parent.Children)
                    {
                        IFdtChannelProxy channelProxy = childProjectNode as IFdtChannelProxy;
                        if (channelProxy != null)
                        {
                            channelList.Add(channelProxy);
                        }
                    }
                    if (channelList.Count > 0)
                    {
                        IFdtChannelProxy selectedChannelProxy;
                        if (channelList.Count == 1)
                        {
                            selectedChannelProxy = channelList[0];
                        }
                        else
                        {
                            selectedChannelProxy = this.OnFdtChannelProxySelectionRequired(new FdtChannelProxySelectionRequiredEventArgs(channelList));
                        }

                        // A null choice from the selection handler cancels the add before any
                        // dialog opens.
                        if (selectedChannelProxy != null)
                        {
                            AddDTMSelectionDialog addDtmSelectionDialog = new AddDTMSelectionDialog(container, selectedChannelProxy);
                            addDtmSelectionDialog.ShowDialog();
                            if (addDtmSelectionDialog.DialogResult == DialogResult.OK)
                            {
                                IDtmProxy dtmProxy = addDtmSelectionDialog.SelectedDtm.Clone() as IDtmProxy;
                                treeCtrl.SuspendUpdateTree(true, null);
                                container.AddChild(selectedChannelProxy, dtmProxy);
                                // Here the update resumes with the channel, not with the new DTM
                                // as in the other branches.
                                treeCtrl.SuspendUpdateTree(false, selectedChannelProxy);
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Creates a virtual folder under the selected node and opens its label for editing. This
        /// works in the structure tree only.
        /// </summary>
        private void OnAddVirtualClicked(Object sender, EventArgs args)
        {
            TreeNodeAdv currentSelectedTreeNode = treeCtrl.CurrentSelectedTreeNode;
            if (currentSelectedTreeNode != null)
            {
                FdtStructTreeCtrl ctrl = treeCtrl as FdtStructTreeCtrl;
                if (ctrl == null)
                {
                    // Any other tree type throws. CreateBaseVirtualMenu is added only for
                    // FdtStructTreeCtrl, so this is reached only if the handler is wired
                    // elsewhere.
                    throw new ArgumentException("AddVirtual must be called by Struct Tree only");
                }
                TreeNodeAdv virtualNode = new TreeNodeAdv();
                // The structure tree creates the model object for the new node. That object then
                // becomes the node's Tag, and its Name becomes the node's text, before the node is
                // attached.
                IVirtualNode parentVirtual = ctrl.AddVirtualFolderNode(currentSelectedTreeNode, virtualNode);
                
                virtualNode.Tag  = parentVirtual;
                virtualNode.Text = parentVirtual.Name;
                currentSelectedTreeNode.Nodes.Add(virtualNode);
                // The parent is selected first, and the editor opens on the new child, so the user
                // names the folder right after it is created.
                this.fdtTree.SelectedNode = currentSelectedTreeNode;
                this.fdtTree.BeginEdit(virtualNode);
            }

        }        
        
        /// <summary>
        /// Removes the selected node only when its Tag is a DTM proxy. Other tags, or no selection,
        /// make the click a no-op. The removal itself is left to the DTM's container.
        /// </summary>
        private void OnRemoveClicked(Object sender, EventArgs args)
        {
            TreeNodeAdv currentSelectedTreeNode = treeCtrl.CurrentSelectedTreeNode;
            if (currentSelectedTreeNode != null)
            {
                IDtmProxy child = currentSelectedTreeNode.Tag as IDtmProxy;
                if (child != null)
                {
                    child.SyritiaFdtContainer.RemoveChild(child);
                }
            }
        }

        /// <summary>
        /// Removes a virtual folder from the structure tree's model first and then removes its tree
        /// node from the parent. A node without a tree parent cannot be removed and throws.
        /// </summary>
        private void OnRemoveVirtualClicked(Object sender, EventArgs args)
        {
            TreeNodeAdv currentSelectedTreeNode = treeCtrl.CurrentSelectedTreeNode;
            if (currentSelectedTreeNode != null)
            {
                FdtStructTreeCtrl ctrl = treeCtrl as FdtStructTreeCtrl;
                if (ctrl == null)
                {
                    throw new ArgumentException("AddVirtual must be called by Struct Tree only");
                }
                TreeNodeAdv parent = currentSelectedTreeNode.Parent;
                if (parent == null)
                {
                    throw new ArgumentException("treeNode");
                }
                ctrl.RemoveVirtualNode(currentSelectedTreeNode);
                parent.Nodes.Remove(currentSelectedTreeNode);
            }
        }

        /// <summary>
        /// Cuts only DTM proxies, delegating to their container. Unlike copy and paste, this
        /// handler does not check or set IsWorkInProgress.
        /// </summary>
        private void OnCutClicked(Object sender, EventArgs args)
        {
            TreeNodeAdv currentSelectedTreeNode = treeCtrl.CurrentSelectedTreeNode;
            if (currentSelectedTreeNode != null)
            {
                IDtmProxy dtmProxy = currentSelectedTreeNode.Tag as IDtmProxy;
                if (dtmProxy != null)
                {
                    dtmProxy.SyritiaFdtContainer.Cut(dtmProxy);
                }
            }
        }

        /// <summary>
        /// Copies the selected DTM through its container while the container is marked busy.
        /// </summary>
        private void OnCopyClicked(Object sender, EventArgs args)
        {
            TreeNodeAdv currentSelectedTreeNode = treeCtrl.CurrentSelectedTreeNode;
            if (currentSelectedTreeNode != null)
            {
                IDtmProxy dtmProxy = currentSelectedTreeNode.Tag as IDtmProxy;
                if (dtmProxy != null)
                {
                    // If the container is already busy, the click is dropped. The finally block
                    // clears the flag even when Copy throws, so a failed copy does not block later
                    // operations.
                    if (dtmProxy.SyritiaFdtContainer.IsWorkInProgress) return;
                    try
                    {
                        dtmProxy.SyritiaFdtContainer.IsWorkInProgress = true;
                        dtmProxy.SyritiaFdtContainer.Copy(dtmProxy);
                    }
                    finally
                    {
                        dtmProxy.SyritiaFdtContainer.IsWorkInProgress = false;
                    }
                }
            }
        }

        /// <summary>
        /// Pastes the clipboard node under or beside the selected node. A root node takes it at
        /// project level, a channel takes it directly, and a DTM resolves a target channel first.
        /// </summary>
        private void OnPasteClicked(Object sender, EventArgs args)
        {
            TreeNodeAdv currentSelectedTreeNode = treeCtrl.CurrentSelectedTreeNode;
            FdtTreeCtrl fdtTreeCtrl = treeCtrl as FdtTreeCtrl;
            if (currentSelectedTreeNode != null)
            {
                IProjectNode parent = currentSelectedTreeNode.Tag as IProjectNode;
                if (parent == null)
                {
                    throw new ArgumentNullException("parent");
                }
                ISyritiaFdtContainer container = parent.SyritiaFdtContainer;
                if (container == null)
                {
                    throw new ArgumentNullException("syritiaFdtContainer");
                }
                // Re-entry is blocked as in OnCopyClicked. Every return path after the flag is set
                // goes through the finally block that resets it.
                if (container.IsWorkInProgress) return;
                try
                {
                    container.IsWorkInProgress = true;
                    // A node without a parent is taken to be the project root and is cast to
                    // IProject. Any other parentless node would throw an InvalidCastException
                    // here.
                    if (parent.Parent == null)
                    {
                        container.Paste((IProject)parent);
                    }
                    else
                    {
                        IFdtChannelProxy parentFdtChannelProxy = null;
                        int indexToInsert = -1;
                        // On a DTM, the channels the DTM itself offers for the clipboard node are
                        // preferred, and the paste goes below the DTM. If there are none, the
                        // paste goes beside the DTM in its parent channel.
                        if (parent is IDtmProxy)
                        {
                            IList<IFdtChannelProxy> usableChannels = ((IDtmProxy) parent).GetListOfFdtChannelProxyUsableForAddClipBoardNodeOperation();
                            if (usableChannels != null && usableChannels.Count > 0)
                            {
                                // A single usable channel is taken directly. Two or more go
                                // through the selection event, whose null answer leaves nothing
                                // pasted.
                                if (usableChannels.Count == 1)
                                {
                                    parentFdtChannelProxy = usableChannels[0];
                                }
                                else
                                {
                                    parentFdtChannelProxy = OnFdtChannelProxySelectionRequired(
                                        new FdtChannelProxySelectionRequiredEventArgs(usableChannels));
                                }
                            }
                            else
                            {
                                // The beside-the-DTM fallback is used only in FdtTreeCtrl and only
                                // when the DTM's parent is a channel proxy. Otherwise
                                // parentFdtChannelProxy stays null and nothing is pasted.
                                if (fdtTreeCtrl != null && parent.Parent != null)
                                {
                                    parentFdtChannelProxy = parent.Parent as IFdtChannelProxy;
                                    if (parentFdtChannelProxy != null)
                                    {
                                        // The index is the selected DTM's position plus one, which
                                        // is the slot right after it. For siblings A, B, C with B
                                        // selected, the loop counts A as 1 and B as 2, then stops,
                                        // so the paste goes to index 2.
                                        indexToInsert = 0;
                                        foreach (IProjectNode currentChild in parent.Parent.Children)
                                        {
                                            indexToInsert++;
                                            if (currentChild == parent)
                                            {
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Channels are pasted into directly with index -1. Any other node type
                            // leaves the target null, so the paste is skipped.
                            parentFdtChannelProxy = parent as IFdtChannelProxy;
                        }

                        if (parentFdtChannelProxy != null)
                        {
                            // Index -1 appears to leave the position to the container. The
                            // selection step below runs only when an explicit index was computed.
                            container.Paste(parentFdtChannelProxy, indexToInsert);
                            if (fdtTreeCtrl != null && indexToInsert != -1)
                            {
                                // The node at the computed index is selected. After inserting at
                                // index 2 in the example, that is the node now in B's following
                                // slot.
                                fdtTreeCtrl.SelectedNode = parent.Parent.Children[indexToInsert];
                            }
                        }
                    }
                }
                finally
                {
                    container.IsWorkInProgress = false;
                }
            }
        }

        /// <summary>
        /// Starts in-place label editing on the selected node. The node's Tag must be a project
        /// node; otherwise the handler throws before any edit begins.
        /// </summary>
        private void OnRenameClicked(Object sender, EventArgs args)
        {
            TreeNodeAdv currentSelectedNode = treeCtrl.CurrentSelectedTreeNode;
            IProjectNode projectNode = currentSelectedNode.Tag as IProjectNode;
            if (projectNode == null)
            {
                throw new ArgumentNullException("projectNode");
            }
            currentSelectedNode.Text = "#";
            this.fdtTree.BeginEdit(currentSelectedNode);
            currentSelectedNode.Text = "";
        }

        /// <summary>
        /// Only client and server-gateway DTMs offer the show/hide channels submenu. Every other
        /// DTM type returns false.
        /// </summary>
        protected bool CanShowHideChannels(IDtmProxy projectNode)
        {
            if (projectNode.DtmType == DtmType.DtmTypeClient || projectNode.DtmType == DtmType.DtmTypeServerGateway)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Counts as hide-all only when both flags are set. For example, hiding unused channels
        /// while showing used ones returns false.
        /// </summary>
        protected bool IsSetHideAllChannels(IDtmProxy projectNode)
        {
            return (projectNode.HideUnusedChannels && projectNode.HideUsedChannels);
        }

        protected bool IsSetHideUnusedChannels(IDtmProxy projectNode)
        {
            return (projectNode.HideUnusedChannels);
        }
        
        protected bool IsSetHideUsedChannels(IDtmProxy projectNode)
        {
            return (projectNode.HideUsedChannels);
        }
        
        /// <summary>
        /// Toggles both hide flags together, based on the combined state.
        /// </summary>
        private void OnShowHideAllChannels(Object sender, EventArgs args)
        {
            TreeNodeAdv currentSelectedTreeNode = treeCtrl.CurrentSelectedTreeNode;
            if (currentSelectedTreeNode != null)
            {
                IDtmProxy dtmProxy = currentSelectedTreeNode.Tag as IDtmProxy;
                if (dtmProxy != null)
                {
                    // With unused channels hidden and used ones shown, IsSetHideAllChannels is
                    // false, so both flags become true. Only when both are already true does a
                    // click show all channels again.
                    bool newValue = !IsSetHideAllChannels(dtmProxy);
                    dtmProxy.HideUnusedChannels = newValue;
                    dtmProxy.HideUsedChannels = newValue;

                    // Automatic channel display in the tree is suppressed while the container
                    // rebuilds the topology for the new flags, and re-enabled right after.
                    this.treeCtrl.SupressShowChannels = true;
                    dtmProxy.SyritiaFdtContainer.ForceTopologyUpdate(dtmProxy);
                    this.treeCtrl.SupressShowChannels = false;
                }
            }
        }

        /// <summary>
        /// Toggles only HideUnusedChannels, then rebuilds the topology under the same suppression.
        /// </summary>
        private void OnShowHideAllUnusedChannels(Object sender, EventArgs args)
        {
            TreeNodeAdv currentSelectedTreeNode = treeCtrl.CurrentSelectedTreeNode;
            if (currentSelectedTreeNode != null)
            {
                IDtmProxy dtmProxy = currentSelectedTreeNode.Tag as IDtmProxy;
                if (dtmProxy != null)
                {
                    bool newValue = !IsSetHideUnusedChannels(dtmProxy);
                    dtmProxy.HideUnusedChannels = newValue;

                    this.treeCtrl.SupressShowChannels = true;
                    dtmProxy.SyritiaFdtContainer.ForceTopologyUpdate(dtmProxy);
                    this.treeCtrl.SupressShowChannels = false;
                }
            }
        }

        /// <summary>
        /// Toggles only HideUsedChannels, then rebuilds the topology under the same suppression.
        /// </summary>
        private void OnShowHideAllUsedChannels(Object sender, EventArgs args)
        {
            TreeNodeAdv currentSelectedTreeNode = treeCtrl.CurrentSelectedTreeNode;
            if (currentSelectedTreeNode != null)
            {
                IDtmProxy dtmProxy = currentSelectedTreeNode.Tag as IDtmProxy;
                if (dtmProxy != null)
                {
                    bool newValue = !IsSetHideUsedChannels(dtmProxy);
                    dtmProxy.HideUsedChannels = newValue;

                    this.treeCtrl.SupressShowChannels = true;
                    dtmProxy.SyritiaFdtContainer.ForceTopologyUpdate(dtmProxy);
                    this.treeCtrl.SupressShowChannels = false;
                }
            }
        }

        /// <summary>
        /// Connects the context node alone. The flag is cleared so the connection progress handlers
        /// use the SET_ONLINE title. The container is marked busy for the duration and always reset
        /// afterwards.
        /// </summary>
        private void OnSetOnlineClicked(Object sender, EventArgs args)
        {
            if (currentContext != null)
            {
                try
                {
                    connectAllClicked = false;
                    currentContext.SyritiaFdtContainer.IsWorkInProgress = true;
                    Connect(currentContext);
                }
                finally
                {
                    currentContext.SyritiaFdtContainer.IsWorkInProgress = false;
                }
            }
        }

        /// <summary>
        /// The single offline entry also calls DisconnectAll. Only the cleared flag distinguishes
        /// it from disconnect-all, and that flag selects the SET_OFFLINE title in the progress
        /// handlers.
        /// </summary>
        private void OnSetOfflineClicked(Object sender, EventArgs args)
        {
            if (currentContext != null)
            {
                try
                {
                    disconnectAllClicked = false;
                    currentContext.SyritiaFdtContainer.IsWorkInProgress = true;
                    DisconnectAll(currentContext);
                }
                finally
                {
                    currentContext.SyritiaFdtContainer.IsWorkInProgress = false;
                }
            }
        }

        /// <summary>
        /// Connects the whole subtree. The flag is set so progress updates carry the
        /// ConnectProject.Start.Title caption.
        /// </summary>
        private void OnSetAllOnlineClicked(Object sender, EventArgs args)
        {
            if (currentContext != null)
            {
                try
                {
                    connectAllClicked = true;
                    currentContext.SyritiaFdtContainer.IsWorkInProgress = true;
                    ConnectAll(currentContext);
                }
                finally
                {
                    currentContext.SyritiaFdtContainer.IsWorkInProgress = false;
                }
            }
        }

        /// <summary>
        /// Disconnects with the flag set, so progress updates carry the
        /// DisConnectProject.Start.Title caption.
        /// </summary>
        private void OnSetAllOfflineClicked(Object sender, EventArgs args)
        {
            if (currentContext != null)
            {
                try
                {
                    disconnectAllClicked = true;
                    currentContext.SyritiaFdtContainer.IsWorkInProgress = true;
                    DisconnectAll(currentContext);
                }
                finally
                {
                    currentContext.SyritiaFdtContainer.IsWorkInProgress = false;
                }
            }
        }

        /// <summary>
        /// Compares the context DTM with its device and shows the text in OnlineCompareAllResult.
        /// When OnlineCompare appends nothing, as for a non-DTM context, no dialog opens.
        /// </summary>
        private void OnOnlineCompareClicked(Object sender, System.EventArgs e)
        {
            if (currentContext != null)
            {
                StringBuilder compareResult = new StringBuilder();
                OnlineCompare(currentContext, ref compareResult);
                
                string resultMessage = compareResult.ToString();
                if (resultMessage.Length > 0)
                {
                    OnlineCompareAllResult result = new OnlineCompareAllResult(resourceManager);
                    result.Initialize(resultMessage);
                    result.ShowDialog();
                }
            }
        }

        /// <summary>
        /// Appends one block for the node, made of the DTM name, a newline, a tab and the result
        /// text. Non-DTM nodes add nothing.
        /// </summary>
        private void OnlineCompare(IProjectNode currentNode, ref StringBuilder compareResult)
        {
            IDtmProxy dtmProxy = currentNode as IDtmProxy;
            if (dtmProxy != null)
            {
                IDtmOnlineCompare dtmOnlineCompare = dtmProxy.GetOnlineCompare();
                // A comparison result is used only for DTMs that support IDtm2. All other DTMs get
                // the localized not-supported text, whatever GetOnlineCompare returned.
                if (dtmProxy.SupportsIDtm2)
                {
                    if (dtmOnlineCompare != null)
                    {
                        compareResult.Append(dtmProxy.Name + "\n\t" + dtmOnlineCompare.ToString());
                    }
                    else
                    {
                        compareResult.Append(dtmProxy.Name + "\n\t" + resourceManager.GetString("OnlineCompareAll.Result.NoResult") + "\n");
                    }
                }
                else
                {
                    compareResult.Append(dtmProxy.Name + "\n\t" + resourceManager.GetString("OnlineCompareAll.Result.NotSupported") + "\n");
                }
            }
        }
        /// <summary>
        /// Runs the online comparison for every DTM below the context node and shows the collected
        /// text in the same result dialog.
        /// </summary>
        private void OnOnlineAllCompareClicked(Object sender, System.EventArgs e)
        {
            if (currentContext != null)
            {
                StringBuilder compareResult = new StringBuilder();
                OnlineCompareAll(currentContext, ref compareResult);

                string resultMessage = compareResult.ToString();
                if (resultMessage.Length > 0)
                {
                    OnlineCompareAllResult result = new OnlineCompareAllResult(resourceManager);
                    result.Initialize(resultMessage);
                    result.ShowDialog();
                }

            }
        }

        /// <summary>
        /// The helper walks the subtree below the node in order and collects only DTM nodes, then
        /// appends one block per DTM to the shared builder.
        /// </summary>
        private void OnlineCompareAll(IProjectNode parentNode, ref StringBuilder compareResult)
        {
            IList<IProjectNode> projectNodes = TreeMethods.TraversingTree(parentNode, SearchType.SearchBelow, NodeOrder.InOrder, NodeType.DTM, resourceManager);
            foreach (IProjectNode projectNode in projectNodes)
            {
                IDtmProxy dtmProxy = projectNode as IDtmProxy;
                if (dtmProxy != null)
                {
                    IDtmOnlineCompare dtmOnlineCompare = dtmProxy.GetOnlineCompare();
                    // The state check comes first. Only Online, Dialogue and Busy count as
                    // connected, so a disconnected DTM reports not-online even when it lacks IDtm2
                    // support.
                    if (dtmProxy.DtmState != DtmState.DtmStateOnline && dtmProxy.DtmState != DtmState.DtmStateDialogue && dtmProxy.DtmState != DtmState.DtmStateBusy)
                    {
                        compareResult.Append(dtmProxy.Name + "\n\t" + resourceManager.GetString("OnlineCompareAll.Result.DTMNotOnline") + "\n");
                    }
                    else if (dtmProxy.SupportsIDtm2)
                    {
                        if (dtmOnlineCompare != null)
                        {
                            compareResult.Append(dtmProxy.Name + "\n\t" + dtmOnlineCompare.ToString() + "\n");
                        }
                        else
                        {
                            compareResult.Append(dtmProxy.Name + "\n\t" + resourceManager.GetString("OnlineCompareAll.Result.NoResult") + "\n");
                        }
                    }
                    else
                    {
                        compareResult.Append(dtmProxy.Name + "\n\t" + resourceManager.GetString("OnlineCompareAll.Result.NotSupported") + "\n");
                    }
                }
            }
        }

        /// <summary>
        /// Downloads parameters when the context node is a DTM proxy. Any other context is ignored.
        /// </summary>
        private void OnDownloadParameterClicked(Object sender, System.EventArgs e)
        {
            if (currentContext != null)
            {
                IDtmProxy dtmProxy = currentContext as IDtmProxy;
                if (dtmProxy != null)
                {
                    dtmProxy.Download();
                }
            }
        }

        /// <summary>
        /// Uploads parameters when the context node is a DTM proxy. Any other context is ignored.
        /// </summary>
        private void OnUploadParameterClicked(Object sender, System.EventArgs e)
        {
            if (currentContext != null)
            {
                IDtmProxy dtmProxy = currentContext as IDtmProxy;
                if (dtmProxy != null)
                {
                    dtmProxy.Upload();
                }
            }
        }
        #endregion construct context menu



        #region long term operation event handling

        /// <summary>
        /// Forwards container connection progress to the progress form. Nothing is shown while no
        /// form exists.
        /// </summary>
        private void syritiaFdtContainer_ConnectionProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (this.progressForm == null)
            {
                return;
            }
            String methodNameKey = null;
            // connectAllClicked was set by the click handler that started the operation. It
            // decides between the project-wide title and the single-DTM title.
            if(connectAllClicked) {
                methodNameKey = "ConnectProject.Start.Title";
            } else {
                methodNameKey = "SET_ONLINE";
            }

            this.progressForm.UpdateProgress(resourceManager.GetString(methodNameKey), resourceManager.GetString("ConnectProject.Start.Text"), e.NodeName, e.Percent);
        }

        /// <summary>
        /// Ends the connection progress display. This handler uses progressForm without a null
        /// check, so the form must exist whenever a connection ends.
        /// </summary>
        private void syritiaFdtContainer_ConnectionProgressEnded(object sender, ProgressChangedEventArgs e)
        {
            String methodNameKey = null;
            if(connectAllClicked) {
                methodNameKey = "ConnectProject.Start.Title";
            } else {
                methodNameKey = "SET_ONLINE";
            }
            this.progressForm.UpdateProgress(resourceManager.GetString(methodNameKey), "", "", 0);
            this.progressForm.EndDisplay();
            // Both connection handlers are detached from the container that raised the event. A
            // later operation therefore starts without this operation's subscriptions.
            ISyritiaFdtContainer container = sender as ISyritiaFdtContainer;
            if (container != null)
            {
                container.ProgressChanged -= new EventHandler<ProgressChangedEventArgs>(syritiaFdtContainer_ConnectionProgressChanged);
                container.ProgressEnded -= new EventHandler<ProgressChangedEventArgs>(syritiaFdtContainer_ConnectionProgressEnded);
            }
        }

        /// <summary>
        /// Same as the connection variant, but disconnectAllClicked picks the title.
        /// </summary>
        private void syritiaFdtContainer_DisconnectionProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (this.progressForm == null)
            {
                return;
            }
            string methodNameKey;
            if(disconnectAllClicked) {
                methodNameKey = "DisConnectProject.Start.Title";
            } else {
                methodNameKey = "SET_OFFLINE";
            }
            this.progressForm.UpdateProgress(resourceManager.GetString(methodNameKey), resourceManager.GetString("DisConnectProject.Start.Text"), e.NodeName, e.Percent);
        }

        /// <summary>
        /// Ends the disconnection progress display and detaches both disconnection handlers from
        /// the sending container. It expects progressForm to exist.
        /// </summary>
        private void syritiaFdtContainer_DisconnectionProgressEnded(object sender, ProgressChangedEventArgs e)
        {
            string methodNameKey;
            if(disconnectAllClicked) {
                methodNameKey = "DisConnectProject.Start.Title";
            } else {
                methodNameKey = "SET_OFFLINE";
            }
            this.progressForm.UpdateProgress(resourceManager.GetString(methodNameKey), "", "", 0);
            this.progressForm.EndDisplay();
            ISyritiaFdtContainer container = sender as ISyritiaFdtContainer;
            if (container != null)
            {
                container.ProgressChanged -= new EventHandler<ProgressChangedEventArgs>(syritiaFdtContainer_DisconnectionProgressChanged);
                container.ProgressEnded -= new EventHandler<ProgressChangedEventArgs>(syritiaFdtContainer_DisconnectionProgressEnded);
            }
        }

        /// <summary>
        /// Forwards parameter progress to the form under fixed titles. It returns early when no
        /// form exists.
        /// </summary>
        private void syritiaFdtContainer_ParameterProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (this.progressForm == null)
            {
                return;
            }
            this.progressForm.UpdateProgress(resourceManager.GetString("Processing.Parameters.Title"), resourceManager.GetString("Processing.Parameters"), e.NodeName, e.Percent);
        }

        /// <summary>
        /// Ends the parameter progress display and detaches both parameter handlers from the
        /// sending container. It expects progressForm to exist.
        /// </summary>
        private void syritiaFdtContainer_ParameterProgressEnded(object sender, ProgressChangedEventArgs e)
        {
            this.progressForm.UpdateProgress(resourceManager.GetString("Processing.Parameters.Title"), "", "", 0);
            this.progressForm.EndDisplay();
            ISyritiaFdtContainer container = sender as ISyritiaFdtContainer;
            if (container != null)
            {
                container.ProgressChanged -= new EventHandler<ProgressChangedEventArgs>(syritiaFdtContainer_ParameterProgressChanged);
                container.ProgressEnded -= new EventHandler<ProgressChangedEventArgs>(syritiaFdtContainer_ParameterProgressEnded);
            }
        }

        #endregion long term operation event handling



        #region dynamic menu items

        /// <summary>
        /// Runs a DTM-declared function stored in the clicked item's Tag. It invokes the function
        /// on currentContext, which matches the function's DTM as long as the menu was built for
        /// that context.
        /// </summary>
        private void OnItemFunctionClick(Object sender, EventArgs args)
        {
            FdtMenuItem menuItem = sender as FdtMenuItem;
            if (menuItem != null)
            {
                IDtmFunction function = menuItem.Tag as IDtmFunction;
                IDtmProxy dtmProxy = currentContext as IDtmProxy;
                if (dtmProxy != null && function != null)
                {
                    dtmProxy.InvokeFunction(function);
                }
            }
        }

        /// <summary>
        /// Same as OnItemFunctionClick for standard functions. It serves both the dynamic items and
        /// the fixed entries whose Tag the dynamic pass replaced with the DTM's standard function.
        /// </summary>
        private void OnItemStdFunctionClick(Object sender, EventArgs args)
        {
            FdtMenuItem menuItem = sender as FdtMenuItem;
            if (menuItem != null)
            {
                IDtmStandardFunction function = menuItem.Tag as IDtmStandardFunction;
                IDtmProxy dtmProxy = currentContext as IDtmProxy;
                if (dtmProxy != null && function != null)
                {
                    dtmProxy.InvokeFunction(function);
                }
            }
        }

        /// <summary>
        /// Opens a DTM document, either in its first OpenWith program or, without one, by starting
        /// the document path directly.
        /// </summary>
        private void OnItemDocumentClick(Object sender, EventArgs args)
        {
            FdtMenuItem menuItem = sender as FdtMenuItem;
            if (menuItem != null)
            {
                IDocument document = menuItem.Tag as IDocument;
                if (document == null)
                {
                    throw new ArgumentNullException("document");
                }
                string path;
                string process = null;
                if (document.OpenWith != null)
                {
                    // Only the first OpenWith entry is used. A non-null but empty array would
                    // throw here.
                    process = document.OpenWith[0];
                }
                path = document.Path;
                if (path != null && path.Length > 0)
                {
                    Process proc = new Process();
                    if (process != null && process.Length > 0)
                    {
                        // Surrounding quotes are trimmed and then re-added. For example, both
                        // manual.pdf and "manual.pdf" are passed to the program as "manual.pdf",
                        // so paths with spaces stay one argument.
                        proc.StartInfo = new ProcessStartInfo(process, "\"" + path.Trim('"') + "\"");
                    }
                    else
                    {
                        proc.StartInfo = new ProcessStartInfo(path);
                    }

                    try
                    {
                        // When Start reports that no new process was started and a program was
                        // named, any process still attached is killed. Reading HasExited then
                        // throws InvalidOperationException when none is attached, which the second
                        // catch swallows.
                        if (!proc.Start() && process != null)
                        {
                            if (process.Length > 0)
                            {
                                if (!proc.HasExited)
                                {
                                    proc.Kill();
                                }
                            }
                        }
                    }
                    catch (Win32Exception e)
                    {
                        // A start failure is shown to the user as an information box owned by the
                        // tree's form, rather than propagated.
                        System.Windows.Forms.MessageBox.Show(treeCtrl.ParentForm, e.Message, resourceManager.GetString("INFO"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    catch (InvalidOperationException)
                    {
                        // No process is associated, so there is nothing to end.
                    }
                }
            }
        }

        /// <summary>
        /// Starts a topology scan from the clicked item's Tag, which is either a DTM or a channel.
        /// </summary>
        private void OnScanTopologyClicked(Object sender, EventArgs args)
        {
            FdtMenuItem menuItem = sender as FdtMenuItem;

            if (menuItem != null)
            {
                IDtmProxy dtmProxy = menuItem.Tag as IDtmProxy;
                if (dtmProxy != null)
                {
                    // Only IDtm2 DTMs are scanned through the container. A DTM tag without IDtm2
                    // falls through and nothing happens.
                    if (dtmProxy.SupportsIDtm2)
                    {
                        //NO Suspend Refresh here!
                        dtmProxy.SyritiaFdtContainer.StartTopologyScan(dtmProxy);
                        return;
                    }
                }
                else 
                {
                    IFdtChannelProxy fdtChannelProxy = menuItem.Tag as IFdtChannelProxy;
                    if (fdtChannelProxy != null)
                    {
                        IDtmProxy parentDTM = fdtChannelProxy.Parent as IDtmProxy;
                        // When the channel belongs to a DTM and implements IFdtChannelScan, the
                        // container scans through the parent DTM. Otherwise the channel scans
                        // itself under a wait cursor.
                        Jigfdt.Fdt100.IFdtChannelScan channelScan = fdtChannelProxy.EncapsulatedObject as Jigfdt.Fdt100.IFdtChannelScan;
                        if (parentDTM != null && channelScan != null)
                        {
                            parentDTM.SyritiaFdtContainer.StartTopologyScan(parentDTM, fdtChannelProxy);
                            return;
                        }
                        Cursor.Current = Cursors.WaitCursor;
                        fdtChannelProxy.ScanChannelTopology();
                    }
                }
            }
        }

        /// <summary>
        /// Calls Connect on the context DTM proxy. Non-DTM contexts are ignored.
        /// </summary>
        private void OnReloadDtmInstanceClicked(Object sender, EventArgs args)
        {
            if (currentContext != null)
            {
                IDtmProxy dtmProxy = currentContext as IDtmProxy;
                if (dtmProxy != null)
                {
                    dtmProxy.Connect();
                }
            }
        }

        #endregion dynamic menu items
        #region create context menu
        /// <summary>
        /// creates the context menu entries for a FdtProject
        /// </summary>
        /// <param name="project">the node for which the context menu has to created</param>
        private FdtContextMenu CreateProjectContextMenu(IProjectNode project, IAuthorizationService authorizationService)
        {
            // Builds the project root's menu of add, paste, rename, connect-all and disconnect-all
            // entries.
            List<FdtMenuItem> menuList = new List<FdtMenuItem>(5);

            FdtMenuItem addFdtMenuItem;
            FdtMenuItem pasteFdtMenuItem;
            FdtMenuItem renameFdtMenuItem;


            String reason = "";

            IList<string> deactivatedMenuEntryList;
            // The project root has no DTM ProgId, so its deactivated entries are looked up under
            // the fixed key Project.Root.
            deactivatedMenuEntryList = mediatorDeactivedMenuEntryList.GetDeactivatedMenuEntriesforDtm("Project.Root");
            bool isEditingPossible = true;
            // Unlike the channel and DTM builders, this one calls the authorization service
            // without a null check, so it must be supplied here.
            isEditingPossible = authorizationService.HasRight("Project.Edit", null);

            addFdtMenuItem = new FdtMenuItem(resourceManager.GetString("ADD"), new System.EventHandler(OnAddClicked));
            // Add starts disabled and is enabled only when it is not deactivated, the project can
            // add a child and the user has the Project.Edit right.
            addFdtMenuItem.Enabled = false;
            if (deactivatedMenuEntryList.Contains("Edit.Add"))
            {
                addFdtMenuItem.Enabled = false;
            }
            else if (project.CanAddAny(ref reason) && isEditingPossible)
            {
                addFdtMenuItem.Enabled = true;
            }

            pasteFdtMenuItem = new FdtMenuItem(resourceManager.GetString("PASTE"), new System.EventHandler(OnPasteClicked), System.Windows.Forms.Shortcut.None);
            pasteFdtMenuItem.Enabled = false;
            if (deactivatedMenuEntryList.Contains("Edit.Paste"))
            {
                pasteFdtMenuItem.Enabled = false;
            }
            else if (project.CanPaste(ref reason) && isEditingPossible)
            {
                pasteFdtMenuItem.Enabled = true;
            }

            renameFdtMenuItem = new FdtMenuItem(resourceManager.GetString("RENAME"), new System.EventHandler(OnRenameClicked));
            renameFdtMenuItem.Enabled = false;
            if (deactivatedMenuEntryList.Contains("Edit.Rename"))
            {
                renameFdtMenuItem.Enabled = false;
            }
            else if (project.CanRename(ref reason))
            {
                    renameFdtMenuItem.Enabled = true;
            }


            FdtMenuItem connectAllMenuItem = new FdtMenuItem(resourceManager.GetString("SET_ALL_ONLINE"), new System.EventHandler(OnSetAllOnlineClicked));

            FdtMenuItem disconnectAllMenuItem;
            // The non-short-circuit | evaluates both right checks. Either right enables
            // connect-all unless it is deactivated.
            bool interfaceSupported = authorizationService.HasRight("ConnectionTool.Connect", null) | authorizationService.HasRight("MinObserver", null);
            if (deactivatedMenuEntryList.Contains("Device.ConnectAll"))
            {
                connectAllMenuItem.Enabled = false;
            }
            else
            {
                connectAllMenuItem.Enabled = interfaceSupported;
            }


            disconnectAllMenuItem = new FdtMenuItem(resourceManager.GetString("SET_ALL_OFFLINE"),
                                                            new System.EventHandler(OnSetAllOfflineClicked));
            interfaceSupported = authorizationService.HasRight("ConnectionTool.Disconnect", null) | authorizationService.HasRight("MinObserver", null);
            if (deactivatedMenuEntryList.Contains("Device.DisconnectAll"))
            {
                disconnectAllMenuItem.Enabled = false;
            }
            else
            {
                disconnectAllMenuItem.Enabled = interfaceSupported;
            }

            
            // In FdtTreeCtrl the Add entry leads the menu. In the structure tree a separator takes
            // its place, because adding there goes through the virtual section's own Add.
            if (treeCtrl is FdtTreeCtrl) menuList.Add(addFdtMenuItem);
            else menuList.Add(new FdtMenuItem("-"));
            menuList.Add(pasteFdtMenuItem);

            menuList.Add(new FdtMenuItem("-"));

            menuList.Add(renameFdtMenuItem);

            menuList.Add(new FdtMenuItem("-"));
            menuList.Add(connectAllMenuItem);
            
            menuList.Add(disconnectAllMenuItem);

            return new FdtContextMenu(menuList.ToArray());
        }

        /// <summary>
        /// Builds a channel's menu of add, paste, rename and topology scan entries.
        /// </summary>
        private FdtContextMenu CreateChannelContextMenu(IProjectNode currentChannelProxy, IAuthorizationService authorizationService)
        {
            List<FdtMenuItem> ctxMenu = new List<FdtMenuItem>(5);

            FdtMenuItem addFdtMenuItem;
            FdtMenuItem pasteFdtMenuItem;
            FdtMenuItem renameFdtMenuItem;
            FdtMenuItem scanTopologyFdtMenuItem;

            string reason = "";

            // A channel has no deactivation entry of its own, so its parent DTM's ProgId is used.
            // The channel must therefore have a parent.
            IList<string> deactivatedMenuEntryList = mediatorDeactivedMenuEntryList.GetDeactivatedMenuEntriesforDtm(currentChannelProxy.Parent.ProgId);
            bool isEditingPossible = true;
            // A null authorization service leaves editing allowed. The scan-right check below
            // still calls the service directly.
            if (authorizationService != null)
            {
                isEditingPossible = authorizationService.HasRight("Project.Edit", null);
            }

            addFdtMenuItem = new FdtMenuItem(resourceManager.GetString("ADD"), new System.EventHandler(OnAddClicked));
            if (deactivatedMenuEntryList.Contains("Edit.Add"))
            {
                addFdtMenuItem.Enabled = false;
            }
            else if (currentChannelProxy.CanAddAny(ref reason) && isEditingPossible)
            {
                addFdtMenuItem.Enabled = true;
            }
            else
            {
                addFdtMenuItem.Enabled = false;
            }

            pasteFdtMenuItem = new FdtMenuItem(resourceManager.GetString("PASTE"), new System.EventHandler(OnPasteClicked), System.Windows.Forms.Shortcut.None);
            if (deactivatedMenuEntryList.Contains("Edit.Paste"))
            {
                pasteFdtMenuItem.Enabled = false;
            }
            else if (currentChannelProxy.CanPaste(ref reason) && isEditingPossible)
            {
                pasteFdtMenuItem.Enabled = true;
            }
            else
            {
                pasteFdtMenuItem.Enabled = false;
            }

            renameFdtMenuItem = new FdtMenuItem(resourceManager.GetString("RENAME"), new System.EventHandler(OnRenameClicked));
            if (deactivatedMenuEntryList.Contains("Edit.Rename"))
            {
                renameFdtMenuItem.Enabled = false;
            }
            else if (currentChannelProxy.CanRename(ref reason) && isEditingPossible)
            {
                    renameFdtMenuItem.Enabled = true;
            }
            else
            {
                renameFdtMenuItem.Enabled = false;
            }

            bool interfaceSupported = authorizationService.HasRight("ConnectionTool.Connect", null) | authorizationService.HasRight("MinEngineer", null);
            scanTopologyFdtMenuItem = new FdtMenuItem(resourceManager.GetString("ScanTopology"), new System.EventHandler(OnScanTopologyClicked));
            // The channel itself is the Tag, which OnScanTopologyClicked reads to decide how to
            // scan.
            scanTopologyFdtMenuItem.Tag = currentChannelProxy;

            IDtmProxy parentDtmProxy = currentChannelProxy.Parent as IDtmProxy;
            bool CommdriverDTM = false;
            bool shouldNotBeScanned = false;

            // Case-insensitive match against the cached ProgIds. If the parent is not a DTM proxy,
            // any entry in the list sets the flag, while an empty list leaves scanning possible.
            foreach (string regEntry in negativeTopologyScanList)
            {
                if (parentDtmProxy == null || string.Compare(regEntry, parentDtmProxy.ProgId, true) == 0)
                {
                    CommdriverDTM = true;
                }
            }

            if (deactivatedMenuEntryList.Contains("Device.TopologyScan"))
            {
                shouldNotBeScanned = true;
            }

            // Being listed in the negative scan list or deactivated always disables the scan.
            // After that, IDtm2 parents are asked through CanScanTopology2 and others through
            // CanScanTopology.
            if (CommdriverDTM | shouldNotBeScanned)
            {
                scanTopologyFdtMenuItem.Enabled = false;
            }
            else if (parentDtmProxy != null && parentDtmProxy.SupportsIDtm2)
            {
                if (currentChannelProxy.CanScanTopology2(ref reason) && interfaceSupported)
                {
                    // This runs only when interfaceSupported is true, so the entry ends up
                    // enabled.
                    scanTopologyFdtMenuItem.Enabled = interfaceSupported;
                }
                else
                {
                    scanTopologyFdtMenuItem.Enabled = false;
                }
            }
            else
            {
                if (currentChannelProxy.CanScanTopology(ref reason) && interfaceSupported)
                {
                    scanTopologyFdtMenuItem.Enabled = true;
                }
                else
                {
                    scanTopologyFdtMenuItem.Enabled = false;
                }
            }

            // Add and Paste appear only in FdtTreeCtrl. In the structure tree the channel menu
            // starts with the separator.
            if (treeCtrl is FdtTreeCtrl)
            {
                ctxMenu.Add(addFdtMenuItem);
                ctxMenu.Add(pasteFdtMenuItem);
            }
            ctxMenu.Add(new FdtMenuItem("-"));

            ctxMenu.Add(renameFdtMenuItem);

            ctxMenu.Add(new FdtMenuItem("-"));
            ctxMenu.Add(scanTopologyFdtMenuItem);

            return new FdtContextMenu(ctxMenu.ToArray());
        }

        /// <summary>
        /// Builds a DTM's edit section: add, remove, cut, copy, paste, rename and the show/hide
        /// channels submenu. Each entry is enabled only when it is not deactivated, its Can… check
        /// passes and the user may edit.
        /// </summary>
        private FdtContextMenu CreateBaseContextMenu(IProjectNode currentProxy, IAuthorizationService authorizationService)
        {
            List<FdtMenuItem> ctxMenu = new List<FdtMenuItem>(5);
            FdtMenuItem addFdtMenuItem;
            FdtMenuItem removeFdtMenuItem;
            FdtMenuItem cutFdtMenuItem;
            FdtMenuItem copyFdtMenuItem;
            FdtMenuItem pasteFdtMenuItem;
            FdtMenuItem renameFdtMenuItem;
            FdtMenuItem showHideChannelsMenuItem;

            string reason = "";
            bool isEditingPossible = true;
            if (authorizationService != null)
            {
                isEditingPossible = authorizationService.HasRight("Project.Edit", null);
            }


            // The deactivation list is looked up by the DTM's own ProgId.
            IList<string> deactivatedMenuEntryList = mediatorDeactivedMenuEntryList.GetDeactivatedMenuEntriesforDtm(currentProxy.ProgId);

            addFdtMenuItem = new FdtMenuItem(resourceManager.GetString("ADD"), new System.EventHandler(OnAddClicked));
            if (deactivatedMenuEntryList.Contains("Edit.Add"))
            {
                addFdtMenuItem.Enabled = false;
            }
            else if (currentProxy.CanAddAny(ref reason) && isEditingPossible)
            {
                addFdtMenuItem.Enabled = true;
            }
            else
            {
                addFdtMenuItem.Enabled = false;
            }

            removeFdtMenuItem = new FdtMenuItem(resourceManager.GetString("REMOVE"), new System.EventHandler(OnRemoveClicked), System.Windows.Forms.Shortcut.None);

            if (deactivatedMenuEntryList.Contains("Edit.Delete"))
            {
                removeFdtMenuItem.Enabled = false;
            }
            else if (currentProxy.Parent.CanRemove(currentProxy, ref reason) && isEditingPossible)
            {
                removeFdtMenuItem.Enabled = true;
            }
            else
            {
                removeFdtMenuItem.Enabled = false;
            }

            cutFdtMenuItem = new FdtMenuItem(resourceManager.GetString("CUT"), new System.EventHandler(OnCutClicked), System.Windows.Forms.Shortcut.None);

            if (deactivatedMenuEntryList.Contains("Edit.Cut"))
            {
                cutFdtMenuItem.Enabled = false;
            }
            else if (currentProxy.CanCut(ref reason) && isEditingPossible)
            {
                cutFdtMenuItem.Enabled = true;
            }
            else
            {
                cutFdtMenuItem.Enabled = false;
            }

            copyFdtMenuItem = new FdtMenuItem(resourceManager.GetString("COPY"), new System.EventHandler(OnCopyClicked), System.Windows.Forms.Shortcut.None);

            if (deactivatedMenuEntryList.Contains("Edit.Copy"))
            {
                copyFdtMenuItem.Enabled = false;
            }
            else if (currentProxy.CanCopy(ref reason) && isEditingPossible)
            {
                copyFdtMenuItem.Enabled = true;
            }
            else
            {
                copyFdtMenuItem.Enabled = false;
            }

            pasteFdtMenuItem = new FdtMenuItem(resourceManager.GetString("PASTE"), new System.EventHandler(OnPasteClicked), System.Windows.Forms.Shortcut.None);
            
            if (deactivatedMenuEntryList.Contains("Edit.Paste"))
            {
                pasteFdtMenuItem.Enabled = false;
            }
            else if (currentProxy.CanPaste(ref reason) && isEditingPossible)
            {
                pasteFdtMenuItem.Enabled = true;
            }
            else
            {
                pasteFdtMenuItem.Enabled = false;
            }

            renameFdtMenuItem = new FdtMenuItem(resourceManager.GetString("RENAME"), new System.EventHandler(OnRenameClicked));
            if (deactivatedMenuEntryList.Contains("Edit.Rename"))
            {
                renameFdtMenuItem.Enabled = false;
            }
            else if (treeCtrl.IsDtmRenamingEnabled() && currentProxy.CanRename(ref reason) && isEditingPossible)
            {
                renameFdtMenuItem.Enabled = true;
            }
            else
            {
                renameFdtMenuItem.Enabled = false;
            }

            // The submenu item has no click handler. Its three children carry the handlers and get
            // check marks from the DTM's current hide flags.
            showHideChannelsMenuItem = new FdtMenuItem(resourceManager.GetString("CHSHOWHIDE"), null);
            if (deactivatedMenuEntryList.Contains("Edit.ShowHideChannels"))
            {
                showHideChannelsMenuItem.Enabled = false;
            }
            else
            {
                IDtmProxy iDtmProxy = currentProxy as IDtmProxy;
                // The submenu is filled only for client or server-gateway DTMs when editing is
                // allowed. Otherwise it stays disabled and empty.
                if ((iDtmProxy!=null && CanShowHideChannels(iDtmProxy))&&isEditingPossible)
                {
                    showHideChannelsMenuItem.Enabled = true;
                    FdtMenuItem showHideAllChannelsMenuItem;
                    showHideAllChannelsMenuItem = new FdtMenuItem(resourceManager.GetString("CHSHOWHIDEALL"), new System.EventHandler(OnShowHideAllChannels));
                    if (IsSetHideAllChannels(iDtmProxy))
                    {
                        showHideAllChannelsMenuItem.Checked = true;
                    }
                    showHideAllChannelsMenuItem.Enabled = true;

                    FdtMenuItem showHideAllUnusedChannelsMenuItem;
                    showHideAllUnusedChannelsMenuItem = new FdtMenuItem(resourceManager.GetString("CHSHOWHIDENOTUSED"), new System.EventHandler(OnShowHideAllUnusedChannels));
                    if (IsSetHideUnusedChannels(iDtmProxy))
                    {
                        showHideAllUnusedChannelsMenuItem.Checked = true;
                    }
                    showHideAllUnusedChannelsMenuItem.Enabled = true;

                    FdtMenuItem showHideAllUsedChannelsMenuItem;
                    showHideAllUsedChannelsMenuItem = new FdtMenuItem(resourceManager.GetString("CHSHOWHIDEUSED"), new System.EventHandler(OnShowHideAllUsedChannels));
                    if (IsSetHideUsedChannels(iDtmProxy))
                    {
                        showHideAllUsedChannelsMenuItem.Checked = true;
                    }
                    showHideAllUsedChannelsMenuItem.Enabled = true;

                    showHideChannelsMenuItem.MenuItems.Add(showHideAllChannelsMenuItem);
                    showHideChannelsMenuItem.MenuItems.Add(showHideAllUnusedChannelsMenuItem);
                    showHideChannelsMenuItem.MenuItems.Add(showHideAllUsedChannelsMenuItem);
                }
                else
                {
                    showHideChannelsMenuItem.Enabled = false;                   
                }
            }
            // As in the channel menu, Add and Remove appear only in FdtTreeCtrl.
            if (treeCtrl is FdtTreeCtrl)
            {
                ctxMenu.Add(addFdtMenuItem);
                ctxMenu.Add(removeFdtMenuItem);
            }
            ctxMenu.Add(new FdtMenuItem("-"));
            ctxMenu.Add(cutFdtMenuItem);
            ctxMenu.Add(copyFdtMenuItem);
            ctxMenu.Add(pasteFdtMenuItem);
            ctxMenu.Add(new FdtMenuItem("-"));
            ctxMenu.Add(renameFdtMenuItem);
            ctxMenu.Add(showHideChannelsMenuItem);

            ctxMenu.Add(new FdtMenuItem("-"));

            return new FdtContextMenu(ctxMenu.ToArray());
        }

        /// <summary>
        /// Builds the structure tree's virtual-folder section of Add and Remove. It is placed
        /// before the node-type menu for every node type.
        /// </summary>
        private FdtContextMenu CreateBaseVirtualMenu(IProjectNode currentProxy, TreeNodeAdv currentNode, IAuthorizationService authorizationService)
        {
            #region inits
            // The project root is looked up under Project.Root, as in the project's own menu.
            IList<string> deactivatedMenuEntryList = mediatorDeactivedMenuEntryList.GetDeactivatedMenuEntriesforDtm(currentProxy is IProject ? "Project.Root" : currentProxy.ProgId);
            List<FdtMenuItem> ctxMenu = new List<FdtMenuItem>(2);
            FdtMenuItem addFdtMenuItem = new FdtMenuItem(resourceManager.GetString("ADD"), new System.EventHandler(OnAddVirtualClicked));
            FdtMenuItem removeFdtMenuItem;
            bool isEditingPossible = true;
            if (authorizationService != null)
            {
                isEditingPossible = authorizationService.HasRight("Project.Edit", null);
            }
            #endregion inits

            // Adding a virtual folder needs only the absence of deactivation and the Project.Edit
            // right. No Can… check on the node is involved.
            if (deactivatedMenuEntryList.Contains("Edit.Add"))
            {
                addFdtMenuItem.Enabled = false;
            }
            else
            {
                addFdtMenuItem.Enabled = isEditingPossible;
            }

            removeFdtMenuItem = new FdtMenuItem(resourceManager.GetString("REMOVE"), new System.EventHandler(OnRemoveVirtualClicked), System.Windows.Forms.Shortcut.None);

            if (deactivatedMenuEntryList.Contains("Edit.Delete"))
            {
                removeFdtMenuItem.Enabled = false;
            }
            else if (currentProxy is IProject)
            {
                removeFdtMenuItem.Enabled = false;
            }
            else
            {
                removeFdtMenuItem.Enabled = isEditingPossible;
            }

            ctxMenu.Add(addFdtMenuItem);
            ctxMenu.Add(removeFdtMenuItem);
            return new FdtContextMenu(ctxMenu.ToArray());
        }


        /// <summary>
        /// Builds the DTM's standard section: connect and disconnect, the parameters submenu, the
        /// comparisons, configuration, topology scan, observe, diagnosis, import/export and an
        /// optional command entry. It also registers the standard entries in standardFunctionTable.
        /// </summary>
        private FdtContextMenu CreateFdtStdFunctionMenu(IProjectNode currentProxy, IAuthorizationService authorizationService)
        {
            String reason = String.Empty;
            IList<string> deactivatedMenuEntryList = mediatorDeactivedMenuEntryList.GetDeactivatedMenuEntriesforDtm(currentProxy.ProgId);
            bool isEditingPossible = true;
            if (authorizationService != null)
            {
                isEditingPossible = authorizationService.HasRight("Project.Edit", null);
            }

            // The table is emptied first because Dictionary.Add throws on a repeated key. Each
            // build must start without the previous build's entries.
            standardFunctionTable.Clear();
            List<FdtMenuItem> ctxMenu = new List<FdtMenuItem>(5);
            stdFunctionsTable = menuManager.GetFdtStdFunctionMenu(currentProxy, false);
            // Without standard function data the section is skipped. AddSection ignores null, and
            // the empty table makes the dynamic pass create its own items for all standard
            // functions.
            if (stdFunctionsTable == null || stdFunctionsTable.Count <= 0)
            {
                return null;
            }

            // The table is indexed directly. It must contain CONNECT, DISCONNECT, UPLOAD, DOWNLOAD
            // and both topology scan IDs, or the indexer throws KeyNotFoundException.
            IUIMenuItem menuItem = stdFunctionsTable[UIMenuItemID.CONNECT];
            FdtMenuItem connectFdtMenuItem = new FdtMenuItem(resourceManager.GetString("SET_ONLINE"), new System.EventHandler(OnSetOnlineClicked));

            if (deactivatedMenuEntryList.Contains("Device.Connect"))
            {
                connectFdtMenuItem.Enabled = false;
            }
            else
            {
                connectFdtMenuItem.Enabled = menuItem.Enabled;
            }

            FdtMenuItem disconnectFdtMenuItem = new FdtMenuItem(resourceManager.GetString("SET_OFFLINE"), new System.EventHandler(OnSetOfflineClicked));
            if (deactivatedMenuEntryList.Contains("Device.Disconnect"))
            {
                disconnectFdtMenuItem.Enabled = false;
            }
            else
            {
                disconnectFdtMenuItem.Enabled = stdFunctionsTable[UIMenuItemID.DISCONNECT].Enabled;
            }

            FdtMenuItem connectAllFdtMenuItem = new FdtMenuItem(resourceManager.GetString("SET_ALL_ONLINE"), new System.EventHandler(OnSetAllOnlineClicked));
            if (deactivatedMenuEntryList.Contains("Device.ConnectAll"))
            {
                connectAllFdtMenuItem.Enabled = false;
            }
            else
            {
                    // When connect-all is not deactivated, isEditingPossible is overwritten with
                    // the connect or MinObserver result. The upload-all and download-all entries
                    // below then follow that result rather than Project.Edit.
                    isEditingPossible = authorizationService.HasRight("ConnectionTool.Connect", null) | authorizationService.HasRight("MinObserver", null);
                    // A DTM without children has nothing to connect, so connect-all stays
                    // disabled.
                    if (currentProxy.HasChildren())
                    {
                        connectAllFdtMenuItem.Enabled = isEditingPossible;
                    }
                    else
                    {
                        connectAllFdtMenuItem.Enabled = false;
                    }
                }


            FdtMenuItem parametersSubmenu = new FdtMenuItem(resourceManager.GetString("PARAMETERS_SUBMENU"), null);
            if (deactivatedMenuEntryList.Contains("Device.Parameter"))
            {
                parametersSubmenu.Enabled = false;
            }
            else
            {
                parametersSubmenu.Enabled = true;
            }

            FdtMenuItem uploadParameterFdtMenuItem = new FdtMenuItem(resourceManager.GetString("UPLOAD_PARAMETER"), new System.EventHandler(OnUploadParameterClicked));
            if (deactivatedMenuEntryList.Contains("Device.Upload"))
            {
                uploadParameterFdtMenuItem.Enabled = false;
            }
            else
            {

                menuItem = stdFunctionsTable[UIMenuItemID.UPLOAD];
                uploadParameterFdtMenuItem.Enabled = menuItem.Enabled;
            }

            FdtMenuItem downloadParameterFdtMenuItem = new FdtMenuItem(resourceManager.GetString("DOWNLOAD_PARAMETER"), new System.EventHandler(OnDownloadParameterClicked));
            if (deactivatedMenuEntryList.Contains("Device.Download"))
            {
                downloadParameterFdtMenuItem.Enabled = false;
            }
            else
            {
                menuItem = stdFunctionsTable[UIMenuItemID.DOWNLOAD];
                downloadParameterFdtMenuItem.Enabled = menuItem.Enabled;
            }

            // Standard entries carry an application ID and use ForceDeactivate instead of Enabled.
            // The dynamic pass later sets Enabled from the DTM's function status but keeps a
            // force-deactivated entry disabled.
            FdtMenuItem onlineParameterFdtMenuItem = new FdtMenuItem(
                resourceManager.GetString("ONLINE_PARAMETER"),
                new System.EventHandler(OnItemStdFunctionClick),
                UIApplicationID.ONLINE_PARAMETER);
            if (deactivatedMenuEntryList.Contains("Device.OnlineParameter"))
            {
                onlineParameterFdtMenuItem.ForceDeactivate = true;
            }
            // Registered under its application ID so a matching standard function declared by the
            // DTM updates this entry instead of adding a second one.
            standardFunctionTable.Add(onlineParameterFdtMenuItem.AppId, onlineParameterFdtMenuItem);

            FdtMenuItem offlineParameterFdtMenuItem = new FdtMenuItem(
                resourceManager.GetString("OFFLINE_PARAMETER"),
                new System.EventHandler(OnItemStdFunctionClick),
                UIApplicationID.OFFLINE_PARAMETER);
            if (deactivatedMenuEntryList.Contains("Device.OfflineParameter"))
            {
                offlineParameterFdtMenuItem.ForceDeactivate = true;
            }
            standardFunctionTable.Add(offlineParameterFdtMenuItem.AppId, offlineParameterFdtMenuItem);

            FdtMenuItem uploadAllparametersFdtMenuItem = new FdtMenuItem(resourceManager.GetString("UPLOAD_ALL_PARAMETERS"), new System.EventHandler(OnUploadAllParametersClicked));
            uploadAllparametersFdtMenuItem.Enabled = true;
            if (deactivatedMenuEntryList.Contains("Device.UploadAll"))
            {
                uploadAllparametersFdtMenuItem.ForceDeactivate = true;
            }
            // Without the right, the entry is disabled even when it is not deactivated.
            if (!isEditingPossible)
            {
                uploadAllparametersFdtMenuItem.Enabled = false;
            }

            FdtMenuItem downloadAllParametersFdtMenuItem = new FdtMenuItem(resourceManager.GetString("DOWNLOAD_ALL_PARAMETERS"), new System.EventHandler(OnDownloadAllParametersClicked));
            downloadAllParametersFdtMenuItem.Enabled = true;
            if (deactivatedMenuEntryList.Contains("Device.DownloadAll"))
            {
                downloadAllParametersFdtMenuItem.ForceDeactivate = true;
            }
            if (!isEditingPossible)
            {
                downloadAllParametersFdtMenuItem.Enabled = false;
            }

            parametersSubmenu.MenuItems.Add(uploadParameterFdtMenuItem);
            parametersSubmenu.MenuItems.Add(downloadParameterFdtMenuItem);
            // Adding the text "-" inserts a separator between the groups of the parameters
            // submenu.
            parametersSubmenu.MenuItems.Add("-");
            parametersSubmenu.MenuItems.Add(uploadAllparametersFdtMenuItem);
            parametersSubmenu.MenuItems.Add(downloadAllParametersFdtMenuItem);
            parametersSubmenu.MenuItems.Add("-");
            parametersSubmenu.MenuItems.Add(onlineParameterFdtMenuItem);
            parametersSubmenu.MenuItems.Add(offlineParameterFdtMenuItem);


            FdtMenuItem offlineCompareFdtMenuItem = new FdtMenuItem(
                resourceManager.GetString("OFFLINE_COMPARE"),
                new System.EventHandler(OnOfflineCompareClicked),
                UIApplicationID.OFFLINE_COMPARE);
            if (deactivatedMenuEntryList.Contains("Device.OfflineCompare"))
            {
                offlineCompareFdtMenuItem.ForceDeactivate = true;
            }
            standardFunctionTable.Add(offlineCompareFdtMenuItem.AppId, offlineCompareFdtMenuItem);

            FdtMenuItem onlineCompareFdtMenuItem = new FdtMenuItem(
                resourceManager.GetString("ONLINE_COMPARE"),
                new System.EventHandler(OnOnlineCompareClicked),
                UIApplicationID.ONLINE_COMPARE);
            // The node is used as a DTM proxy without a null check. This builder is reached only
            // from the DTM case of ContextMenu.
            IDtmProxy dtmProxy = currentProxy as IDtmProxy;
            // Online compare is enabled only for DTMs whose encapsulated object implements
            // IDtmOnlineDiagnosis and that are Online, Dialogue or Busy. Otherwise its Enabled is
            // left as the item was constructed.
            if (dtmProxy.EncapsulatedObject is Jigfdt.Fdt100.IDtmOnlineDiagnosis)
            {
                if (dtmProxy.DtmState == DtmState.DtmStateOnline
                 || dtmProxy.DtmState == DtmState.DtmStateDialogue
                 || dtmProxy.DtmState == DtmState.DtmStateBusy)
                {
                    onlineCompareFdtMenuItem.Enabled = true;
                }
            }
            if (deactivatedMenuEntryList.Contains("Device.OnlineCompare"))
            {
                onlineCompareFdtMenuItem.ForceDeactivate = true;
            }
            standardFunctionTable.Add(onlineCompareFdtMenuItem.AppId, onlineCompareFdtMenuItem);

            FdtMenuItem onlineAllCompareFdtMenuItem;
            // This entry shares ONLINE_COMPARE with the single compare but is not added to
            // standardFunctionTable. A DTM's ONLINE_COMPARE standard function therefore updates
            // only the single compare entry.
            onlineAllCompareFdtMenuItem = new FdtMenuItem(
                resourceManager.GetString("ONLINE_ALL_COMPARE"),
                new System.EventHandler(OnOnlineAllCompareClicked),
                UIApplicationID.ONLINE_COMPARE);
            if (deactivatedMenuEntryList.Contains("Device.OnlineCompareAll"))
            {
                onlineAllCompareFdtMenuItem.Enabled = false;
            }
            else
            {
                if (dtmProxy.DtmState == DtmState.DtmStateOnline
                 || dtmProxy.DtmState == DtmState.DtmStateDialogue
                 || dtmProxy.DtmState == DtmState.DtmStateBusy)
                {
                    onlineAllCompareFdtMenuItem.Enabled = true;
                }
            }

            FdtMenuItem parametersFdtMenuItem = new FdtMenuItem(
                resourceManager.GetString("CONFIGURATION"),
                new System.EventHandler(OnItemStdFunctionClick),
                UIApplicationID.CONFIGURATION);
            if (deactivatedMenuEntryList.Contains("Device.Configuration"))
            {
                parametersFdtMenuItem.ForceDeactivate = true;
            }
            standardFunctionTable.Add(parametersFdtMenuItem.AppId, parametersFdtMenuItem);


            // The scan entry has no handler of its own. When scanning is possible it becomes a
            // submenu with one item per channel, each tagged with its channel.
            FdtMenuItem scanTopologyFdtMenuItem = new FdtMenuItem(resourceManager.GetString("ScanTopology"));
            bool CommdriverDTM = false;
            bool shouldNotBeScanned = false;

            // A case-insensitive ProgId match in the negative list disables scanning for this DTM.
            foreach (string regEntry in negativeTopologyScanList)
            {
                if (string.Compare(regEntry, dtmProxy.ProgId, true) == 0)
                {
                    CommdriverDTM = true;
                }
            }

            if (deactivatedMenuEntryList.Contains("Device.TopologyScan"))
            {
                shouldNotBeScanned = true;
            }

            if (CommdriverDTM | shouldNotBeScanned)
            {
                scanTopologyFdtMenuItem.Enabled = false;
            }
            else if (currentProxy.Children.Count > 0
                && stdFunctionsTable[UIMenuItemID.DTM_IDTM2_TOPOLOGY_SCAN].Enabled)
            {
                foreach (IFdtChannelProxy channelProxy in currentProxy.Children)
                {
                    Jigfdt.Fdt100.IFdtChannelScan fdtChannelScan =
                        channelProxy.EncapsulatedObject as Jigfdt.Fdt100.IFdtChannelScan;
                    if (fdtChannelScan != null)
                    {
                        FdtMenuItem scanTopologyFdtMenuItemCure = new FdtMenuItem();
                        scanTopologyFdtMenuItemCure.Text = channelProxy.Name;
                        scanTopologyFdtMenuItemCure.Tag = channelProxy;
                        scanTopologyFdtMenuItemCure.Visible = true;
                        scanTopologyFdtMenuItemCure.Enabled = true;
                        scanTopologyFdtMenuItemCure.Click += new EventHandler(OnScanTopologyClicked);
                        scanTopologyFdtMenuItem.MenuItems.Add(scanTopologyFdtMenuItemCure);
                    }
                }
                scanTopologyFdtMenuItem.Enabled = true;
            }
            else if (currentProxy.Children.Count > 0
                && stdFunctionsTable[UIMenuItemID.DTM_TOPOLOGY_SCAN].Enabled)
            {
                foreach (IFdtChannelProxy channelProxy in currentProxy.Children)
                {
                    FdtMenuItem scanTopologyFdtMenuItemCure = new FdtMenuItem();
                    scanTopologyFdtMenuItemCure.Text = channelProxy.Name;
                    scanTopologyFdtMenuItemCure.Tag = channelProxy;
                    scanTopologyFdtMenuItemCure.Visible = true;
                    scanTopologyFdtMenuItemCure.Enabled = true;
                    scanTopologyFdtMenuItemCure.Click += new EventHandler(OnScanTopologyClicked);
                    scanTopologyFdtMenuItem.MenuItems.Add(scanTopologyFdtMenuItemCure);
                }
                scanTopologyFdtMenuItem.Enabled = true;
            }
            else
            {
                scanTopologyFdtMenuItem.Enabled = false;
            }

            FdtMenuItem observeFdtMenuItem = new FdtMenuItem(resourceManager.GetString("OBSERVE"), new System.EventHandler(OnItemStdFunctionClick), UIApplicationID.OBSERVE);
            if (deactivatedMenuEntryList.Contains("Device.Configuration"))
            {
                observeFdtMenuItem.ForceDeactivate = true;
            }
            // Registered like the other standard entries so the DTM's OBSERVE function can set its
            // state and Tag.
            standardFunctionTable.Add(observeFdtMenuItem.AppId, observeFdtMenuItem);

            FdtMenuItem diagnosisFdtMenuItem = new FdtMenuItem(resourceManager.GetString("DIAGNOSIS"), new System.EventHandler(OnItemStdFunctionClick), UIApplicationID.DIAGNOSIS);
            if (deactivatedMenuEntryList.Contains("Device.Diagnosis"))
            {
                diagnosisFdtMenuItem.ForceDeactivate = true;
            }
            standardFunctionTable.Add(diagnosisFdtMenuItem.AppId, diagnosisFdtMenuItem);

            // Import/export has no deactivation or rights check and keeps the state it was
            // constructed with.
            FdtMenuItem importExportFdtMenuItem = new FdtMenuItem(resourceManager.GetString("IMPORT_EXPORT"), new System.EventHandler(OnImportExportClicked));

            #region Create Command Based MenuItem            
            FdtMenuItem commandBasedMenuItem = null;
            // by now, we've only got "Device.Info" - Command            

            commandBasedMenuItem = CreateCommandBasedContextMenuItem(currentProxy, "Device.Info");
            if (commandBasedMenuItem != null && deactivatedMenuEntryList.Contains("Device.Info"))
            {
                commandBasedMenuItem.Enabled = false;
            }
            #endregion

            // The order below is the visible order of the section. The separators are separate
            // FdtMenuItem("-") entries.
            ctxMenu.Add(connectFdtMenuItem);
            ctxMenu.Add(connectAllFdtMenuItem);
            ctxMenu.Add(disconnectFdtMenuItem);
            ctxMenu.Add(new FdtMenuItem("-"));
            ctxMenu.Add(parametersSubmenu);
            ctxMenu.Add(new FdtMenuItem("-"));
            ctxMenu.Add(offlineCompareFdtMenuItem);
            ctxMenu.Add(onlineCompareFdtMenuItem);
            ctxMenu.Add(onlineAllCompareFdtMenuItem);
            ctxMenu.Add(parametersFdtMenuItem);
            ctxMenu.Add(new FdtMenuItem("-"));
            ctxMenu.Add(scanTopologyFdtMenuItem);
            ctxMenu.Add(new FdtMenuItem("-"));
            ctxMenu.Add(observeFdtMenuItem);
            ctxMenu.Add(diagnosisFdtMenuItem);
            ctxMenu.Add(new FdtMenuItem("-"));
            ctxMenu.Add(importExportFdtMenuItem);
            if (commandBasedMenuItem != null)
            {
                ctxMenu.Add(commandBasedMenuItem);
            }
            ctxMenu.Add(new FdtMenuItem("-"));

            return new FdtContextMenu(ctxMenu.ToArray());
        }


        /// <summary>
        /// Builds a menu entry for a registered command, using the command manager and common
        /// resource service from the DTM container's site.
        /// </summary>
        private FdtMenuItem CreateCommandBasedContextMenuItem(IProjectNode currentProxy, string commandId)
        {
            FdtMenuItem item = null;
            ICommonResourceService2 commonResourceService = (ICommonResourceService2)currentProxy.SyritiaFdtContainer.Site.GetService(typeof(ICommonResourceService2));
            ISyritiaCommandManager manager = (ISyritiaCommandManager)currentProxy.SyritiaFdtContainer.Site.GetService(typeof(ISyritiaCommandManager));

            if (commonResourceService != null && manager != null)
            {
                CommandInfo command = manager.GetCommandInfo(commandId);

                if (command != null)
                {
                    // The command's display name is localized through the common resource service.
                    // An empty translation falls back to the raw command ID.
                    string text = commonResourceService.GetString(command.DisplayName);
                    if (string.IsNullOrEmpty(text))
                    {
                        text = commandId;
                    }

                    // The command state is checked again at click time. The command runs only if
                    // it is still Available then, whatever the menu showed when it was built.
                    item = new FdtMenuItem(text,
                        delegate { if (command.GetCommandState(CommandState.HOST_PROXY_CONTEXT_MENU, this.treeCtrl) == CommandStates.Available) { command.Execute(CommandState.HOST_PROXY_CONTEXT_MENU, this.treeCtrl); } });

                    // Enabled mirrors whether the DTM proxy is currently usable.
                    item.Enabled = currentProxy.IsUsable;
                }
            }

            return item;
        }

        /// <summary>
        /// Clears standardFunctionTable, ending the link between application IDs and this menu's
        /// standard entries. It must run after CreateDynamicFdtFunctionContextMenu.
        /// </summary>
        private FdtContextMenu CreateDtmFunctionContextMenu(IDtmProxy currentProxy)
        {
            List<FdtMenuItem> ctxMenu = new List<FdtMenuItem>();
            standardFunctionTable.Clear();
            string reason = string.Empty;

            FdtMenuItem reloadMenuItem = new FdtMenuItem(resourceManager.GetString("ReloadDtmInstance"), new System.EventHandler(OnReloadDtmInstanceClicked));
            if (currentProxy.CanReloadDtm(ref reason))
            {
                reloadMenuItem.Enabled = true;
            }
            else
            {
                reloadMenuItem.Enabled = false;
            }

            return new FdtContextMenu(ctxMenu.ToArray());
        }

        /// <summary>
        /// creates the context menu for a FdtVirtual
        /// </summary>
        /// <param name="currentProxy">the node for which the context menu has to created</param>
        private FdtContextMenu CreateVirtualContextMenu(IProjectNode currentProxy)
        {
            #region inits
            IList<string> deactivatedMenuEntryList = mediatorDeactivedMenuEntryList.GetDeactivatedMenuEntriesforDtm(currentProxy.ProgId);
            List<FdtMenuItem> ctxMenu = new List<FdtMenuItem>(2);
            FdtMenuItem renameFdtMenuItem = new FdtMenuItem(resourceManager.GetString("RENAME"), new System.EventHandler(OnRenameClicked));
            #endregion inits

            if (deactivatedMenuEntryList.Contains("Edit.Rename"))
            {
                renameFdtMenuItem.Enabled = false;
            }
            else
            {
                renameFdtMenuItem.Enabled = true;
            }

            ctxMenu.Add(renameFdtMenuItem);
            return new FdtContextMenu(ctxMenu.ToArray());
        }

        /// <summary>
        /// Creates context menu items based on FDT functions supported by the DTM
        /// </summary>
        /// <param name="currentProxy">contains all information about implemented FDT functions and the DTM itself</param>
        private FdtContextMenu CreateDynamicFdtFunctionContextMenu(IDtmProxy currentProxy)
        {
            FdtContextMenu ctxMenu = null;
            if (currentProxy.IsUsable && currentProxy.Parent != null)
            {
                if (currentProxy.Functions == null)
                {
                    currentProxy.InitializeFunction();
                }
                if (currentProxy.Functions != null)
                {
                    ctxMenu = new FdtContextMenu();
                    // The flag is reset so the top-level group gets the localized Functions label.
                    // Nested groups then use their own labels.
                    isFirstFunctionEntry = true;
                    CreateDynamicFunctionsContextMenu(currentProxy.ProgId, currentProxy.Functions, ctxMenu.MenuItems);
                }
            }
            return ctxMenu;
        }

        /// <summary>
        /// recursive method to create context menu items
        /// </summary>
        private void CreateDynamicFunctionsContextMenu(String progId, IDtmFunctions dtmFunctions, Menu.MenuItemCollection menuItemCollection)
        {
            // The deactivation list is fetched again at each nesting level for the same ProgId,
            // and only Device.Functions is checked.
            IList<string> deactivatedMenuEntryList = mediatorDeactivedMenuEntryList.GetDeactivatedMenuEntriesforDtm(progId);

            String label;
            // The top-level entry always reads Functions. A nested group with an empty label also
            // falls back to it, so no submenu is left without a caption.
            if (isFirstFunctionEntry)
            {
                label = resourceManager.GetString("Functions");
                isFirstFunctionEntry = false;
            }
            else
            {
                label = dtmFunctions.Label;
                if (string.IsNullOrEmpty(label))
                {
                    label = resourceManager.GetString("Functions");
                }
            }
            FdtMenuItem menuItem = new FdtMenuItem(label);
            menuItem.Tag = null;
            if (deactivatedMenuEntryList.Contains("Device.Functions"))
            {
                menuItem.Enabled = false;
            }
            else
            {
                menuItem.Enabled = true;
            }
            menuItemCollection.Add(menuItem);
            foreach (IAbstractBaseElement abstractBaseElement in dtmFunctions.FunctionEntries)
            {
                if (abstractBaseElement is IDtmFunctions)
                {
                    IDtmFunctions subDtmFunctions = abstractBaseElement as IDtmFunctions;
                    CreateDynamicFunctionsContextMenu(progId, subDtmFunctions, menuItem.MenuItems);
                }
                else if (abstractBaseElement is IDtmStandardFunctions)
                {
                    IDtmStandardFunctions stdFunctions = abstractBaseElement as IDtmStandardFunctions;
                    CreateDynamicStandardFunctionsContextMenu(progId, stdFunctions, menuItem.MenuItems);
                }
                else
                {
                    bool addItem = false;
                    FdtMenuItem subMenuItem = new FdtMenuItem();
                    if (abstractBaseElement is IDtmFunction)
                    {
                        IDtmFunction dtmFunction = abstractBaseElement as IDtmFunction;
                        if (dtmFunction == null)
                        {
                            throw new ArgumentNullException("func");
                        }
                        subMenuItem.Text = dtmFunction.Label;
                        subMenuItem.Tag = dtmFunction;

                        // Without status data, the item keeps its default visibility and enabled
                        // state.
                        if (dtmFunction.DtmFunctionStatus != null)
                        {
                            subMenuItem.Visible = !dtmFunction.DtmFunctionStatus.Hidden;
                            subMenuItem.Enabled = dtmFunction.DtmFunctionStatus.Enabled;
                            subMenuItem.Checked = dtmFunction.DtmFunctionStatus.Checked;

                            // The DTM can turn any function into a separator by flagging it, which
                            // replaces the label with "-".
                            if (dtmFunction.DtmFunctionStatus.Separator)
                            {
                                subMenuItem.Text = "-";
                            }
                        }
                        subMenuItem.Click += new EventHandler(OnItemFunctionClick);
                        addItem = true;
                    }
                    else if (abstractBaseElement is IDtmStandardFunction)
                    {
                        IDtmStandardFunction standardFunction = abstractBaseElement as IDtmStandardFunction;
                        if (standardFunction == null)
                        {
                            throw new ArgumentNullException("standardFunction");
                        }
                        FdtMenuItem stdMenuItem;
                        // A standard function whose application ID matches a fixed entry updates
                        // that entry's Tag and state and is not added here. This keeps each
                        // standard function in one place, in the standard section.
                        if (standardFunctionTable.TryGetValue(standardFunction.ApplicationId.ApplicationIdValue, out stdMenuItem))
                        {
                            stdMenuItem.Tag = standardFunction;

                            if (standardFunction.DtmFunctionStatus != null)
                            {
                                // A force-deactivated entry stays disabled even when the DTM
                                // reports the function as enabled.
                                if (stdMenuItem.ForceDeactivate)
                                    stdMenuItem.Enabled = false;
                                else
                                    stdMenuItem.Enabled = standardFunction.DtmFunctionStatus.Enabled;

                                stdMenuItem.Visible = !standardFunction.DtmFunctionStatus.Hidden;
                                stdMenuItem.Checked = standardFunction.DtmFunctionStatus.Checked;

                                if (standardFunction.DtmFunctionStatus.Separator)
                                {
                                    stdMenuItem.Text = "-";
                                }
                            }
                            addItem = false;
                        }
                        else
                        {
                            subMenuItem.Text = standardFunction.Name;
                            subMenuItem.Tag = standardFunction;

                            if (standardFunction.DtmFunctionStatus != null)
                            {
                                subMenuItem.Visible = !standardFunction.DtmFunctionStatus.Hidden;
                                subMenuItem.Enabled = standardFunction.DtmFunctionStatus.Enabled;
                                subMenuItem.Checked = standardFunction.DtmFunctionStatus.Checked;

                                if (standardFunction.DtmFunctionStatus.Separator)
                                {
                                    subMenuItem.Text = "-";
                                }
                            }
                            subMenuItem.Click += new EventHandler(OnItemStdFunctionClick);
                            addItem = true;
                        }
                    }
                    else if (abstractBaseElement is IDocument)
                    {
                        IDocument document = abstractBaseElement as IDocument;
                        if (document == null)
                        {
                            throw new ArgumentNullException("document");
                        }
                        subMenuItem.Text = document.Label;
                        subMenuItem.Tag = document;
                        subMenuItem.Click += new EventHandler(OnItemDocumentClick);
                        addItem = true;
                    }
                    if (addItem)
                    {
                        menuItem.MenuItems.Add(subMenuItem);
                    }
                }
            }
            // A group that ended up with no children, after matches went to the fixed entries, is
            // left disabled rather than opening empty.
            if (menuItem.MenuItems.Count < 1)
            {
                menuItem.Enabled = false;
            }
        }

        /// <summary>
        /// creates the context menu for FdtStandardFunctions
        /// </summary>
        private void CreateDynamicStandardFunctionsContextMenu(String progId, IDtmStandardFunctions stdFuncs, Menu.MenuItemCollection ctxMenu)
        {
            FdtMenuItem subMenuItem = new FdtMenuItem(stdFuncs.Name);
            subMenuItem.Tag = null;
            subMenuItem.Enabled = true;
            ctxMenu.Add(subMenuItem);
            foreach (IAbstractBaseElement fnc in stdFuncs.FunctionEntries)
            {
                if (fnc is IDtmFunctions)
                {
                    IDtmFunctions subDtmFunctions = fnc as IDtmFunctions;
                    // isFirstFunctionEntry is already false by now, so nested groups here use
                    // their own label or the Functions fallback.
                    CreateDynamicFunctionsContextMenu(progId, subDtmFunctions, subMenuItem.MenuItems);
                }
                else
                {

                    FdtMenuItem commandMenuItem = new FdtMenuItem();
                    if (fnc is IDtmFunction)
                    {
                        IDtmFunction dtmFunction = fnc as IDtmFunction;
                        if (dtmFunction == null)
                        {
                            throw new ArgumentNullException("dtmFunction");
                        }
                        commandMenuItem.Text = dtmFunction.Label;
                        commandMenuItem.Tag = dtmFunction;

                        if (dtmFunction.DtmFunctionStatus != null)
                        {
                            commandMenuItem.Visible = !dtmFunction.DtmFunctionStatus.Hidden;
                            commandMenuItem.Enabled = dtmFunction.DtmFunctionStatus.Enabled;
                            commandMenuItem.Checked = dtmFunction.DtmFunctionStatus.Checked;

                            if (dtmFunction.DtmFunctionStatus.Separator)
                            {
                                commandMenuItem.Text = "-";
                            }
                        }
                        commandMenuItem.Click += new EventHandler(OnItemFunctionClick);
                    }

                    // Every non-group entry is added. Only entries that are IDtmFunction get text,
                    // Tag, status and a click handler.
                    subMenuItem.MenuItems.Add(commandMenuItem);
                }
            }
        }
        #endregion create context menu
        #endregion methods
        #region fields
        /// <summary>
        /// The tree control this manager serves. It provides the current selection, the site for
        /// services and the tree-type checks that decide which sections appear.
        /// </summary>
        private readonly IFdtTreeCtrl treeCtrl;
        private readonly TreeViewAdv fdtTree;
        private readonly ResourceManager resourceManager;
        /// <summary>
        /// Maps application IDs to the fixed standard entries of the menu being built. It is the
        /// only link between CreateFdtStdFunctionMenu and the dynamic pass.
        /// </summary>
        private readonly IDictionary<ApplicationID, FdtMenuItem> standardFunctionTable;
        #endregion fields
        #endregion protected
    }

    public partial class ContextMenuManager
    {
        /// <summary>
        /// Shown by the progress handlers. The Changed handlers skip when it is null, while the
        /// Ended handlers expect it to be set.
        /// </summary>
        private ProgressForm progressForm;
        /// <summary>
        /// The node of the most recently built menu. Every click handler that does not read an
        /// item's Tag acts on this node.
        /// </summary>
        private IProjectNode currentContext;
        /// <summary>
        /// Marks the next function group as the top-level one, so it gets the localized Functions
        /// caption.
        /// </summary>
        private bool isFirstFunctionEntry;
        /// <summary>
        /// Standard function states from the UI menu manager, read to enable connect, disconnect,
        /// upload, download and the topology scan.
        /// </summary>
        private IDictionary<UIMenuItemID, IUIMenuItem> stdFunctionsTable;
        private IUiMenuManager menuManager;
        /// <summary>
        /// ProgIds read once from configuration. A DTM listed here never gets an enabled topology
        /// scan entry.
        /// </summary>
        private IList<String> negativeTopologyScanList;
        private IFdtMediatorDeactivatedMenuEntry mediatorDeactivedMenuEntryList;
        /// <summary>
        /// Set by the click handlers before connecting or disconnecting. They decide which title
        /// the progress handlers show.
        /// </summary>
        private bool connectAllClicked = false;
        private bool disconnectAllClicked = false;

    }
}
