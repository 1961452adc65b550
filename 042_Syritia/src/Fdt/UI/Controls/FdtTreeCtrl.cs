/*
 * Shows an FDT project hierarchy in a Syncfusion TreeViewAdv, and localizes property names and
 * descriptions through a wrapping PropertyDescriptor. UpdateTree clears the view and rebuilds it
 * from the container's Project, with AddChildToTree recursing through the children. While it
 * builds, it fills systemTagToTreeNodeTable, so selection, redraw and state-change handling can
 * only find nodes that the latest rebuild created. Subscriptions to DTM proxy events are tracked
 * in initializedDtms and removed for DTMs that have left the project. Calls from other threads are
 * marshalled back to the UI thread with Invoke before the tree is touched.
 */
using Syritia.Fdt.Container;
using Syritia.Fdt.ContainerUtil;
using Syritia.Internal.Fdt.UI;
using Syncfusion.Drawing;
using Syncfusion.Windows.Forms;
using Syncfusion.Windows.Forms.Tools;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;

namespace Syritia.Fdt.UI.Controls
{
    /// <summary>
    /// Project tree control that rebuilds its whole node set on each update instead of patching
    /// single nodes, and colors device and channel nodes by their usable, installed and connected
    /// state.
    /// </summary>
    public class FdtTreeCtrl : FdtCommonTreeCtrl
    {
        #region member variables

        /// <summary>
        /// Maps a project node's SystemTag to the tree node that displays it. It is cleared and
        /// refilled on every rebuild, so its entries never outlive the nodes in fdtTree.
        /// </summary>
        private IDictionary<string, TreeNodeAdv> systemTagToTreeNodeTable;
        private System.ComponentModel.IContainer components;

        #endregion

        #region constructors

        public FdtTreeCtrl()
        {
            // Loads the control's own UI resource table from this assembly.
            resourceManager = new ResourceManager("Syritia.Fdt.UI.FdtUiResources", Assembly.GetExecutingAssembly());
            if (resourceManager == null)
                throw new ArgumentNullException("resourceManager");

            contextMenuManager = new ContextMenuManager(this);

            // The drag-highlight tracker wraps fdtTree, so fdtTree must already exist when this
            // constructor body runs.
            treeViewDragHighlightTracker = new TreeViewAdvDragHighlightTracker(fdtTree);

            // Handlers are wired up before the collections below are created. No tree content
            // exists yet, because nodes only appear through UpdateTree.
            AttachContextMenuEvents();
            AttachTreeViewDragHighlightTrackerEvents();
            
            initializedDtms = new List<IDtmProxy>(7);
            systemTagToTreeNodeTable = new Dictionary<string, TreeNodeAdv>(7);
        }

        #endregion

        #region public methods

        /// <summary>
        /// Override method
        /// Disables/enables updating the tree view.
        /// </summary>
        /// <param name="suspendUpdate">When true, updating the tree view will be suspended, <br />
        ///                            otherwise it's resumed and the tree is updated.</param>
        /// <param name="selectedNode">The node to be selected in the tree</param>
        public override void SuspendUpdateTree(bool suspendUpdate, IProjectNode selectedNode)
		{
			// True means updates are suspended, and
			// UpdateTree returns early while it is set. Resuming rebuilds the whole tree.
			this.suspendUpdate = suspendUpdate;
            
            // The rebuild must come before the selection, because SetSelectedNode finds nodes
            // through the table that UpdateTree refills. While updates are suspended, selectedNode
            // is ignored.
            if (!suspendUpdate)
                UpdateTree(ShowChannels);

            if (!suspendUpdate && (selectedNode != null))
                SetSelectedNode(selectedNode);
        }

        /// <summary>
        /// Override method
        /// Redraws the entire fdt tree.
        /// </summary>
        /// <param name="projectNode">The project form which to start redraw.</param>
        protected override void RedrawTree(IProjectNode projectNode)
        {
            if (projectNode != null)
            {
                TreeNodeAdv treeNode;
                // Only nodes recorded by the last rebuild can be redrawn. A project node that is
                // not displayed is skipped silently.
                if (systemTagToTreeNodeTable.TryGetValue(projectNode.SystemTag, out treeNode))
                {
                    // The recursion into children happens only inside this branch, so a node
                    // without a Tag also stops the walk for its subtree.
                    if (treeNode.Tag != null)
                    {
                        IDtmProxy dtmProxy = treeNode.Tag as IDtmProxy;
                        IFdtChannelProxy fdtChannelProxy = treeNode.Tag as IFdtChannelProxy;

                        // Only device DTMs are recolored here. Colors are only ever set, never
                        // reset, so a node that becomes usable again keeps blue text until the
                        // next full rebuild.
                        if((dtmProxy != null) && (dtmProxy.GetNodeType() == NodeType.Device))
                        {
                            if (dtmProxy.IsUsable == false)
                                treeNode.TextColor = Color.Blue;
                            if (dtmProxy.IsInstalled == false)
                                treeNode.Background = new BrushInfo(Color.Gray);
                        }

                        if((fdtChannelProxy != null) && (fdtChannelProxy.IsUsable == false))
                            treeNode.TextColor = Color.Blue;

                        System.Collections.ArrayList childNodes = treeNode.Nodes;

                        // Recurses through the displayed children, not the project's children, so
                        // nodes hidden by visibility rules are not revisited.
                        foreach (TreeNodeAdv treeChildNode in childNodes)
                            RedrawTree(treeChildNode.Tag as IProjectNode);
                    }
                }
            }
        }

        /// <summary>
        /// Override method
        /// Update the tree view.
        /// </summary>
        public override void UpdateTree()
        {
            UpdateTree(ShowChannels);
        }

        /// <summary>
        /// Override method
        /// Update the tree view.
        /// </summary>
        /// <param name="showChannels">When true, shows all channels,<br />
        ///                            otherwise shows only non-channel nodes.</param>
        protected override void UpdateTree(bool showChannels)
        {
            // Invoke runs UpdateTree synchronously on the UI thread, and that call then passes the
            // same checks again.
            if (InvokeRequired)
            {
                Invoke(new UpdateTreeCallback(UpdateTree), new object[] { showChannels });
                return;
            }

			// This check sits after marshalling, so the suspend flag is always read on the UI
			// thread.
			if (suspendUpdate)
        		return;
            
            List<IProjectNode> removedDtms = new List<IProjectNode>(3);
            TreeNodeAdv root = null;
            SuspendLayout();
            fdtTree.BeginUpdate();
            // The old nodes and the lookup table are dropped together, which keeps every table
            // entry tied to a node that will be shown.
            fdtTree.Nodes.Clear();
            systemTagToTreeNodeTable.Clear();

            IProjectNode projectNode = syritiaFdtContainer.Project;
            if (projectNode != null)
            {
                // This breadth-first list is used only to find which tracked DTMs are still part
                // of the project.
                IList<IProjectNode> projectNodes = projectNode.TraversingTree(SearchType.Bfs, NodeOrder.Ordered);
                root = new TreeNodeAdv(projectNode.Name);
                root.Tag = projectNode;
                root.Expanded = projectNode.IsNodeExpanded;

                // The root is registered here, while children are registered in AddChildToTree.
                if (!systemTagToTreeNodeTable.ContainsKey(projectNode.SystemTag))
                    systemTagToTreeNodeTable.Add(projectNode.SystemTag, root);

                if (projectNode.Children.Count > 0)
                    foreach (IProjectNode node in projectNode.Children)
                        AddChildToTree(root, node, showChannels);

				// Stale DTMs are first collected into a separate list, because
				// DetachDtmProxyEvents removes from initializedDtms. Removing items while
				// enumerating initializedDtms itself would throw.
				foreach (IDtmProxy initialyzedDtm in initializedDtms)
            	{
					if (!projectNodes.Contains(initialyzedDtm))
						removedDtms.Add(initialyzedDtm);
				}

				foreach (IDtmProxy projectNodeToDetach in removedDtms)
				{
					DetachDtmProxyEvents(projectNodeToDetach);
				}
			}

			// The root is attached only after its whole subtree is built, inside the
			// BeginUpdate/EndUpdate bracket, so the view is repainted once.
			if (root != null)
                fdtTree.Nodes.Add(root);
            
            fdtTree.EndUpdate(true);
            ResumeLayout(true);
        }

        /// <summary>
        /// Sets the selection to a node in the tree.
        /// </summary>
        /// <param name="selectedNode">The node to be selected in the tree</param>
        protected override bool SetSelectedNode(IProjectNode selectedNode)
        {
            bool result = false;
            // When called from another thread, the call is marshalled to the UI thread, and the
            // local result is returned as it stands.
            if (InvokeRequired)
            {
                SetSelectedObjectCallback del = new SetSelectedObjectCallback(SetSelectedNode);
                Invoke(del, new object[] { selectedNode });
            }
            else
            {
                TreeNodeAdv treeNode;
                // Selection fails and returns false when the node is null or was not shown by the
                // last rebuild.
                if((selectedNode!= null) && (systemTagToTreeNodeTable.TryGetValue(selectedNode.SystemTag, out treeNode)))
                {
                    //set selection in the tree
                    fdtTree.ActiveNode = treeNode;
                    fdtTree.SelectedNode = treeNode;
                    // The selection event is raised only when a matching tree node was found and
                    // selected.
                    result = true;
                    //notify others
                    OnSelectionChanged(new SelectionChangedEventArgs(selectedNode, true));
                }
            }
            return result;
        }

        /// <summary>
        /// Add a child node in the tree view.
        /// </summary>
        /// <param name="parent">The parent of the child tree node.</param>
        /// <param name="child">The child of the tree node.</param>
        /// <param name="showChannels">When true, show all channels, otherwise show only non-channel nodes.</param>
        protected override void AddChildToTree(TreeNodeAdv parent, IProjectNode child, bool showChannels)
        {
            // Marshalled calls return straight away, because the invoked call on the UI thread
            // does the whole job.
            if (InvokeRequired)
            {
                AddChildToTreeCallback del = new AddChildToTreeCallback(AddChildToTree);
                Invoke(del, new object[] { parent, child, showChannels });

                return;
            }

            bool isInvisibleChildPresent = false;

            IDtmProxy childProxy = child as IDtmProxy;

            // Channel visibility is pushed into each DTM proxy before its children are read,
            // unless SupressShowChannels is set. In that case the proxy keeps its own hide
            // settings.
            if (!SupressShowChannels && childProxy != null)
            {
                childProxy.HideUnusedChannels = !showChannels;
                childProxy.HideUsedChannels = !showChannels;
            }
            TreeNodeAdv newNode = new TreeNodeAdv(child.Name)
            {
                Expanded = child.IsNodeExpanded,
                Tag = child
            };

            // Dictionary.Add throws ArgumentException if two displayed nodes share a SystemTag,
            // which stops the rebuild.
            systemTagToTreeNodeTable.Add(child.SystemTag, newNode);

            if (child.Children.Any())
            {
                foreach (IProjectNode node in child.Children)
                {
                    // An invisible child is not shown. Its own children are attached one level up,
                    // directly under newNode, and those children are added without checking their
                    // own IsVisible.
                    if (node.IsVisible)
                    {
                        AddChildToTree(newNode, node, showChannels);
                    }
                    else
                    {
                        isInvisibleChildPresent = true;

                        foreach (IProjectNode subChild in node.Children)
                            AddChildToTree(newNode, subChild, showChannels);
                    }
                }
            }

            // Coloring runs after all children are built. A device's own color therefore overrides
            // the colors its direct child nodes got in their own calls. For example, an unusable
            // device turns a usable child device's text blue.
            IDtmProxy dtmProxy = child as IDtmProxy;

            if (dtmProxy != null)
            {
                SetTreeNodeText(newNode, dtmProxy);

                AttachDtmProxyEvents(dtmProxy);

                // The text color follows IsUsable for the node and all its direct children.
                if (dtmProxy.IsUsable == false)
                {
                    newNode.TextColor = Color.Blue;

                    foreach (var desc in newNode.Nodes)
                        (desc as TreeNodeAdv).TextColor = Color.Blue;
                }
                else
                {
                    newNode.ResetTextColor();

                    foreach (var desc in newNode.Nodes)
                        (desc as TreeNodeAdv).ResetTextColor();
                }
                
                // Background precedence: not installed gives gray for the node and all direct
                // children. Otherwise connected gives green-yellow, and any other state resets the
                // background. In the last two cases only channel children follow the parent.
                if (dtmProxy.IsInstalled == false)
                {
                    var brushGray = new BrushInfo(Color.Gray);
                    newNode.Background = brushGray;

                    foreach (var desc in newNode.Nodes)
                        (desc as TreeNodeAdv).Background = new BrushInfo(Color.Gray);
                }
                else if (dtmProxy.DtmState == DtmState.Connected)
                {
                    var brushGreenYellow = new BrushInfo(Color.GreenYellow);
                    newNode.Background = brushGreenYellow;

                    foreach (TreeNodeAdv desc in newNode.Nodes)
                    {
                        if (desc.Tag is IFdtChannelProxy)
                            desc.Background = new BrushInfo(Color.GreenYellow);
                    }
                }
                else
                {
                    newNode.ResetBackground();

                    foreach (TreeNodeAdv desc in newNode.Nodes)
                    {
                        if (desc.Tag is IFdtChannelProxy)
                            desc.ResetBackground();
                    }
                }
            }

            if (child.Icon != null)
            {
                // The icon is cached under OriginalName. For a new key, the index equals the count
                // before Add; with N images, the new one lands at index N. For an existing key,
                // the stored index is reused, so the first icon seen for a name wins.
                int iconIndex = imageListFdtTree.Images.Count;
                if (!imageListFdtTree.Images.ContainsKey(child.OriginalName))
                    imageListFdtTree.Images.Add(child.OriginalName, child.Icon);
                else
                    iconIndex = imageListFdtTree.Images.IndexOfKey(child.OriginalName);

                newNode.OpenImgIndex = iconIndex;
                newNode.ClosedImgIndex = iconIndex;
                newNode.NoChildrenImgIndex = iconIndex;
            }
            else if (child is IFdtChannelProxy)
            {
                // ImageList.Images.IndexOfKey returns -1 when the key is absent, so these fallback
                // icons depend on the keys set in InitializeComponent.
                int iconIndex = imageListFdtTree.Images.IndexOfKey("UndefinedChannel");
                newNode.OpenImgIndex = iconIndex;
                newNode.ClosedImgIndex = iconIndex;
                newNode.NoChildrenImgIndex = iconIndex;
            }
            else
            {
                int iconIndex = imageListFdtTree.Images.IndexOfKey("unknown.ico");
                newNode.OpenImgIndex = iconIndex;
                newNode.ClosedImgIndex = iconIndex;
                newNode.NoChildrenImgIndex = iconIndex;
            }

            if (!string.IsNullOrEmpty(child.Tooltip))
                newNode.HelpText = child.Tooltip;

			// The plus overlay is drawn when this node absorbed children from an invisible node,
			// so it is still shown as expandable.
			if (isInvisibleChildPresent)
            {
				//Overlay a transparent plus icon because the system doesn't show an expanding sign if
				//children are visible but the node itself not visible
				OverlayPlusIcon(newNode, imageListFdtTree);
            }

            // The node is attached only once it is fully built and colored. The status refresh
            // below finds the node only if the SystemTag is already in the table, which happened above.
            parent.Nodes.Add(newNode);

            //actualize status information
            if (!string.IsNullOrEmpty(child.OverIconName))
                fdtContainer_DtmStateChangedEx(null, new DTMStateChangedExEventArgs(child));
        }

        #endregion

        #region private methods

        /// <summary>
        /// A drop is allowed only onto an existing node that is neither the dragged node itself nor
        /// its current parent.
        /// </summary>
        private bool CanDrop(TreeNodeAdv sourceNode, TreeNodeAdv destinationNode)
        {
            //if the destinationNode is not empty
            if (destinationNode != null
                && destinationNode != sourceNode.Parent //if the destination node is different from the original parent
                && destinationNode != sourceNode) //if the destination node is different from the dragging one
            {
                return true;
            }

            return false;
        }

        private void AttachDtmProxyEvents(IDtmProxy dtmProxy)
        {
            // initializedDtms guards against subscribing twice, because each rebuild calls this
            // again for every displayed DTM. A second subscription would make each handler fire
            // twice.
            if (initializedDtms.Contains(dtmProxy) == false)
            {
				dtmProxy.OnlineStateChanged += dtmProxy_OnlineStateChanged;
				dtmProxy.DtmStateChanged += dtmProxy_DtmStateChanged;
                initializedDtms.Add(dtmProxy);
            }
        }

        private void DetachDtmProxyEvents(IDtmProxy dtmProxy)
        {
			// Unsubscribes only proxies that this control subscribed to, and removes them from
			// tracking, so a later Attach subscribes them afresh.
			if (initializedDtms.Contains(dtmProxy) == true)
            {
				dtmProxy.OnlineStateChanged -= dtmProxy_OnlineStateChanged;
				dtmProxy.DtmStateChanged -= dtmProxy_DtmStateChanged;
                initializedDtms.Remove(dtmProxy);
            }
        }

        /// <summary>
        /// AddChildToTree also calls this with a null sender, right after registering and attaching
        /// a node. Only the event's project node is read.
        /// </summary>
        protected override void fdtContainer_DtmStateChangedEx(object sender, DTMStateChangedExEventArgs e)
        {
            // A null project node throws ArgumentNullException.
            if (e.ProjectNode == null)
                throw new ArgumentNullException("e.ProjectNode");

            // A project node missing from the current tree is not displayed, so it is ignored.
            if (systemTagToTreeNodeTable.ContainsKey(e.ProjectNode.SystemTag) == false)
                return;

			TreeNodeAdv dtmNode = systemTagToTreeNodeTable[e.ProjectNode.SystemTag];

            // The tooltip, overlay icon name and icon are read from the project node at event time
            // and applied to its current tree node.
            if (dtmNode != null)
                InternalDtmStateChangedEx(dtmNode, e.ProjectNode.Tooltip, e.ProjectNode.OverIconName, e.ProjectNode.Icon, imageListFdtTree);
        }

        #endregion

        #region disposing code

        /// <summary>
        /// Disposes the designer component container, if it exists, before the base control
        /// releases the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }


        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FdtTreeCtrl));
            ((System.ComponentModel.ISupportInitialize)(this.fdtTree)).BeginInit();
            this.SuspendLayout();
            // 
            // fdtTree
            // 
            this.fdtTree.HelpTextControl.AllowDrop = true;
            this.fdtTree.HelpTextControl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.fdtTree.HelpTextControl.Location = new System.Drawing.Point(732, 0);
            this.fdtTree.HelpTextControl.Name = "helpText";
            this.fdtTree.HelpTextControl.Size = new System.Drawing.Size(50, 17);
            this.fdtTree.HelpTextControl.TabIndex = 0;
            this.fdtTree.HelpTextControl.Text = "help text";
            this.fdtTree.ToolTipControl.AllowDrop = true;
            this.fdtTree.ToolTipControl.BackColor = System.Drawing.SystemColors.Info;
            this.fdtTree.ToolTipControl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.fdtTree.ToolTipControl.Location = new System.Drawing.Point(642, 0);
            this.fdtTree.ToolTipControl.Name = "toolTip";
            this.fdtTree.ToolTipControl.Size = new System.Drawing.Size(41, 17);
            this.fdtTree.ToolTipControl.TabIndex = 1;
            this.fdtTree.ToolTipControl.Text = "toolTip";
            this.fdtTree.UseWaitCursor = true;
            // 
            // imageListFdtTree
            // 
            this.imageListFdtTree.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListFdtTree.ImageStream")));
            this.imageListFdtTree.Images.SetKeyName(0, "ClosedFolder");
            this.imageListFdtTree.Images.SetKeyName(1, "Anything");
            this.imageListFdtTree.Images.SetKeyName(2, "OpenedFolder");
            this.imageListFdtTree.Images.SetKeyName(3, "UndefinedChannel");
            this.imageListFdtTree.Images.SetKeyName(4, "unknown.ico");
            this.imageListFdtTree.Images.SetKeyName(5, "HartChannel");
            this.imageListFdtTree.Images.SetKeyName(6, "InterbusChannel");
            this.imageListFdtTree.Images.SetKeyName(7, "ProfibusChannel");
            this.imageListFdtTree.Images.SetKeyName(8, "UndefinedDevice");
            // 
            // dtmImageList
            // 
            this.dtmImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("dtmImageList.ImageStream")));
            this.dtmImageList.Images.SetKeyName(0, "unknown.ico");
            // 
            // imageListOverlayIcons
            // 
            this.imageListOverlayIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListOverlayIcons.ImageStream")));
            this.imageListOverlayIcons.Images.SetKeyName(0, "GreenFrame");
            // 
            // FdtTreeCtrl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "FdtTreeCtrl";
            ((System.ComponentModel.ISupportInitialize)(this.fdtTree)).EndInit();
            this.ResumeLayout(false);

        }


        #endregion
    }

    /// <summary>
    /// Wraps an existing PropertyDescriptor. Value access, reset, serialization and type
    /// information are passed straight to it, while DisplayName and Description are looked up in
    /// resource tables.
    /// </summary>
    public class GlobalizedPropertyDescriptor : PropertyDescriptor
    {
        /// <summary>
        /// The wrapped descriptor. Every member below reads from it, and none reads the values
        /// copied by the base constructor.
        /// </summary>
        PropertyDescriptor basePropertyDescriptor;
        /// <summary>
        /// Holds only the most recent lookup result; each getter call computes it again.
        /// </summary>
        private string localizedName = "";
        private string localizedDescription = "";
        public GlobalizedPropertyDescriptor(PropertyDescriptor basePropertyDescriptor) : base(basePropertyDescriptor)
        {
            this.basePropertyDescriptor = basePropertyDescriptor;
        }
        public override AttributeCollection Attributes
        {
            get
            {
                // The attribute instances come from the wrapped descriptor and are changed in
                // place. Every GlobalizedCategoryAttribute gets the full type name of the
                // component as its table name.
                AttributeCollection attributes = basePropertyDescriptor.Attributes;
                foreach (Attribute attr in attributes)
                {
                    if (attr is GlobalizedCategoryAttribute)
                    {
                        ((GlobalizedCategoryAttribute)attr).TableName = basePropertyDescriptor.ComponentType.Namespace + "." + basePropertyDescriptor.ComponentType.Name;
                    }
                }
                return attributes;

            }
        }
        public override bool CanResetValue(object component)
        {
            return basePropertyDescriptor.CanResetValue(component);
        }
        public override Type ComponentType
        {
            get
            {
                return basePropertyDescriptor.ComponentType;
            }
        }
        public override string DisplayName
        {
            get
            {
                string tableName = "";
                string propertyName = "";
                string localized;
                foreach (Attribute attr in basePropertyDescriptor.Attributes)
                {
                    // Only the exact GlobalizedPropertyAttribute type matches, not subclasses. If
                    // several match, the last one seen decides the key and the table.
                    if (attr.GetType().Equals(typeof(GlobalizedPropertyAttribute)))
                    {
                        propertyName = ((GlobalizedPropertyAttribute)attr).Name;
                        tableName = ((GlobalizedPropertyAttribute)attr).Table;
                    }
                }
                // Table resolution order: the property attribute's table, then the first
                // GlobalizedObjectAttribute declared on the component type itself, not inherited,
                // then the type's namespace plus name.
                if (tableName.Length == 0)
                {
                    GlobalizedObjectAttribute[] goAttr = (GlobalizedObjectAttribute[])basePropertyDescriptor.ComponentType.GetCustomAttributes(typeof(GlobalizedObjectAttribute), false);
                    if (goAttr.Length > 0)
                    {
                        tableName = goAttr[0].Table;
                    }
                }
                if (tableName.Length == 0)
                {
                    tableName = basePropertyDescriptor.ComponentType.Namespace + "." + basePropertyDescriptor.ComponentType.Name;
                }
                // Example: a property Speed on type Syritia.Fdt.UI.Controls.Foo with no attributes
                // is looked up as key "Speed" in resource table "Syritia.Fdt.UI.Controls.Foo".
                if (propertyName.Length == 0)
                {
                    propertyName = basePropertyDescriptor.DisplayName;
                }
                // A new ResourceManager is created on every read, using the component type's
                // assembly and the current UI culture.
                ResourceManager localization = new ResourceManager(tableName, basePropertyDescriptor.ComponentType.Assembly);

                // A missing key gives null, which falls back to the wrapped descriptor's
                // unlocalized display name.
                localized = localization.GetString(propertyName);
                localizedName = localized != null ? localized : basePropertyDescriptor.DisplayName;
                return localizedName;
            }
        }
        public override string Description
        {
            get
            {
                string tableName = "";
                string propertyName = "";
                string localized;
                foreach (Attribute attr in basePropertyDescriptor.Attributes)
                {
                    // The Description member of the attribute supplies the resource key here, not
                    // Name.
                    if (attr.GetType().Equals(typeof(GlobalizedPropertyAttribute)))
                    {
                        propertyName = ((GlobalizedPropertyAttribute)attr).Description;
                        tableName = ((GlobalizedPropertyAttribute)attr).Table;
                    }
                }
                if (tableName.Length == 0)
                {
                    GlobalizedObjectAttribute[] goAttr = (GlobalizedObjectAttribute[])basePropertyDescriptor.ComponentType.GetCustomAttributes(typeof(GlobalizedObjectAttribute), false);
                    if (goAttr.Length > 0)
                        tableName = goAttr[0].Table;
                }
                if (tableName.Length == 0)
                    tableName = basePropertyDescriptor.ComponentType.Namespace + "." + basePropertyDescriptor.ComponentType.Name;
                // The default key is built from the wrapped descriptor's unlocalized display name:
                // property Speed gives "SpeedDescription".
                if (propertyName.Length == 0)
                    propertyName = basePropertyDescriptor.DisplayName + "Description";
                ResourceManager localization = new ResourceManager(tableName, basePropertyDescriptor.ComponentType.Assembly);

                localized = localization.GetString(propertyName);
                // Unlike DisplayName, a missing description gives an empty string rather than the
                // base descriptor's text.
                localizedDescription = localized != null ? localized : "";
                return localizedDescription;
            }
        }

        /// <summary>
        /// Reading and writing values go straight to the wrapped descriptor, so localization never
        /// changes the data.
        /// </summary>
        public override object GetValue(object component)
        {
            return basePropertyDescriptor.GetValue(component);
        }
        public override bool IsReadOnly
        {
            get
            {
                return basePropertyDescriptor.IsReadOnly;
            }
        }
        public override string Name
        {
            get
            {
                return basePropertyDescriptor.Name;
            }
        }
        public override Type PropertyType
        {
            get
            {
                return basePropertyDescriptor.PropertyType;
            }
        }
        public override void ResetValue(object component)
        {
            basePropertyDescriptor.ResetValue(component);

        }

        public override bool ShouldSerializeValue(object component)
        {
            return basePropertyDescriptor.ShouldSerializeValue(component);
        }
        public override void SetValue(object component, object value)
        {
            basePropertyDescriptor.SetValue(component, value);
        }
    }
}
