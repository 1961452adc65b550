/*
 * Shows the project nodes of an FDT container in a Syncfusion TreeViewAdv and turns tree actions
 * (selection, label edits, double clicks, keyboard shortcuts, context menus and drag and drop)
 * into calls on the container or on the IProjectNode and IDtmProxy objects stored in each tree
 * node's Tag. Initialize must receive the container before the container-dependent handlers run,
 * and it subscribes to container events that refresh node texts or trigger redraws. The waitObject
 * field is a busy marker set while a selection is processed; while it is set, selection, context
 * menus and project closing are refused and WndProc drops every window message. UpdateTree,
 * AddChildToTree, RedrawTree and the DTM state hooks only marshal to the UI thread or do nothing
 * here, and they are virtual so a subclass can supply the tree building.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using Syncfusion.Windows.Forms.Tools;
using Syritia.Fdt.Container;
using Syritia.Internal.Fdt.UI;
using Syritia.UIFramework;
using Syritia.Components;
using System.Security.Permissions;
using System.Diagnostics;
using Syncfusion.Drawing;

namespace Syritia.Fdt.UI.Controls
{
    /// <summary>
    /// User control that implements IFdtTreeCtrl; every tree node's Tag is expected to hold the
    /// IProjectNode it displays, and most handlers dispatch on that Tag's type.
    /// </summary>
    public class FdtCommonTreeCtrl : UserControl, IFdtTreeCtrl
    {
        /// <summary>
        /// Backing delegate for SelectionChanged; raised only through OnSelectionChanged, with this
        /// control as sender.
        /// </summary>
        private event EventHandler<SelectionChangedEventArgs> selectionChanged;
        /// <summary>
        /// Backing delegate for FdtChannelProxySelectionRequired; the handler returns the chosen
        /// channel, so the add accessor allows at most one subscriber.
        /// </summary>
        private FdtChannelProxySelectionRequiredEventHandler fdtChannelProxySelectionRequired;


        /// <summary>
        /// The tree control itself, created and wired to the handlers below in InitializeComponent.
        /// </summary>
        protected TreeViewAdv fdtTree;
        /// <summary>
        /// Tree node the context menu and label editing act on; BeforeSelect and AfterSelect set it
        /// from the tree selection, and fdtTree_ShowContextMenu sets it to the node under the
        /// mouse, which need not be the selected node.
        /// </summary>
        protected TreeNodeAdv currentSelectedNode;
        /// <summary>
        /// Detached node built by fdtTree_DragOver whose Tag carries the dragged DTM proxy;
        /// TreeDragDrop_QueryAllowedPositionsForNode reads the source from it. DragOver clears it
        /// to null at the start of each call.
        /// </summary>
        protected TreeNodeAdv currentSourceNode;
        /// <summary>
        /// Used as the left, right and state image list of the tree, so OverlayPlusIcon and
        /// InternalDtmStateChangedEx add their composed images to this list when a node is
        /// attached.
        /// </summary>
        protected ImageList imageListFdtTree;
        protected ImageList dtmImageList;
        protected ImageList imageListOverlayIcons;
        /// <summary>
        /// Drag-highlight helper; fdtTree_DragOver feeds it the node under the cursor, and
        /// fdtTree_DragDrop reads its HighlightNode and DropPosition as the drop target.
        /// </summary>
        protected TreeViewAdvDragHighlightTracker treeViewDragHighlightTracker;

        /// <summary>
        /// Supplies the message and caption for the not-unique-name box in
        /// fdtTree_NodeEditorValidating; exposed through TreeCtrlResManager.
        /// </summary>
        protected ResourceManager resourceManager;
        /// <summary>
        /// Set by Initialize; handlers that add, move, copy or rename nodes and the busy flag
        /// IsWorkInProgress all go through this reference.
        /// </summary>
        protected ISyritiaFdtContainer syritiaFdtContainer;
        /// <summary>
        /// Builds the WinForms ContextMenu for a DTM or channel node in InternalBuildContextMenu.
        /// </summary>
        protected ContextMenuManager contextMenuManager;
        /// <summary>
        /// Registry of DTM proxies whose OnlineStateChanged and DtmStateChanged events are
        /// attached, so AttachDtmProxyEvents and DetachDtmProxyEvents subscribe and unsubscribe
        /// each proxy at most once.
        /// </summary>
        protected IList<IDtmProxy> initializedDtms;

        /// <summary>
        /// Each attach status flag lets its Attach/Detach pair be called repeatedly: attaching only
        /// happens from NoEventsAttached and detaching only from EventsAttached.
        /// </summary>
        private EventAttachStatus fdtContainerEventsAttachStatus;
        private EventAttachStatus contextMenuManagerEventsAttachStatus;
        private EventAttachStatus treeViewDragHighlightTrackerEventsAttachStatus;
        
        /// <summary>
        /// Set by fdtTree_MouseDown on a second click; the next BeforeExpand or BeforeCollapse
        /// cancels itself and clears it, so a double click does not toggle the node.
        /// </summary>
        protected bool bDoubleClick;
        /// <summary>
        /// True while a context menu is pending; if the control is busy, the flag stays true and
        /// fdtTree_AfterSelect shows the menu once its work finishes.
        /// </summary>
        protected bool ShowContextMenu;
        /// <summary>
        /// Chooses how Utility.CreateDtmNameFromPattern builds node texts and whether the edited
        /// label goes to FdtTag or Name.
        /// </summary>
        protected DtmNameDisplayPattern dtmNameDisplayPattern;
        protected bool displayBusAddress;
        /// <summary>
        /// Stored by SuspendUpdateTree for use by subclasses; not read elsewhere in this class.
        /// </summary>
        protected bool suspendUpdate;
        /// <summary>
        /// When true, fdtTree_NodeEditorValidating rejects a new label that the project reports as
        /// not unique.
        /// </summary>
        bool useUniqueNames;

        /// <summary>
        /// Non-null only inside the guarded block of fdtTree_AfterSelect; its presence is what the
        /// other handlers and WndProc test as the busy state.
        /// </summary>
        object waitObject;

        /// <summary>
        /// singleClickRunning is true while fdtTree_AfterSelect runs; a double click arriving
        /// meanwhile stores its sender and arguments in the next three fields and sets
        /// doubleClickShouldRun so AfterSelect replays it at the end.
        /// </summary>
        private bool singleClickRunning;
        private bool doubleClickShouldRun;
        private object doubleClickSender;
        private MouseEventArgs doubleClickMouseEvents;

        /// <summary>
        /// Time of the last label validation; fdtTree_DoubleClick ignores double clicks within two
        /// seconds of it.
        /// </summary>
        private DateTime LastNodeEditorValidatingHack;

        /// <summary>
        /// Owns the three image lists created in InitializeComponent and is disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Raised after a tree selection is processed or when SetSelectedNode runs on the UI
        /// thread; the args carry the project node and whether editing is allowed.
        /// </summary>
        public event EventHandler<SelectionChangedEventArgs> SelectionChanged
        {
            add { this.selectionChanged += value; }
            remove { this.selectionChanged -= value; }
        }

        /// <summary>
        /// Only one handler may be attached because the delegate returns a value; a second add
        /// throws EventCanOnlyBeAccessOnceException. Removing the handler brings the delegate back
        /// to null, which allows a new add.
        /// </summary>
        public event FdtChannelProxySelectionRequiredEventHandler FdtChannelProxySelectionRequired
        {
            add
            {
                // The check tests the delegate, so even the same handler cannot be added twice.
                if (this.fdtChannelProxySelectionRequired != null)
                {
                    throw new EventCanOnlyBeAccessOnceException("FdtChannelProxySelectionRequired");
                }
                this.fdtChannelProxySelectionRequired += value;
            }
            remove
            {
                this.fdtChannelProxySelectionRequired -= value;
            }
        }

        /// <summary>
        /// Default for UpdateTree() and decides whether AddChild hides channels on the clones it
        /// creates (both hide flags are set to the negation of this value).
        /// </summary>
        public bool ShowChannels
        {
            get;
            set;            
        }

        public bool SupressShowChannels
        {
            get;
            set;
        }

        public ResourceManager TreeCtrlResManager
        {
            get { return resourceManager; }
        }

        public TreeViewAdv FdtTree
        {
            get { return this.fdtTree; }
        }

        public TreeNodeAdv CurrentSelectedTreeNode
        {
            get { return this.currentSelectedNode; }
        }

        /// <summary>
        /// Returns the Tag of the tree's selected node when it is an IProjectNode; returns null
        /// when nothing is selected or the Tag is of another type.
        /// </summary>
        public IProjectNode SelectedNode
        {
            get 
            {
                if (this.fdtTree.SelectedNode != null)
                    return this.fdtTree.SelectedNode.Tag as IProjectNode;
                else
                    return null;
            }
            // Calls SetSelectedNode only when the value differs from the current Tag, so assigning
            // the already selected node raises no SelectionChanged, and assigning null with no
            // selection does nothing.
            set 
            {
                if ( ((this.fdtTree.SelectedNode == null) && (value != null))
                 || ( (this.fdtTree.SelectedNode != null) && (this.fdtTree.SelectedNode.Tag != value) ) )
                {
                    SetSelectedNode( value );
                }
            }
        }

        /// <summary>
        /// Explicit interface member that exposes Control.ParentForm through IFdtTreeCtrl.
        /// </summary>
        System.Windows.Forms.Form IFdtTreeCtrl.ParentForm
        {
            get { return this.ParentForm; }
        }

        /// <summary>
        /// Colour handed to the drag tracker in treeViewDragHighlightTracker_QueryDragInsertInfo:
        /// red for an above/below insertion line, the tree's back colour when dropping onto a node
        /// or when nothing is allowed.
        /// </summary>
        protected Color currentHighlightColor = System.Drawing.Color.Red;

        /// <summary>
        /// Constructor of the Tree control
        /// </summary>
        public FdtCommonTreeCtrl()
        {
            // Designer setup creates the tree, the image lists and all tree event wiring except
            // KeyDown, which Initialize adds.
            this.InitializeComponent();
            this.SupressShowChannels = false;
        }

        /// <summary>
        /// Initializes the object with the FDT container.
        /// </summary>
        /// <param name="syritiaFdtContainer">The FDT container shown by the tree.</param>
        public void Initialize(ISyritiaFdtContainer syritiaFdtContainer)
        {
            // The field is assigned before the null test, so a null argument leaves the field null
            // and then throws.
            this.syritiaFdtContainer = syritiaFdtContainer;

            if (this.syritiaFdtContainer == null)
            {
                throw new NullReferenceException("syritiaFdtContainer");
            }

            // Container events are guarded by their attach status, but the KeyDown handler has no
            // such guard, so each Initialize call adds another KeyDown subscription.
            this.AttachFdtContainerEvents();
            this.AttachKeyEventHandler();
        }

        /// <summary>
        /// Stores the new pattern and then walks every tree node from Root, calling
        /// UpdateParameters and rewriting the text of each node tagged with a DTM proxy.
        /// </summary>
        public void SetDtmNameDisplayPattern(DtmNameDisplayPattern dtmNameDisplayPattern, bool displayBusAddress)
        {
            this.dtmNameDisplayPattern = dtmNameDisplayPattern;
            this.displayBusAddress = displayBusAddress;
            this.UpdateDtmNameInSubNodes(fdtTree.Root);
        }

        /// <summary>
        /// Renaming a DTM is allowed only for the two patterns whose text comes from an editable
        /// value; fdtTree_BeforeEdit cancels DTM edits otherwise.
        /// </summary>
        public bool IsDtmRenamingEnabled()
        {
            return this.dtmNameDisplayPattern == DtmNameDisplayPattern.DTM_NAME_USER_DEFINITION 
                || this.dtmNameDisplayPattern == DtmNameDisplayPattern.DTM_NAME_FDT_TAG;
        }

        /// <summary>
        /// Base version only records the flag and ignores selectedNode; callers bracket a change
        /// with true, then false plus the node to show afterwards.
        /// </summary>
        public virtual void SuspendUpdateTree(bool suspendUpdate, IProjectNode selectedNode)
        {
            this.suspendUpdate = suspendUpdate;
        }

        public void SetUniqueNamesOptions(bool useUniqueNames)
        {
            this.useUniqueNames = useUniqueNames;
        }

        #region protected

        /// <summary>
        /// Raises SelectionChanged synchronously on the calling thread; nothing happens without
        /// subscribers.
        /// </summary>
        protected void OnSelectionChanged(SelectionChangedEventArgs arg)
        {
            if (this.selectionChanged != null)
            {
                this.selectionChanged(this, arg);
            }
        }

        /// <summary>
        /// Asks the single subscriber which channel to use. With no subscriber it falls back to the
        /// element at index 1 of UsableFdtChannelProxies; the callers in this class build these
        /// args only when the list has more than one entry, so that index exists for them.
        /// </summary>
        protected virtual IFdtChannelProxy OnFdtChannelProxySelectionRequired(FdtChannelProxySelectionRequiredEventArgs arg)
        {
            if (this.fdtChannelProxySelectionRequired != null)
            {
                return this.fdtChannelProxySelectionRequired(this, arg);
            }
            else
            {
                return arg.UsableFdtChannelProxies[1];
            }
        }

        /// <summary>
        /// Hook called by fdtContainer_TopologyChanged for a non-virtual node when the container
        /// asks for a redraw; empty here.
        /// </summary>
        protected virtual void RedrawTree(IProjectNode projectNode)
        {
        }

        /// <summary>
        /// Delegate type used to re-run UpdateTree on the UI thread through Control.Invoke.
        /// </summary>
        protected delegate void UpdateTreeCallback(bool showChannels);

        /// <summary>
        /// Uses the current ShowChannels value as the argument.
        /// </summary>
        public virtual void UpdateTree()
        {
            UpdateTree(this.ShowChannels);
        }

       
        /// <summary>
        /// From a worker thread it blocks in Invoke until the call completes on the UI thread; the
        /// delegate is created from the virtual method, so an override runs there. On the UI thread
        /// the base version does nothing.
        /// </summary>
        protected virtual void UpdateTree(bool showChannels)
        {
            if (this.InvokeRequired )
            {
                UpdateTreeCallback d = new UpdateTreeCallback(UpdateTree);
                this.Invoke(d, new object[] { showChannels });
            }
        }

        /// <summary>
        /// Delegate type for marshalling SetSelectedNode to the UI thread.
        /// </summary>
        protected delegate bool SetSelectedObjectCallback(IProjectNode selectedNode);

        /// <summary>
        /// On the UI thread it raises SelectionChanged with editing allowed set to true; it does
        /// not move the tree's own selection. It returns true in both branches, and the value
        /// returned through Invoke is discarded.
        /// </summary>
        protected virtual bool SetSelectedNode(IProjectNode selectedNode)
        {
            if (this.InvokeRequired)
            {
                SetSelectedObjectCallback d = new SetSelectedObjectCallback(SetSelectedNode);
                this.Invoke(d, new object[] { selectedNode });
            }
            else
            {
                OnSelectionChanged(new SelectionChangedEventArgs(selectedNode, true));
            }
            return true;
        }

        /// <summary>
        /// Delegate type for marshalling AddChildToTree to the UI thread.
        /// </summary>
        protected delegate void AddChildToTreeCallback(TreeNodeAdv parent, IProjectNode child, bool showChannels);


        /// <summary>
        /// Marshals to the UI thread, where the base version does nothing; the tree-building work
        /// is left to an override.
        /// </summary>
        protected virtual void AddChildToTree(TreeNodeAdv parent, IProjectNode child, bool showChannels)
        {
            if (this.InvokeRequired )
            {
                AddChildToTreeCallback d = new AddChildToTreeCallback(AddChildToTree);
                this.Invoke(d, new object[] { parent, child, showChannels });
            }
        }


        /// <summary>
        /// Delegate type for marshalling LookUpTreeNode to the UI thread.
        /// </summary>
        protected delegate void LookUpTreeNodeCallback(IProjectNode searchNode, TreeNodeAdv currentTreeNode, bool isOnline);
        /// <summary>
        /// Depth-first walk from currentTreeNode that colours every node whose Tag is searchNode:
        /// GreenYellow when online, the default background when offline. A channel child gets the
        /// same treatment as its DTM unless channels are hidden entirely.
        /// </summary>
        protected virtual void LookUpTreeNode(IProjectNode searchNode, TreeNodeAdv currentTreeNode, bool isOnline)
        {
            if (this.InvokeRequired )
            {
                LookUpTreeNodeCallback d = new LookUpTreeNodeCallback(LookUpTreeNode);
                this.Invoke(d, new object[] { searchNode, currentTreeNode, isOnline });
                return;
            }
            // Reference comparison of the model object; the walk continues after a match, so every
            // tree node showing the same object is updated.
            if (searchNode == currentTreeNode.Tag)
            {
                // The online branch casts the Tag straight to IDtmProxy, so searchNode must be a
                // DTM proxy here or the cast throws; the offline branch checks the type first.
                if (isOnline)
                {
                    currentTreeNode.Background = new BrushInfo(Color.GreenYellow);
                    IDtmProxy dtmProxySearchNode = (IDtmProxy)currentTreeNode.Tag;
                    bool hideUnusedChannels = dtmProxySearchNode.HideUnusedChannels;
                    bool hideUsedChannels = dtmProxySearchNode.HideUsedChannels;
                    // Channel children are skipped only when ShowChannels is false and both hide
                    // flags are true; for example, ShowChannels false, HideUnusedChannels true and
                    // HideUsedChannels false still colours the channel nodes.
                    if ((this.ShowChannels == true) || (hideUnusedChannels == false) || (hideUsedChannels == false))
                    {
                        foreach (TreeNodeAdv treeNode in currentTreeNode.Nodes)
                        {
                            if (treeNode.Tag is IFdtChannelProxy)
                            {
                                treeNode.Background = new BrushInfo(Color.GreenYellow);
                            }
                        }
                    }
                }
                else
                {
                    // Clears the background set earlier by the online branch.
                    currentTreeNode.ResetBackground();

                    if (currentTreeNode.Tag is IDtmProxy)
                    {
                        IDtmProxy dtmProxySearchNode = (IDtmProxy)currentTreeNode.Tag;
                        bool hideUnusedChannels = dtmProxySearchNode.HideUnusedChannels;
                        bool hideUsedChannels = dtmProxySearchNode.HideUsedChannels;
                        if ((this.ShowChannels == true) || (hideUnusedChannels == false) || (hideUsedChannels == false))
                        {
                            foreach (TreeNodeAdv treeNode in currentTreeNode.Nodes)
                            {
                                if (treeNode.Tag is IFdtChannelProxy)
                                {
                                    treeNode.ResetBackground();
                                }
                            }
                        }
                    }
                }
            }
            // Recurses into every child, so a match deep in the tree is found starting from any
            // ancestor.
            if (currentTreeNode.Nodes.Count != 0)
            {
                foreach (TreeNodeAdv childNode in currentTreeNode.Nodes)
                {
                    this.LookUpTreeNode(searchNode, childNode, isOnline);
                }
            }
        }

        /// <summary>
        /// Sets the text from the display pattern and bus address option; a null tree node is
        /// ignored.
        /// </summary>
        protected void SetTreeNodeText(TreeNodeAdv treeNode, IDtmProxy dtmProxy)
        {
            if (treeNode != null)
            {
                treeNode.Text = Utility.CreateDtmNameFromPattern(this.dtmNameDisplayPattern, this.displayBusAddress, dtmProxy);
            }
        }
        
        /// <summary>
        /// Preorder depth-first search below parentNode (the node itself is not tested); returns
        /// the first node whose Tag is the same object, or null.
        /// </summary>
        private TreeNodeAdv SearchNode(IProjectNode searchNode, TreeNodeAdv parentNode)
        {          
            foreach (TreeNodeAdv treeNode in parentNode.Nodes)
            {                                 
                if (searchNode == treeNode.Tag)
                {                    
                    return treeNode;
                }

                TreeNodeAdv resultNode = SearchNode(searchNode, treeNode);

                if (resultNode != null)
                    return resultNode;               
            }
            return null;
        }


        /// <summary>
        /// Methode to update the DtmName in sub tree nodes with a new DtmName.
        /// </summary>
        /// <param name="parentNode">The project node where the search begins</param>
        private void UpdateDtmNameInSubNodes(IProjectNode parentNode)
        {
            //find parent node
            if ((parentNode != null) && (parentNode.GetNodeType() == NodeType.DtmProxy))
            {
                // For each DTM in the model, its tree node is looked up with a full search from
                // Root; DTMs that have no tree node are skipped without calling UpdateParameters.
                IDtmProxy dtmProxy = parentNode as IDtmProxy;
                TreeNodeAdv treeNodeAdv = this.SearchNode(parentNode, this.fdtTree.Root);
                if (treeNodeAdv != null)
                {
                    dtmProxy.UpdateParameters();
                    this.SetTreeNodeText(treeNodeAdv, dtmProxy);
                }
            }
            // Recurses through the model's Children regardless of node type, so DTMs below
            // channels are reached too.
            if (parentNode != null)
            {
                /*Recursive search of the nodes*/
                foreach (IProjectNode child in parentNode.Children)
                {
                    UpdateDtmNameInSubNodes(child);
                }
            }
        }

        /// <summary>
        /// Walks the tree instead of the model; parentNode must not be null. Every node tagged with
        /// a DTM proxy gets UpdateParameters and a fresh text.
        /// </summary>
        private void UpdateDtmNameInSubNodes(TreeNodeAdv parentNode)
        {
            //find parent node
            if (parentNode.Tag != null)
            {
                // A Tag that is not an IProjectNode gives null here and the node is only used to
                // continue the walk.
                IProjectNode parentProjectNode = parentNode.Tag as IProjectNode;
                if (parentProjectNode != null && parentProjectNode.GetNodeType() == NodeType.DtmProxy)
                {

                    IDtmProxy dtmProxy = parentProjectNode as IDtmProxy;

                    dtmProxy.UpdateParameters();
                    this.SetTreeNodeText(parentNode, dtmProxy);
                }
            }

            /*Recursive search of the nodes*/
            foreach (TreeNodeAdv child in parentNode.Nodes)
            {
                UpdateDtmNameInSubNodes(child);
            }
        }


        /// <summary>
        /// With a null projectNode it refreshes the whole subtree through the overload above;
        /// otherwise it rewrites only nodes tagged with that DTM and does not call
        /// UpdateParameters.
        /// </summary>
        private void UpdateDtmNameInSubNodes(TreeNodeAdv parentNode, IProjectNode projectNode)
        {
            if (projectNode == null)
                this.UpdateDtmNameInSubNodes(parentNode);
            else
            {
                // The type check keeps non-DTM nodes such as channels from being passed to
                // SetTreeNodeText as a null proxy.
                if ((parentNode.Tag == projectNode) && (projectNode.GetNodeType()==NodeType.DtmProxy))
                {
                    this.SetTreeNodeText(parentNode, projectNode as IDtmProxy);
                }

                /*Recursive search of the nodes*/
                foreach (TreeNodeAdv child in parentNode.Nodes)
                {
                    UpdateDtmNameInSubNodes(child, projectNode);
                }
            }
        }

        /// <summary>
        /// Draws a plus badge over the node's closed image and points all four image indices of the
        /// node at the result. Composed images are cached in the list under "plusOverlay " plus the
        /// base image's key, so nodes sharing a base image share one overlay image.
        /// </summary>
        protected void OverlayPlusIcon(TreeNodeAdv node, ImageList imgList)
        {
            // For a node attached to a tree, the tree's StateImageList replaces the imgList
            // argument, which is only used for detached nodes.
            if (node.TreeView != null)
            {
                imgList = node.TreeView.StateImageList;
            }
            Image img = imgList.Images[node.ClosedImgIndex];
            string imgKey = imgList.Images.Keys[node.ClosedImgIndex];

            Image overlayImg = null;

            // Loads the icon resources from the FDTResources assembly on every call; Assembly.Load
            // throws if that assembly cannot be found.
            ResourceManager rman = new ResourceManager( "FDTResources.IconsAndImages", Assembly.Load( "FDTResources" ));

            if (rman != null)
            {
                Icon overlayIcon = rman.GetObject("FdtTree.PlusOverlay") as Icon;
                if (overlayIcon != null)
                {
                    overlayImg = overlayIcon.ToBitmap();
                }
            }

            // The result starts as a copy of the base image, and the base image is drawn over it
            // again before the badge.
            using (Bitmap resultImg = new Bitmap(img))
            {
                using (Graphics g = Graphics.FromImage(resultImg))
                {
                    g.DrawImage(img, 0, 0, img.Width, img.Height);
                    
                    if (overlayImg != null)
                    {
                        // A resource icon, if present, is stretched over the whole image.
                        g.DrawImage(overlayImg, 0, 0, img.Width, img.Height);
                    }
                    else
                    {
                        // Fallback badge: an 8×8 box one pixel in from the bottom-right corner.
                        // For a 16×16 image the box starts at (7,7), the centre is (11,11), and
                        // the two black lines run from 9 to 13 across and down, forming a plus.
                        Rectangle crossRectangle = new Rectangle(img.Width - 9, img.Height - 9, 8, 8);
                        Point crossRectCenter = new Point(img.Width - 5, img.Height - 5);

                        g.FillRectangle(Brushes.White, crossRectangle);
                        g.DrawRectangle(Pens.Gray, crossRectangle);

                        g.DrawLine(Pens.Black, crossRectCenter.X + 2, crossRectCenter.Y, crossRectCenter.X - 2, crossRectCenter.Y);
                        g.DrawLine(Pens.Black, crossRectCenter.X, crossRectCenter.Y + 2, crossRectCenter.X, crossRectCenter.Y - 2);
                    }
                }
                int index = 0;
                // Only the first composed image for a key is stored; later calls for the same base
                // key reuse that entry and the bitmap built here is discarded with the using
                // block.
                if (imgList.Images.ContainsKey("plusOverlay " + imgKey) == false)
                {
                    imgList.Images.Add("plusOverlay " + imgKey, resultImg);
                    // Images.Add appends, so the new image's index is the last one.
                    index = imgList.Images.Count - 1;
                }
                else
                {
                    index = imgList.Images.IndexOfKey("plusOverlay " + imgKey);
                }

                // Setting all four indices keeps the overlay visible whether the node is closed,
                // open, childless or collapsed.
                node.ClosedImgIndex = index;
                node.OpenImgIndex = index;
                node.NoChildrenImgIndex = index;
                node.CollapseImageIndex = index;
            }
        }

        #endregion

        #region private

        /// <summary>
        /// Refuses a drop onto nothing, onto the dragged node itself, or onto its current parent;
        /// the comparison uses Equals on tree nodes.
        /// </summary>
        private bool CanDrop(TreeNodeAdv sourceNode, TreeNodeAdv destinationNode)
        {
            if ((destinationNode == null) || (destinationNode.Equals(sourceNode.Parent)) || (destinationNode.Equals(sourceNode)))
            {
                return false;
            }
            return true;
        }

        #region event handling
        /// <summary>
        /// Subscribes the four container handlers once; the attach status keeps repeated calls from
        /// adding duplicates.
        /// </summary>
        private void AttachFdtContainerEvents()
        {
            if (this.fdtContainerEventsAttachStatus == EventAttachStatus.NoEventsAttached)
            {

                this.syritiaFdtContainer.TopologyChanged += new EventHandler<TopologyChangedEventArgs>(this.fdtContainer_TopologyChanged);
                this.syritiaFdtContainer.ProjectClosing += new EventHandler<ProjectClosingEventArgs>(this.fdtContainer_OnProjectClosing);
                this.syritiaFdtContainer.DtmStateChangedEx += new EventHandler<DTMStateChangedExEventArgs>(this.fdtContainer_DtmStateChangedEx);
                this.syritiaFdtContainer.ProjectNodeNameChanged += new EventHandler<ProjectNodeNameChangedEventsArgs>(this.fdtContainer_ProjectNodeNameChanged);
                this.fdtContainerEventsAttachStatus = EventAttachStatus.EventsAttached;
            }
        }

        /// <summary>
        /// Removes the TopologyChanged, ProjectClosing and DtmStateChangedEx handlers when they are
        /// attached and resets the status.
        /// </summary>
        private void DetachFdtContainerEvents()
        {
            if (this.fdtContainerEventsAttachStatus == EventAttachStatus.EventsAttached)
            {
                this.syritiaFdtContainer.TopologyChanged -= new EventHandler<TopologyChangedEventArgs>(this.fdtContainer_TopologyChanged);
                this.syritiaFdtContainer.ProjectClosing -= new EventHandler<ProjectClosingEventArgs>(this.fdtContainer_OnProjectClosing);
                this.syritiaFdtContainer.DtmStateChangedEx -= new EventHandler<DTMStateChangedExEventArgs>(this.fdtContainer_DtmStateChangedEx);
                this.fdtContainerEventsAttachStatus = EventAttachStatus.NoEventsAttached;
            }
        }

        /// <summary>
        /// Called by Initialize; InitializeComponent does not wire KeyDown.
        /// </summary>
        private void AttachKeyEventHandler()
        {
            this.fdtTree.KeyDown += new KeyEventHandler(this.FdtTree_KeyDown);
        }

        private void DetachKeyEventHandler()
        {
            this.fdtTree.KeyDown -= new KeyEventHandler(this.FdtTree_KeyDown);
        }

        /// <summary>
        /// Subscribes to the proxy's online and state events and records the proxy in
        /// initializedDtms; a proxy already recorded is left alone.
        /// </summary>
        private void AttachDtmProxyEvents(IDtmProxy dtmProxy)
        {
            if (!this.initializedDtms.Contains(dtmProxy))
            {
                dtmProxy.OnlineStateChanged += new EventHandler<OnlineStateChangedEventArgs>(this.dtmProxy_OnlineStateChanged);
                dtmProxy.DtmStateChanged += new EventHandler<DtmStateChangedEventArgs>(this.dtmProxy_DtmStateChanged);
                this.initializedDtms.Add(dtmProxy);
            }
        }

        /// <summary>
        /// Unsubscribes and forgets the proxy only if it is recorded, so unknown proxies are
        /// ignored.
        /// </summary>
        private void DetachDtmProxyEvents(IDtmProxy dtmProxy)
        {
            if (this.initializedDtms.Contains(dtmProxy))
            {
                dtmProxy.OnlineStateChanged -= new EventHandler<OnlineStateChangedEventArgs>(this.dtmProxy_OnlineStateChanged);
                dtmProxy.DtmStateChanged -= new EventHandler<DtmStateChangedEventArgs>(this.dtmProxy_DtmStateChanged);
                this.initializedDtms.Remove(dtmProxy);
            }
        }

        /// <summary>
        /// Routes the context menu manager's channel-choice requests to
        /// OnFdtChannelProxySelectionRequired, so the same subscriber or fallback answers for menus
        /// and for drops.
        /// </summary>
        protected void AttachContextMenuEvents()
        {
            if (this.contextMenuManagerEventsAttachStatus == EventAttachStatus.NoEventsAttached)
            {
                this.contextMenuManager.FdtChannelProxySelectionRequired += new FdtChannelProxySelectionRequiredEventHandler(this.contextMenuManager_FdtChannelProxySelectionRequired);
                this.contextMenuManagerEventsAttachStatus = EventAttachStatus.EventsAttached;
            }
        }

        private void DetachContextMenuEvents()
        {
            if (this.contextMenuManagerEventsAttachStatus == EventAttachStatus.EventsAttached)
            {
                this.contextMenuManager.FdtChannelProxySelectionRequired -= new FdtChannelProxySelectionRequiredEventHandler(this.contextMenuManager_FdtChannelProxySelectionRequired);
                this.contextMenuManagerEventsAttachStatus = EventAttachStatus.NoEventsAttached;
            }
        }

        /// <summary>
        /// Hooks the tracker's queries so it asks this control where a drop may go and what colour
        /// the insertion mark has.
        /// </summary>
        protected void AttachTreeViewDragHighlightTrackerEvents()
        {
            if (this.treeViewDragHighlightTrackerEventsAttachStatus == EventAttachStatus.NoEventsAttached)
            {
                this.treeViewDragHighlightTracker.QueryAllowedPositionsForNode += new QueryAllowedPositionsEventHandler(this.TreeDragDrop_QueryAllowedPositionsForNode);
                this.treeViewDragHighlightTracker.QueryDragInsertInfo += new QueryDragInsertInfoEventHandler(this.treeViewDragHighlightTracker_QueryDragInsertInfo);
                this.treeViewDragHighlightTrackerEventsAttachStatus = EventAttachStatus.EventsAttached;
            }
        }

        /// <summary>
        /// Unhooks the tracker queries if attached and resets the status.
        /// </summary>
        private void DetachTreeViewDragHighlightTrackerEvents()
        {
            if (this.treeViewDragHighlightTrackerEventsAttachStatus == EventAttachStatus.EventsAttached)
            {
                this.treeViewDragHighlightTracker.QueryAllowedPositionsForNode -= new QueryAllowedPositionsEventHandler(this.TreeDragDrop_QueryAllowedPositionsForNode);
                this.treeViewDragHighlightTracker.QueryDragInsertInfo -= new QueryDragInsertInfoEventHandler(this.treeViewDragHighlightTracker_QueryDragInsertInfo);
                this.treeViewDragHighlightTrackerEventsAttachStatus = EventAttachStatus.NoEventsAttached;
            }
        }

        /// <summary>
        /// Maps shortcuts to the host's edit commands: Ctrl+C and Ctrl+Insert to copy, Ctrl+V and
        /// Shift+Insert to paste, Ctrl+X to cut and Delete to delete, each only with no other
        /// modifier. Ctrl+Z, Ctrl+Y and Ctrl+A pass the filter but have no case in the switch, so
        /// for them command stays null and nothing runs.
        /// </summary>
        private void FdtTree_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Control && !e.Shift && !e.Alt && e.KeyCode == Keys.Z ||
                e.Control && !e.Shift && !e.Alt && e.KeyCode == Keys.Y ||
                e.Control && !e.Shift && !e.Alt && e.KeyCode == Keys.C ||
                e.Control && !e.Shift && !e.Alt && e.KeyCode == Keys.Insert ||
                e.Control && !e.Shift && !e.Alt && e.KeyCode == Keys.V ||
                !e.Control && e.Shift && !e.Alt && e.KeyCode == Keys.Insert ||
                e.Control && !e.Shift && !e.Alt && e.KeyCode == Keys.X ||
                e.Control && !e.Shift && !e.Alt && e.KeyCode == Keys.A ||
                !e.Control && !e.Shift && !e.Alt && e.KeyCode == Keys.Delete)
            {
                // The command manager comes from the control's site services; the cast assumes the
                // service exists.
                ISyritiaCommandManager syritia = (ISyritiaCommandManager)this.GetService(typeof(ISyritiaCommandManager));
                CommandInfo command = null;
                switch (e.KeyCode)
                {
                    case Keys.C:
                        if (syritia.Contains("Edit.Copy")) command = syritia.GetCommandInfo("Edit.Copy");
                        break;
                    case Keys.V:
                        if (syritia.Contains("Edit.Paste")) command = syritia.GetCommandInfo("Edit.Paste");
                        break;
                    case Keys.Insert:
                        // The filter allows Insert only with exactly one of Ctrl or Shift, so at
                        // most one of these two lines assigns a command.
                        if (e.Control && syritia.Contains("Edit.Copy")) command = syritia.GetCommandInfo("Edit.Copy");
                        if (e.Shift && syritia.Contains("Edit.Paste")) command = syritia.GetCommandInfo("Edit.Paste");
                        break;
                    case Keys.X:
                        if (syritia.Contains("Edit.Cut")) command = syritia.GetCommandInfo("Edit.Cut");
                        break;
                    case Keys.Delete:
                        if (syritia.Contains("Edit.Delete")) command = syritia.GetCommandInfo("Edit.Delete");
                        break;
                }

                if (command != null)
                {
                    try
                    {
                        // The command runs only when it reports Enabled for the "FdtTree" context,
                        // and only then is the key marked handled so the tree does not process it
                        // as well.
                        if (command.GetCommandState("FdtTree", this) == CommandStates.Enabled)
                        {
                            command.Execute("FdtTree", this);
                            e.Handled = true;
                        }
                    }
                    catch (SyritiaCommandNotInstalledException ex)
                    {
                        // A command that is not installed is only traced; the key stays unhandled.
                        Trace.TraceError(ex.Message);
                    }
                }
            }

            // The context menu key opens the menu below the left edge of the selected node's text
            // instead of at the mouse.
            if (e.KeyValue == (int)Keys.Apps)   //	Key code for the Context-Menu Key
            {
                if (currentSelectedNode == null)
                {
                    return;
                }
                this.ShowContextMenu = true;
                // When busy, the flag stays set and the menu is not shown here;
                // fdtTree_AfterSelect shows it after its work ends, using the mouse position.
                if (null != this.waitObject)
                {
                    return;
                }
                this.InternalBuildContextMenu();
                Point point = new Point(currentSelectedNode.TextBounds.X, currentSelectedNode.TextBounds.Bottom);
                if (this.fdtTree.ContextMenu != null)
                {
                    this.fdtTree.ContextMenu.Show(this.fdtTree, point);
                }
                this.ShowContextMenu = false;
            }
        }

        /// <summary>
        /// A redraw request for a real node goes to RedrawTree; any other topology change refreshes
        /// every DTM text across the whole project, bracketed by SuspendUpdateTree, with the
        /// changed node passed on resume.
        /// </summary>
        private void fdtContainer_TopologyChanged(object sender, TopologyChangedEventArgs e)
        {
            if ((e.RefreshDrawing == true) && !(e.ProjectNode is IVirtualNode))
            {
                this.RedrawTree(e.ProjectNode);
            }
            else
            {
                this.SuspendUpdateTree(true, null);
                this.UpdateDtmNameInSubNodes(this.syritiaFdtContainer.Project);
                this.SuspendUpdateTree(false, e.ProjectNode);
            }
        }

        /// <summary>
        /// Vetoes closing the project while a selection is being processed.
        /// </summary>
        private void fdtContainer_OnProjectClosing(object sender, ProjectClosingEventArgs e)
        {
            if (this.waitObject != null)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Hook for extended DTM state changes; empty here, and subclasses can use
        /// InternalDtmStateChangedEx to show the state.
        /// </summary>
        protected virtual void fdtContainer_DtmStateChangedEx(object sender, DTMStateChangedExEventArgs e)
        {
        }

        /// <summary>
        /// Sets the node tooltip and its state image. With no overlay name, the original icon's
        /// bitmap is written into the image list slot at the node's ClosedImgIndex, which changes
        /// that slot for every node using it. With an overlay name, a faded copy of the current
        /// image, with the overlay file drawn on top when it exists, becomes the node's image.
        /// </summary>
        protected void InternalDtmStateChangedEx(TreeNodeAdv node, string tooltip, string overIconName, Icon OriginalIcon, ImageList imgList)
        {
            node.HelpText = tooltip;
            
            if (node.TreeView != null)
            {
                imgList = node.TreeView.StateImageList;
            }

            if (string.IsNullOrEmpty(overIconName))
            {
                imgList.Images[node.ClosedImgIndex] = OriginalIcon.ToBitmap();
            }
            else
            {
                Image img = imgList.Images[node.ClosedImgIndex];
                string imgKey = imgList.Images.Keys[node.ClosedImgIndex];
                Image overlayImg = null;
                Bitmap overlayColorizedBmp = null;

                try
                {
                    // A path that does not exist leaves overlayImg null, and the faded image is
                    // still used without an overlay.
                    if (File.Exists(overIconName))
                    {
                        overlayImg = Image.FromFile(overIconName);
                    }
                }
                catch (FileNotFoundException)
                {
                    overlayImg = null;
                }

                // This bitmap is stored in the image list below or left for garbage collection; it
                // is not disposed here.
                overlayColorizedBmp = new Bitmap(img);
                using (Graphics g = Graphics.FromImage(overlayColorizedBmp))
                {
                    // to create a lighter coloring for the image.
                    float[][] matrixItems ={
                       new float[] {0.5f, 0.5f, 0.5f, 0, 0},
                       new float[] {0.5f, 0.5f, 0.5f, 0, 0},
                       new float[] {0.5f, 0.5f, 0.5f,  0, 0},
                       new float[] {.3f, .3f, .3f, 1, 0},
                       new float[] {0, 0, 0, 0, 1}};

                    // Each output colour channel becomes half the sum of red, green and blue plus
                    // 0.3 times alpha, and alpha is unchanged. An opaque pure red pixel (1,0,0,1)
                    // becomes 0.5+0.3 = 0.8 in every channel, a light grey; opaque black becomes
                    // 0.3; white clamps to 1.
                    ColorMatrix colorMatrix = new ColorMatrix(matrixItems);

                    ImageAttributes imageAtt = new ImageAttributes();
                    // The matrix applies only to bitmap drawing through these attributes.
                    imageAtt.SetColorMatrix(colorMatrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);

                    g.DrawImage(img,
                                new Rectangle(0, 0, img.Width, img.Height), // destination rectangle 
                                0, 0,        // upper-left corner of source rectangle 
                                img.Width,       // width of source rectangle
                                img.Height,      // height of source rectangle
                                GraphicsUnit.Pixel,
                                imageAtt);

                    if (overlayImg != null)
                    {
                        g.DrawImage(overlayImg, 0, 0, img.Width, img.Height);
                    }
                }

                int index = 0;
                // The cache key depends only on the base image key, so once a "StateChanged" image
                // exists for a base key, later calls reuse it and do not store the newly composed
                // bitmap, even with a different overlay file.
                if (imgList.Images.ContainsKey("StateChanged " + imgKey) == false)
                {
                    imgList.Images.Add("StateChanged " + imgKey, overlayColorizedBmp);
                    index = imgList.Images.Count - 1;
                }
                else
                {
                    index = imgList.Images.IndexOfKey("StateChanged " + imgKey);
                }

                // All four indices point at the composed image so it shows in every expand state.
                node.ClosedImgIndex = index;
                node.OpenImgIndex = index;
                node.NoChildrenImgIndex = index;
                node.CollapseImageIndex = index;    
            }
        }

        /// <summary>
        /// Rewrites the text of every tree node showing the renamed node, then asks the project to
        /// enforce unique names.
        /// </summary>
        private void fdtContainer_ProjectNodeNameChanged(object sender, ProjectNodeNameChangedEventsArgs e)
        {
            UpdateDtmNameInSubNodes(fdtTree.Root, e.ProjectNode);
            this.syritiaFdtContainer.Project.EnforceUniqueNames();

        }

        /// <summary>
        /// The sender is the proxy whose state changed; each top-level node under Root starts a
        /// recursive search that colours matching nodes. Root itself is not tested.
        /// </summary>
        protected void dtmProxy_OnlineStateChanged(object sender, OnlineStateChangedEventArgs e)
        {
            IProjectNode node = sender as IProjectNode;
            foreach (TreeNodeAdv treeNode in fdtTree.Root.Nodes)
            {
                LookUpTreeNode(node, treeNode, e.OnlineState);
            }
        }

        /// <summary>
        /// Handler attached by AttachDtmProxyEvents; empty here.
        /// </summary>
        protected void dtmProxy_DtmStateChanged(object sender, DtmStateChangedEventArgs e)
        {
        }

        /// <summary>
        /// Passes the manager's request, and its answer, through this control's own channel-choice
        /// logic.
        /// </summary>
        private IFdtChannelProxy contextMenuManager_FdtChannelProxySelectionRequired(object sender, FdtChannelProxySelectionRequiredEventArgs e)
        {
            return this.OnFdtChannelProxySelectionRequired(e);
        }

        /// <summary>
        /// Runs before the new selection is applied, so currentSelectedNode still receives the old
        /// selection; while busy the change is cancelled.
        /// </summary>
        protected void fdtTree_BeforeSelect(object sender, TreeViewAdvCancelableSelectionEventArgs e)
        {
            currentSelectedNode = this.fdtTree.SelectedNode;
            if (this.waitObject != null)
            {
                e.Cancel = true;
                return;
            }
        }

        /// <summary>
        /// Processes a new selection once per click: only for a node whose Tag is a project node,
        /// when this control is not busy and the container reports no work in progress. It then
        /// marks both busy, raises SelectionChanged with the Project.Edit right, and refreshes a
        /// DTM's text. After clearing the busy state it shows any pending context menu and replays
        /// a double click that arrived meanwhile.
        /// </summary>
        protected void fdtTree_AfterSelect(object sender, System.EventArgs e)
        {
            try
            {
                this.singleClickRunning = true;
                currentSelectedNode = this.fdtTree.SelectedNode;
                if (currentSelectedNode != null)
                {
                    IProjectNode projectNode = currentSelectedNode.Tag as IProjectNode;
                    if (projectNode != null)
                    {
                        if (this.waitObject == null)
                        {
                            if (syritiaFdtContainer.IsWorkInProgress == false)
                            {
                                // The mouse position is captured before the work so a pending
                                // context menu opens where the user clicked.
                                Point mousePos = this.fdtTree.PointToClient(Control.MousePosition);
                                try
                                {
                                    // The container flag, wait cursors and waitObject are all set
                                    // inside try so the finally block resets each of them even if
                                    // a SelectionChanged handler throws.
                                    syritiaFdtContainer.IsWorkInProgress = true;
                                    this.UseWaitCursor = true;
                                    Application.UseWaitCursor = true;
                                    this.waitObject = new object();
                                    // Assumes an authorization service is available from the site;
                                    // the right decides the editing flag in the event args.
                                    IAuthorizationService authorizationService = (IAuthorizationService)this.GetService(typeof(IAuthorizationService));
                                    bool isNodeEditingEnabled = authorizationService.HasRight("Project.Edit", null);

                                    this.OnSelectionChanged(new SelectionChangedEventArgs(projectNode, isNodeEditingEnabled));


                                    IDtmProxy dtmProxy = projectNode as IDtmProxy;
                                    if (dtmProxy != null)
                                    {
                                        // Refreshing parameters before setting the text lets the
                                        // label reflect values changed by the selection handlers.
                                        dtmProxy.UpdateParameters();
                                        this.SetTreeNodeText(currentSelectedNode, dtmProxy);
                                    }

                                }

                                finally
                                {
                                    this.waitObject = null;
                                    Application.UseWaitCursor = false;
                                    this.UseWaitCursor = false;
                                    this.Cursor = Cursors.Default;
                                    this.syritiaFdtContainer.IsWorkInProgress = false;
                                }
                                // Forces a repaint now, since WndProc dropped the paint messages
                                // while the control was busy.
                                this.FdtTree.Update();
                                if (this.ShowContextMenu == true)
                                {
                                    this.InternalBuildContextMenu();
                                    if (this.fdtTree.ContextMenu != null)
                                    {
                                        this.fdtTree.ContextMenu.Show(this, mousePos);
                                    }
                                    this.ShowContextMenu = false;
                                }

                                // singleClickRunning is cleared before the replay so
                                // fdtTree_DoubleClick does not defer itself again, and the stored
                                // sender and args are cleared afterwards.
                                if ( this.doubleClickShouldRun )
                                {
                                    singleClickRunning = false;
                                    this.fdtTree_DoubleClick(doubleClickSender, doubleClickMouseEvents);

                                    this.doubleClickSender = null;
                                    this.doubleClickMouseEvents = null;
                                    this.doubleClickShouldRun = false;
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                // Always clears the flag, including on the early paths that skipped the work.
                singleClickRunning = false;
            }
        }

        /// <summary>
        /// Drops the dragged DTM on the tracker's highlighted node. Catalog objects are added as
        /// clones before, after or under the target. Other DTMs are copied when Ctrl is held,
        /// otherwise moved, into the project root, a channel, or a channel of a target DTM. Missing
        /// drag data, a non-DTM source or a target without a project node throws
        /// ArgumentNullException.
        /// </summary>
        protected virtual void fdtTree_DragDrop(object sender, DragEventArgs e)
        {
            //is a node highlited?
            TreeNodeAdv destinationNode = this.treeViewDragHighlightTracker.HighlightNode;
            TreeViewDropPositions dropPosition = this.treeViewDragHighlightTracker.DropPosition;
            // The highlight is cleared before any checks, so it disappears even when the drop
            // throws or does nothing.
            this.treeViewDragHighlightTracker.ClearHighlightNode();
            if (destinationNode != null)
            {
                FdtTreeDragDropItemArgs sourceNodeAsFdtTreeDragDropItemArgs = e.Data.GetData("Syritia.Fdt.UI.Controls.FdtTreeDragDropItemArgs", false) as FdtTreeDragDropItemArgs;
                if (sourceNodeAsFdtTreeDragDropItemArgs == null)
                {
                    throw new ArgumentNullException("child");
                }

                IDtmProxy projectNode = sourceNodeAsFdtTreeDragDropItemArgs.ProjectNode as IDtmProxy;
                if (projectNode == null)
                {
                    throw new ArgumentNullException("child");
                }
                // The dragged proxy is given this control's container before any add, copy or
                // move.
                projectNode.SyritiaFdtContainer = this.syritiaFdtContainer;

                IProjectNode destinationProjectNode = destinationNode.Tag as IProjectNode;

                if (destinationProjectNode == null)
                {
                    throw new ArgumentNullException("destinationNode");
                }

                // Catalog entries are never moved: each add path clones the proxy and selects the
                // clone, which then replaces projectNode.
                if (projectNode.IsCatalogObject == true)
                {
                    switch (dropPosition)
                    {
                        case TreeViewDropPositions.AboveNode:
                            this.SuspendUpdateTree(true, null);
                            projectNode = this.AddSiblingBefore(projectNode, destinationProjectNode);
                            this.SuspendUpdateTree(false, projectNode);
                            break;
                        case TreeViewDropPositions.BelowNode:
                            this.SuspendUpdateTree(true, null);
                            projectNode = this.AddSiblingAfter(projectNode, destinationProjectNode);
                            this.SuspendUpdateTree(false, projectNode);
                            break;
                        case TreeViewDropPositions.OnNode:
                            this.SuspendUpdateTree(true, null);
                            projectNode = this.AddChild(projectNode, destinationProjectNode);
                            this.SuspendUpdateTree(false, projectNode);
                            break;
                    }

                    // projectNode is null only when the add method returned null; then the drop
                    // target is selected instead.
                    if (projectNode != null)
                    {
                        this.SetSelectedNode(projectNode);
                    }
                    else
                    {
                        this.SetSelectedNode(destinationProjectNode);
                    }

                    return;
                }
                else
                {
                    // Above and below turn into an index within the target's parent, and the
                    // parent becomes the destination; for a target at index 2 the index is 2 above
                    // and 3 below. A drop onto the node keeps -1 and the node itself as
                    // destination.
                    int destChildIndex = -1;
                    switch (dropPosition)
                    {
                        case TreeViewDropPositions.AboveNode:
                            // Parent is not null for above and below, because
                            // TreeDragDrop_QueryAllowedPositionsForNode offers those positions
                            // only when GetCanDropBesideNode finds a parent.
                            destChildIndex = destinationProjectNode.Parent.Children.IndexOf(destinationProjectNode);
                            destinationProjectNode = destinationProjectNode.Parent;
                            break;
                        case TreeViewDropPositions.BelowNode:
                            destChildIndex = destinationProjectNode.Parent.Children.IndexOf(destinationProjectNode) + 1;
                            destinationProjectNode = destinationProjectNode.Parent;
                            break;
                        case TreeViewDropPositions.OnNode:
                            break;
                    }

                    // Bit 8 of DragEventArgs.KeyState is the Ctrl key, so a Ctrl drop copies and
                    // any other drop moves.
                    if ((e.KeyState & 8) == 8)/* Copy*/
                    {
                        // A destination without a parent is the project root, hence the cast to
                        // IProject.
                        if (destinationProjectNode.Parent == null)
                        {
                            this.syritiaFdtContainer.CopyChild( (IProject)destinationProjectNode, projectNode, destChildIndex);
                        }
                        else if (destinationProjectNode is IFdtChannelProxy)
                        {
                            this.syritiaFdtContainer.CopyChild((IFdtChannelProxy)destinationProjectNode, projectNode, destChildIndex);
                        }
                        else
                        {
                            // A DTM destination takes children only through one of its channels:
                            // one usable channel is chosen directly, several are offered to
                            // OnFdtChannelProxySelectionRequired, and none or a null choice copies
                            // nothing.
                            IList<IFdtChannelProxy> usableChannelProxies = ((IDtmProxy)destinationProjectNode).GetListOfFdtChannelProxyUsableForAddOperation(projectNode);
                            if ((usableChannelProxies != null) && (usableChannelProxies.Count > 0))
                            {
                                IFdtChannelProxy selectedChannelProxy;
                                if (usableChannelProxies.Count == 1)
                                {
                                    selectedChannelProxy = usableChannelProxies[0];
                                }
                                else
                                {
                                    selectedChannelProxy = this.OnFdtChannelProxySelectionRequired(new FdtChannelProxySelectionRequiredEventArgs(usableChannelProxies));
                                }

                                if (selectedChannelProxy != null)
                                {
                                    this.syritiaFdtContainer.CopyChild(selectedChannelProxy, projectNode, destChildIndex);
                                }
                            }
                        }
                    }
                    else
                    {
                        if (destinationProjectNode.Parent == null)
                        {
                            // Move branch follows the same destination rules as the copy branch
                            // above.
                            this.syritiaFdtContainer.MoveChild((IProject)destinationProjectNode, projectNode, destChildIndex);
                        }
                        else if (destinationProjectNode is IFdtChannelProxy)
                        {
                            this.syritiaFdtContainer.MoveChild((IFdtChannelProxy)destinationProjectNode, projectNode, destChildIndex);
                        }
                        else
                        {
                            IList<IFdtChannelProxy> usableChannelProxies = ((IDtmProxy)destinationProjectNode).GetListOfFdtChannelProxyUsableForAddOperation(projectNode);
                            if ((usableChannelProxies != null) && (usableChannelProxies.Count > 0))
                            {
                                IFdtChannelProxy selectedChannelProxy;
                                if (usableChannelProxies.Count == 1)
                                {
                                    selectedChannelProxy = usableChannelProxies[0];
                                }
                                else
                                {
                                    selectedChannelProxy = this.OnFdtChannelProxySelectionRequired(new FdtChannelProxySelectionRequiredEventArgs(usableChannelProxies));
                                }

                                if (selectedChannelProxy != null)
                                {
                                    this.syritiaFdtContainer.MoveChild(selectedChannelProxy, projectNode, destChildIndex);
                                }
                            }
                        }
                    }

                    // Selects the dragged proxy, which raises SelectionChanged through
                    // SetSelectedNode.
                    if (projectNode != null)
                    {
                        this.SetSelectedNode(projectNode);
                    }
                    else
                    {
                        this.SetSelectedNode(destinationProjectNode);
                    }
                }
            }
        }

        /// <summary>
        /// Adds a clone of child under parent and returns the clone, or null for a null child;
        /// parent must not be null. The clone's channels are hidden when ShowChannels is false. The
        /// clone is selected and returned even when a DTM parent offered no usable channel or none
        /// was chosen and nothing was added.
        /// </summary>
        public IDtmProxy AddChild(IDtmProxy child, IProjectNode parent)
        {
            if (child == null)
            {
                return null;
            }

            // The catalog proxy itself is never inserted; each drop produces a new clone.
            child = child.Clone() as IDtmProxy;
            child.HideUnusedChannels = !this.ShowChannels;
            child.HideUsedChannels = !this.ShowChannels;

            // The project root is recognised by having no parent.
            if (parent.Parent == null)
            {
                this.syritiaFdtContainer.AddChild((IProject)parent, child);
            }
            else if (parent is IFdtChannelProxy)
            {
                this.syritiaFdtContainer.AddChild((IFdtChannelProxy)parent, child);
            }
            else
            {
                IList<IFdtChannelProxy> usableChannelProxies = ((IDtmProxy)parent).GetListOfFdtChannelProxyUsableForAddOperation(child);
                if ((usableChannelProxies != null) && (usableChannelProxies.Count > 0))
                {
                    IFdtChannelProxy selectedChannelProxy;
                    if (usableChannelProxies.Count == 1)
                    {
                        selectedChannelProxy = usableChannelProxies[0];
                    }
                    else
                    {
                        selectedChannelProxy = this.OnFdtChannelProxySelectionRequired(new FdtChannelProxySelectionRequiredEventArgs(usableChannelProxies));
                    }

                    if (selectedChannelProxy != null)
                    {
                        this.syritiaFdtContainer.AddChild(selectedChannelProxy, child);
                    }
                }
            }
            this.SetSelectedNode(child);
            return child;
        }

        /// <summary>
        /// Inserts a clone right after sibling: for a sibling at index 0 the clone goes to 1.
        /// Position stays -1 when sibling has no parent or is not found in its parent's children; a
        /// null newsibling returns null.
        /// </summary>
        public IDtmProxy AddSiblingAfter(IDtmProxy newsibling, IProjectNode sibling)
        {
            if (newsibling != null)
            {
                newsibling = newsibling.Clone() as IDtmProxy;

                int position = -1;
                if (sibling.Parent != null)
                {
                    position = sibling.Parent.Children.IndexOf(sibling);
                    if (position != -1)
                    {
                        position++;
                    }
                }
                return this.AddSiblingAt(newsibling, sibling, position);
            }
            return null;
        }

        /// <summary>
        /// Inserts a clone at sibling's own index, pushing sibling back by one; -1 when sibling has
        /// no parent.
        /// </summary>
        public IDtmProxy AddSiblingBefore(IDtmProxy newsibling, IProjectNode sibling)
        {
            if (newsibling != null)
            {
                newsibling = newsibling.Clone() as IDtmProxy;
                int position = -1;
                if (sibling.Parent != null)
                {
                    position = sibling.Parent.Children.IndexOf(sibling);
                }
                return this.AddSiblingAt(newsibling, sibling, position);
            }
            return null;
        }

        /// <summary>
        /// Adds under sibling's parent when that parent is the project or a channel; for any other
        /// parent nothing is added, but the clone is still selected and returned.
        /// </summary>
        private IDtmProxy AddSiblingAt(IDtmProxy newsibling, IProjectNode sibling, int position)
        {
            if (sibling.Parent is IProject)
            {
                this.syritiaFdtContainer.AddChild((IProject)sibling.Parent, newsibling, position);
            }
            else
            {
                IFdtChannelProxy channelAsParent = sibling.Parent as IFdtChannelProxy;
                if (channelAsParent != null)
                {
                    this.syritiaFdtContainer.AddChild(channelAsParent, newsibling, position);
                }
            }
            this.SetSelectedNode(newsibling);
            return newsibling;
        }


        /// <summary>
        /// Empty; the effect is decided in fdtTree_DragOver on every move.
        /// </summary>
        protected void fdtTree_DragEnter(object sender, DragEventArgs e)
        {
        }

        /// <summary>
        /// Sets the drag effect for the node under the cursor and passes that node to the tracker.
        /// Copy is offered for catalog objects or Ctrl drags when the target, or its parent, can
        /// add the source; Move otherwise when the target, or its parent, can move it there. A node
        /// cannot be dropped on itself, and a move also cannot target a direct child of the source.
        /// </summary>
        protected virtual void fdtTree_DragOver(object sender, DragEventArgs e)
        {
            Point point;
            TreeNodeAdv node;
            // Drag coordinates are in screen space and must be converted before hit testing.
            point = this.fdtTree.PointToClient(new Point(e.X, e.Y));
            node = this.fdtTree.GetNodeAtPoint(point);
            string msg = string.Empty;

            this.currentSourceNode = null;
            if (node != null)
            {
                IProjectNode parentProjectNode = node.Tag as IProjectNode;
                FdtTreeDragDropItemArgs sourceNodeAsFdtTreeDragDropItemArgs = e.Data.GetData("Syritia.Fdt.UI.Controls.FdtTreeDragDropItemArgs", false) as FdtTreeDragDropItemArgs;
                if (sourceNodeAsFdtTreeDragDropItemArgs == null)
                {
                    e.Effect = DragDropEffects.None;
                    return;
                }
                IDtmProxy currentSourceProject = sourceNodeAsFdtTreeDragDropItemArgs.ProjectNode as IDtmProxy;
                
                if (currentSourceProject != null && parentProjectNode != null)
                {
                    
                    // The wrapper node exists only so the tracker's query handler can read the
                    // source proxy from its Tag; it is never added to the tree.
                    this.currentSourceNode = new TreeNodeAdv(currentSourceProject.Name);
                    this.currentSourceNode.Tag = currentSourceProject;

                    if (  (currentSourceProject.IsCatalogObject == true) 
                       || ( (e.KeyState & 8) == 8 ) )
                    {
                        // The message out-parameter from CanAdd is collected but not shown
                        // anywhere.
                        if (   ( parentProjectNode != currentSourceProject )
                            && ( parentProjectNode.CanAdd(currentSourceProject, ref msg) || ((parentProjectNode.Parent != null) && parentProjectNode.Parent.CanAdd(currentSourceProject, ref msg) ) ) )
                        {
                            e.Effect = DragDropEffects.Copy;
                        }
                        else
                        {
                            e.Effect = DragDropEffects.None;
                        }
                    }
                    else
                    {
                        if (  ( parentProjectNode != currentSourceProject ) 
                           && ( parentProjectNode.Parent != currentSourceProject)
                           && ( parentProjectNode.CanMove(currentSourceProject, parentProjectNode, ref msg) || ((parentProjectNode.Parent != null) && (parentProjectNode.Parent.CanMove(currentSourceProject, parentProjectNode.Parent, ref msg))) ) )
                        {
                            e.Effect = DragDropEffects.Move;
                        }
                        else
                        {
                            e.Effect = DragDropEffects.None;
                        }
                    }
                }
                else
                {
                    e.Effect = DragDropEffects.None;
                }
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }

            // Called even with a null node or no effect, so the tracker can update or drop its
            // highlight.
            this.treeViewDragHighlightTracker.SetHighlightNode(node, point);
        }

        protected void FdtTreeControl_Load(object sender, EventArgs e)
        {
            if (this.syritiaFdtContainer != null)
            {
                this.UpdateTree(this.ShowChannels);                      
            }            
        }

        /// <summary>
        /// Supplies the colour chosen in the last allowed-positions query.
        /// </summary>
        private void treeViewDragHighlightTracker_QueryDragInsertInfo(object sender, QueryDragInsertInfoEventArgs args)
        {
            args.DragInsertColor = currentHighlightColor;

        }

        /// <summary>
        /// Decides where the highlighted node accepts the source: onto the node when CanDropOnNode
        /// holds, otherwise above or below it when GetCanDropBesideNode holds and the node is not
        /// the source itself, otherwise nowhere. The source comes from currentSourceNode set by
        /// fdtTree_DragOver.
        /// </summary>
        private void TreeDragDrop_QueryAllowedPositionsForNode(object sender, QueryAllowedPositionsEventArgs args)
        {
            IProjectNode parentProjectNode = args.HighlightNode.Tag as IProjectNode;
            IDtmProxy currentSourceProject = this.currentSourceNode.Tag as IDtmProxy;

            args.AllowedPositions = TreeViewDropPositions.None;

            if (parentProjectNode != null && currentSourceProject != null)
            {
                // Edge zones are reset to zero first so a drop onto the node uses the whole row.
                this.treeViewDragHighlightTracker.EdgeSensitivityOnTop = 0;
                this.treeViewDragHighlightTracker.EdgeSensitivityAtBottom = 0;

                if (FdtCommonTreeCtrl.CanDropOnNode(parentProjectNode, currentSourceProject))
                {
                    args.AllowedPositions = TreeViewDropPositions.OnNode;
                    args.ShowSelectionHighlight = true;
                    this.currentHighlightColor = this.fdtTree.BackColor;
                    return;
                }
                if (FdtCommonTreeCtrl.GetCanDropBesideNode(parentProjectNode, currentSourceProject))
                {
                    if (parentProjectNode != currentSourceProject)
                    {
                        // Half the row height plus one gives overlapping top and bottom zones, so
                        // every point of the row maps to above or below; a 16-pixel row gets 9
                        // pixels for each.
                        this.treeViewDragHighlightTracker.EdgeSensitivityOnTop = args.HighlightNode.Bounds.Height / 2 + 1;
                        this.treeViewDragHighlightTracker.EdgeSensitivityAtBottom = args.HighlightNode.Bounds.Height / 2 + 1;
                        args.AllowedPositions = TreeViewDropPositions.AboveNode | TreeViewDropPositions.BelowNode;
                        args.ShowSelectionHighlight = false;
                        this.currentHighlightColor = System.Drawing.Color.Red;
                        return;
                    }
                }
                // Nothing allowed: the selection highlight is shown and the insertion colour
                // matches the background.
                args.AllowedPositions = TreeViewDropPositions.None;
                args.ShowSelectionHighlight = true;
                this.currentHighlightColor = this.fdtTree.BackColor;
                return;
            }
            else
            {
                args.ShowSelectionHighlight = false;
                this.currentHighlightColor = this.fdtTree.BackColor;
                return;
            }

        }

        /// <summary>
        /// A drop beside a node is possible only when the node has a parent that can add the
        /// source, or, for a non-catalog source, move it into that parent.
        /// </summary>
        private static bool GetCanDropBesideNode(IProjectNode destinationProjectNode, IDtmProxy sourceProjectNode)
        {
            string reason = null;
            return 
                ( (destinationProjectNode.Parent != null) 
                  && 
                    (destinationProjectNode.Parent.CanAdd(sourceProjectNode, ref reason) || 
                     ( ( sourceProjectNode.IsCatalogObject == false) && destinationProjectNode.Parent.CanMove(sourceProjectNode, destinationProjectNode.Parent, ref reason) ) ) );
        }

        /// <summary>
        /// A drop onto a node needs it to accept the source as added, or, for a non-catalog source,
        /// as moved into it.
        /// </summary>
        private static bool CanDropOnNode(IProjectNode destinationProjectNode, IDtmProxy sourceProjectNode)
        {
            string reason = null;
            return 
                (
                    destinationProjectNode.CanAdd(sourceProjectNode, ref reason) 
                    || ( (sourceProjectNode.IsCatalogObject == false) && destinationProjectNode.CanMove(sourceProjectNode, destinationProjectNode, ref reason) ) );
        }

        /// <summary>
        /// Escape cancels the drag; other cases keep the default action.
        /// </summary>
        protected void fdtTree_QueryContinueDrag(object sender, QueryContinueDragEventArgs e)
        {
            if (e.EscapePressed)
            {
                e.Action = DragAction.Cancel;
            }
        }

        /// <summary>
        /// Removes the insertion mark when the cursor leaves the tree.
        /// </summary>
        protected void fdtTree_DragLeave(object sender, EventArgs e)
        {
            this.treeViewDragHighlightTracker.ClearHighlightNode();
        }

        /// <summary>
        /// Starts a drag of the first dragged node, only for users with Project.Edit and never for
        /// the project root or channel nodes. The data object is an FdtTreeDragDropItemArgs, which
        /// DragOver and DragDrop read back by its full type name.
        /// </summary>
        protected virtual void fdtTree_ItemDrag(object sender, ItemDragEventArgs e)
        {
           TreeNodeAdv[] clickedNodes = e.Item as TreeNodeAdv[];

           IAuthorizationService authorizationService = (IAuthorizationService)this.GetService(typeof(IAuthorizationService));
           bool isNodeEditingEnabled = authorizationService.HasRight("Project.Edit", null);
           if (!isNodeEditingEnabled)
           {
               return;
           }

            if (clickedNodes != null)
            {
                TreeNodeAdv selectedNode = clickedNodes[0];
                if ((selectedNode != null) && !(selectedNode.Tag is IProject) && !(selectedNode.Tag is IFdtChannelProxy))
                {
                    FdtTreeDragDropItemArgs fdtTreeDragDropArgs = new FdtTreeDragDropItemArgs(this, selectedNode.Tag as IProjectNode, selectedNode);
                    this.DoDragDrop(fdtTreeDragDropArgs, DragDropEffects.Copy | DragDropEffects.Move);
                }
            }
        }

        /// <summary>
        /// Allows label editing only on text clicks by users with Project.Edit, never for channels,
        /// and for DTMs only when IsDtmRenamingEnabled holds. A node whose text contains "#" skips
        /// the text-click test. The editor starts with the formatted DTM name or the node's Name.
        /// </summary>
        protected void fdtTree_BeforeEdit(object sender, TreeNodeAdvBeforeEditEventArgs e)
        {
            if (e.Node.Tag != null)
            {

                if (this.currentSelectedNode != null)
                {
                    Point mousePos = ((TreeViewAdv)sender).PointToClient(Control.MousePosition);
                    //only edit text if it was clicked on text
                    if (!this.currentSelectedNode.TextBounds.Contains(mousePos) && !e.Node.Text.Contains("#"))
                    {
                        e.Cancel = true;
                        return;
                    }
                }

                IAuthorizationService authorizationService = (IAuthorizationService)this.GetService(typeof(IAuthorizationService));
                bool isNodeEditingEnabled = authorizationService.HasRight("Project.Edit", null);
                if (!isNodeEditingEnabled)
                {
                    e.Cancel = true;
                    return;
                }

                IProjectNode projectNode = e.Node.Tag as IProjectNode;
                if (projectNode != null)
                {
                    if ((projectNode.GetNodeType() != NodeType.ChannelProxy) && ((projectNode.GetNodeType() != NodeType.DtmProxy) || this.IsDtmRenamingEnabled()))
                    {
                        IDtmProxy dtmProxy = projectNode as IDtmProxy;
                        if (dtmProxy != null)
                        {
                            // The editor text is rebuilt from the pattern so the user edits the
                            // current value, not an older label.
                            e.Node.Text = Utility.CreateDtmNameFromPattern(this.dtmNameDisplayPattern, this.displayBusAddress, dtmProxy);
                        }
                        else
                        {
                            e.Node.Text = projectNode.Name;
                        }
                    }
                    else
                    {
                        e.Cancel = true;
                    }
                }
            }
        }

        /// <summary>
        /// Restores the formatted text of a DTM node after an aborted edit and reassigns
        /// SelectedNode, which raises SelectionChanged only if the node is not already the tree's
        /// selected one.
        /// </summary>
        protected void fdtTree_EditCancelled(object sender, TreeNodeAdvEditEventArgs e)
        {
            if (e.Node.Tag != null)
            {
                IProjectNode projectNode = e.Node.Tag as IProjectNode;
                if ((projectNode != null) && (projectNode.GetNodeType() == NodeType.DtmProxy))
                {
                    this.SetTreeNodeText(e.Node, projectNode as IDtmProxy);
                }
                if (projectNode != null)
                {
                    this.SelectedNode = projectNode;
                }
            }
        }



        /// <summary>
        /// Records the validation time for fdtTree_DoubleClick and, when unique names are required,
        /// checks a changed label against the project. Retry keeps the editor open with the
        /// rejected text; Cancel ends editing and discards the label.
        /// </summary>
        private void fdtTree_NodeEditorValidating(object sender, TreeNodeAdvCancelableEditEventArgs e)
        {
            LastNodeEditorValidatingHack = DateTime.Now;

            IProjectNode projectNode = e.Node.Tag as IProjectNode;
            if (this.useUniqueNames) 
            {
                // A label equal to the current Name is accepted without a uniqueness check.
                if ((projectNode != null) && (!string.Equals(e.Label, projectNode.Name)))
                {
                    if (!syritiaFdtContainer.Project.IsUnique(e.Label))
                    {
                        if (MessageBox.Show(resourceManager.GetString("NotUniqueMessageText"), resourceManager.GetString("NotUniqueMessageCaption"), MessageBoxButtons.RetryCancel, MessageBoxIcon.Error) == DialogResult.Retry)
                        {
                            e.Cancel = true;
                            e.ContinueEditing = true;
                            return;
                        }
                        else
                        {
                            e.Cancel = true;
                            e.ContinueEditing = false;
                            return;
                        }
                    }
                }
            }

            
        }

        /// <summary>
        /// FdtTree - NodeEditorValidated; caused by changing the text of a node
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void fdtTree_NodeEditorValidated(object sender, TreeNodeAdvEditEventArgs e)
        {
            // Stores the accepted label as FdtTag under the FDT-tag pattern, where a non-DTM node
            // gets nothing, and as Name otherwise. For a DTM it then refreshes parameters, makes
            // the container raise its name-changed event and rewrites the node text. A node
            // without a project node in its Tag throws.
            TreeNodeAdv node = e.Node;

            if (node != null)
            {
                IProjectNode projectNode = node.Tag as IProjectNode;
                if (projectNode == null)
                {
                    throw new ArgumentNullException("projectNode");
                }

                if (this.dtmNameDisplayPattern == DtmNameDisplayPattern.DTM_NAME_FDT_TAG)
                {
                    IDtmProxy dtmProxy = projectNode as IDtmProxy;
                    if (dtmProxy != null)
                    {
                        dtmProxy.FdtTag = e.Label;
                    }
                }
                else
                {
                    projectNode.Name = e.Label;
                }

                // Goes through the SelectedNode setter, so SelectionChanged is raised only when
                // this node is not already selected in the tree.
                this.SelectedNode = projectNode;
                if (projectNode != null)
                {
                    IDtmProxy dtmProxy = projectNode as IDtmProxy;
                    if (dtmProxy != null)
                    {
                        dtmProxy.UpdateParameters();
                        // The container's name-changed event reaches
                        // fdtContainer_ProjectNodeNameChanged, which updates matching nodes and
                        // enforces unique names.
                        this.syritiaFdtContainer.ForceProjectNodeNameChanged(dtmProxy);
                        SetTreeNodeText(node, dtmProxy);                        
                    }
                }
            }
        }
                      

        /// <summary>
        /// Rebuilds the tree's context menu for currentSelectedNode. Old items are cleared first,
        /// so a node that is neither a DTM nor a channel keeps an existing but empty menu; the
        /// manager builds menus for DTM and channel nodes, filtered by the authorization service.
        /// </summary>
        private void InternalBuildContextMenu()
        {
            if(this.fdtTree.ContextMenu != null)
            {
                this.fdtTree.ContextMenu.MenuItems.Clear();
            }

            if (currentSelectedNode != null)
            {
                if (currentSelectedNode.Tag is IDtmProxy)
                {
                    this.Cursor = Cursors.WaitCursor;
                    IAuthorizationService authorizationService = (IAuthorizationService)this.GetService(typeof(IAuthorizationService));
                    this.fdtTree.ContextMenu = this.contextMenuManager.ContextMenu(currentSelectedNode.Tag as IProjectNode, authorizationService);
                    this.Cursor = Cursors.Default;
                }
                else if (currentSelectedNode.Tag is IFdtChannelProxy)
                { 
                    this.Cursor = Cursors.WaitCursor;
                    IAuthorizationService authorizationService = (IAuthorizationService)this.GetService(typeof(IAuthorizationService));
                    this.fdtTree.ContextMenu = this.contextMenuManager.ContextMenu(currentSelectedNode.Tag as IProjectNode, authorizationService);
                    this.Cursor = Cursors.Default;
                }
            }
        }
       

        /// <summary>
        /// FdtTree - ShowContextMenu; 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void fdtTree_ShowContextMenu(object sender, Syncfusion.Windows.Forms.ShowContextMenuEventArgs e)
        {
            // The node under the click becomes the context-menu target without changing the tree
            // selection; it may be null when clicking empty space.
            Point pointInClientCoordinates = this.fdtTree.PointToClient(e.Point);
            this.currentSelectedNode = this.fdtTree.GetNodeAtPoint(pointInClientCoordinates);

            this.ShowContextMenu = true;
            // While busy the menu is cancelled and the flag stays set, so fdtTree_AfterSelect
            // opens it when done.
            if (null != waitObject)
            {
                e.Cancel = true;
                return;
            }
            else
            {
                this.InternalBuildContextMenu();
                this.ShowContextMenu = false;
            }

        }

        /// <summary>
        /// Marks a second click for the next expand or collapse to cancel, and ends any active
        /// label edit so the click is not taken by the editor.
        /// </summary>
        protected void fdtTree_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Clicks == 2)
            {
                bDoubleClick = true;
            }         
            if (this.fdtTree.IsEditing)
            {
                this.fdtTree.EndEdit();
            }
        }

        /// <summary>
        /// Empty handler for the control's own DragLeave.
        /// </summary>
        protected void FdtTreeCtrl_DragLeave(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// FdtTree - DoubleClick; 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void fdtTree_DoubleClick(object sender, MouseEventArgs e)
        {
            // Double clicks within two seconds of a label validation are ignored; a validation at
            // 10.0 s and a double click at 11.5 s gives 1.5 < 2, so nothing runs.
            if ( (DateTime.Now - LastNodeEditorValidatingHack).TotalSeconds < 2 ) // Bad Hack
                return;

            // While fdtTree_AfterSelect is running, the double click is stored and replayed there
            // once the selection is processed.
            if ( this.singleClickRunning ) 
            { 
                this.doubleClickShouldRun = true;
                this.doubleClickSender = sender;
                this.doubleClickMouseEvents = e;
                return;
            }

            this.Cursor = Cursors.WaitCursor;
            // Uses the tree's ActiveNode and acts only when the click lands on its text and its
            // Tag is a DTM proxy, whose default function is then invoked.
            TreeNodeAdv selectedNode = ((TreeViewAdv)sender).ActiveNode;
            if (selectedNode != null)
            {
                if (selectedNode.TextBounds.Contains(e.Location))
                {
                    IProjectNode projectNode = selectedNode.Tag as IProjectNode;
                    if ((projectNode != null) && (projectNode.GetNodeType() == NodeType.DtmProxy))
                    {                                                
                        IDtmProxy dtmProxy = selectedNode.Tag as IDtmProxy;
                        if (dtmProxy != null)
                        {
                            dtmProxy.InvokeDefaultStandardFunction();
                        }
                    }
                }
            }     
            this.Cursor = Cursors.Default;
        }
        
        /// <summary>
        /// Cancels expansion when the click is on the node text, records the expanded state in the
        /// project node, then cancels again if the expand came from a double click.
        /// </summary>
        protected virtual void fdtTree_BeforeExpand(object sender, TreeViewAdvCancelableNodeEventArgs e)
        {
            TreeNodeAdv treeNodeAdv = e.Node;
            if (treeNodeAdv != null)
            {
                Point mousePos = ((TreeViewAdv)sender).PointToClient(Control.MousePosition);
                if (treeNodeAdv.TextBounds.Contains(mousePos))
                {
                    //user clicked on text, dont expand
                    e.Cancel = true;
                    return;
                }
            }

            if (treeNodeAdv != null)
            {
                IProjectNode prjNode = treeNodeAdv.Tag as IProjectNode;
                if (prjNode != null)
                {
                    prjNode.IsNodeExpanded = true;
                }
            }

            if (this.bDoubleClick)
            {
                e.Cancel = true;
                this.bDoubleClick = false;
            }
        }

        /// <summary>
        /// Records the collapsed state in the project node and cancels the collapse if it came from
        /// a double click.
        /// </summary>
        protected virtual void fdtTree_BeforeCollapse(object sender, TreeViewAdvCancelableNodeEventArgs e)
        {
            TreeNodeAdv treeNodeAdv = e.Node;

            if (treeNodeAdv != null)
            {
                IProjectNode prjNode = treeNodeAdv.Tag as IProjectNode;
                if (prjNode != null)
                {
                    prjNode.IsNodeExpanded = false;
                }
            }

            if (this.bDoubleClick)
            {
                e.Cancel = true;
                this.bDoubleClick = false;
            }
        }

        #endregion event handling }
        #endregion private }
        /// <summary>
        /// Designer setup: the tree fills the control, accepts drops and label edits, uses
        /// imageListFdtTree for its left, right and state images, and gets all its tree event
        /// handlers here except KeyDown.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            Syncfusion.Windows.Forms.Tools.TreeNodeAdvStyleInfo treeNodeAdvStyleInfo4 = new Syncfusion.Windows.Forms.Tools.TreeNodeAdvStyleInfo();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FdtCommonTreeCtrl));
            this.fdtTree = new Syncfusion.Windows.Forms.Tools.TreeViewAdv();
            this.imageListFdtTree = new ImageList(this.components);
            this.dtmImageList = new ImageList(this.components);
            this.imageListOverlayIcons = new ImageList(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.fdtTree)).BeginInit();
            this.SuspendLayout();
            // 
            // fdtTree
            // 
            this.fdtTree.AllowDrop = true;
            treeNodeAdvStyleInfo4.ClosedImgIndex = 0;
            treeNodeAdvStyleInfo4.EnsureDefaultOptionedChild = true;
            treeNodeAdvStyleInfo4.NoChildrenImgIndex = 0;
            this.fdtTree.BaseStylePairs.AddRange(new Syncfusion.Windows.Forms.Tools.StyleNamePair[] {new Syncfusion.Windows.Forms.Tools.StyleNamePair("Standard", treeNodeAdvStyleInfo4)});
            this.fdtTree.ClosedImgIndex = 0;
            this.fdtTree.Dock = System.Windows.Forms.DockStyle.Fill;
            // 
            // fdtTree.HelpTextControl
            // 
            this.fdtTree.HelpTextControl.AllowDrop = true;
            this.fdtTree.HelpTextControl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.fdtTree.HelpTextControl.Location = new System.Drawing.Point(732, 0);
            this.fdtTree.HelpTextControl.Name = "helpText";
            this.fdtTree.HelpTextControl.Size = new System.Drawing.Size(50, 17);
            this.fdtTree.HelpTextControl.TabIndex = 0;
            this.fdtTree.HelpTextControl.Text = "help text";
            this.fdtTree.KeepDragCapturePoint = true;
            this.fdtTree.LabelEdit = true;
            this.fdtTree.LeftImageList = this.imageListFdtTree;
            this.fdtTree.Location = new System.Drawing.Point(0, 0);
            this.fdtTree.Name = "fdtTree";
            this.fdtTree.NoChildrenImgIndex = 0;
            this.fdtTree.OwnerDrawNodesBackground = true;
            this.fdtTree.RightImageList = this.imageListFdtTree;
            this.fdtTree.Size = new System.Drawing.Size(280, 520);
            this.fdtTree.StateImageList = this.imageListFdtTree;
            this.fdtTree.TabIndex = 0;
            this.fdtTree.Text = "treeViewAdv1";
            // 
            // fdtTree.ToolTipControl
            // 
            this.fdtTree.ToolTipControl.AllowDrop = true;
            this.fdtTree.ToolTipControl.BackColor = System.Drawing.SystemColors.Info;
            this.fdtTree.ToolTipControl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.fdtTree.ToolTipControl.Location = new System.Drawing.Point(642, 0);
            this.fdtTree.ToolTipControl.Name = "toolTip";
            this.fdtTree.ToolTipControl.Size = new System.Drawing.Size(41, 17);
            this.fdtTree.ToolTipControl.TabIndex = 1;
            this.fdtTree.ToolTipControl.Text = "toolTip";
            this.fdtTree.ShowContextMenu += new Syncfusion.Windows.Forms.ShowContextMenuEventHandler(this.fdtTree_ShowContextMenu);
            this.fdtTree.AfterSelect += new System.EventHandler(this.fdtTree_AfterSelect);
            this.fdtTree.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.fdtTree_ItemDrag);
            this.fdtTree.EditCancelled += new Syncfusion.Windows.Forms.Tools.TreeNodeAdvEditEventHandler(this.fdtTree_EditCancelled);
            this.fdtTree.DragLeave += new System.EventHandler(this.fdtTree_DragLeave);
            this.fdtTree.DragEnter += new DragEventHandler(this.fdtTree_DragEnter);
            this.fdtTree.DragOver += new System.Windows.Forms.DragEventHandler(this.fdtTree_DragOver);
            this.fdtTree.NodeEditorValidating += new Syncfusion.Windows.Forms.Tools.TreeNodeAdvCancelableEditEventHandler(this.fdtTree_NodeEditorValidating);
            this.fdtTree.BeforeCollapse += new Syncfusion.Windows.Forms.Tools.TreeViewAdvCancelableNodeEventHandler(this.fdtTree_BeforeCollapse);
            this.fdtTree.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.fdtTree_DoubleClick);
            this.fdtTree.BeforeExpand += new Syncfusion.Windows.Forms.Tools.TreeViewAdvCancelableNodeEventHandler(this.fdtTree_BeforeExpand);
            this.fdtTree.DragDrop += new System.Windows.Forms.DragEventHandler(this.fdtTree_DragDrop);
            this.fdtTree.MouseDown += new System.Windows.Forms.MouseEventHandler(this.fdtTree_MouseDown);
            this.fdtTree.BeforeEdit += new Syncfusion.Windows.Forms.Tools.TreeViewAdvBeforeEditEventHandler(this.fdtTree_BeforeEdit);
            this.fdtTree.NodeEditorValidated += new Syncfusion.Windows.Forms.Tools.TreeNodeAdvEditEventHandler(this.fdtTree_NodeEditorValidated);
            this.fdtTree.BeforeSelect += new Syncfusion.Windows.Forms.Tools.TreeNodeAdvBeforeSelectEventHandler(this.fdtTree_BeforeSelect);
            this.fdtTree.QueryContinueDrag += new System.Windows.Forms.QueryContinueDragEventHandler(this.fdtTree_QueryContinueDrag);
            // 
            // imageListFdtTree
            // 
            this.imageListFdtTree.ImageStream = ((ImageListStreamer)(resources.GetObject("imageListFdtTree.ImageStream")));
            this.imageListFdtTree.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListFdtTree.Images.SetKeyName(0, "");
            this.imageListFdtTree.Images.SetKeyName(1, "");
            this.imageListFdtTree.Images.SetKeyName(2, "");
            this.imageListFdtTree.Images.SetKeyName(3, "");
            this.imageListFdtTree.Images.SetKeyName(4, "unknown.ico");
            this.imageListFdtTree.Images.SetKeyName(5, "");
            this.imageListFdtTree.Images.SetKeyName(6, "");
            this.imageListFdtTree.Images.SetKeyName(7, "");
            this.imageListFdtTree.Images.SetKeyName(8, "");
            // 
            // dtmImageList
            // 
            this.dtmImageList.ImageStream = ((ImageListStreamer)(resources.GetObject("dtmImageList.ImageStream")));
            this.dtmImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.dtmImageList.Images.SetKeyName(0, "unknown.ico");
            // 
            // imageListOverlayIcons
            // 
            this.imageListOverlayIcons.ImageStream = ((ImageListStreamer)(resources.GetObject("imageListOverlayIcons.ImageStream")));
            this.imageListOverlayIcons.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListOverlayIcons.Images.SetKeyName(0, "");
            // 
            // FdtCommonTreeCtrl
            // 
            this.Controls.Add(this.fdtTree);
            this.Name = "FdtCommonTreeCtrl";
            this.Size = new System.Drawing.Size(280, 520);
            this.Load += new System.EventHandler(this.FdtTreeControl_Load);
            this.DragLeave += new System.EventHandler(this.FdtTreeCtrl_DragLeave);
            ((System.ComponentModel.ISupportInitialize)(this.fdtTree)).EndInit();
            this.ResumeLayout(false);

        }
        /// <summary>
        /// While busy, every window message is returned without processing, so input, painting and
        /// other messages sent to this control during selection processing are lost.
        /// </summary>
        [PermissionSet(System.Security.Permissions.SecurityAction.Demand, Name = "FullTrust")]
        protected override void WndProc(ref Message m)
        {
            if (this.waitObject != null)
            {
                return;
            }
            base.WndProc(ref m);
        }
        /// <summary>
        /// Disposing components disposes the image lists created in InitializeComponent before the
        /// base control cleans up.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
