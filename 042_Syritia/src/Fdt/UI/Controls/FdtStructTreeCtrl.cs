namespace Syritia.Fdt.UI.Controls
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Resources;
    using System.Windows.Forms;
    using System.ComponentModel;
    using System.Drawing;
    using Syncfusion.Drawing;
    using Syncfusion.Windows.Forms;
    using Syncfusion.Windows.Forms.Tools;

    using Syritia.Internal.Fdt.UI;
    using Syritia.Fdt.Container;
    using Syritia.Components.Messaging;

    /// <summary>
    /// Logic for the structure user control.
    /// </summary>
    public class FdtStructTreeCtrl : FdtCommonTreeCtrl
    {
        /// <summary>
        /// A dictionary that associate the UUID of a tree node (<see cref="IProjectNode.SystemTag"/>)
        /// with a cache of <see cref="TreeNodeAdv"/> objects.
        /// </summary>
        private IDictionary<string, IList<TreeNodeAdv>> systemTagToTreeNodeTable;

        /// <summary>
        /// A dictionary that associate a <see cref="TreeNodeAdv"/> with a <see cref="IVirtualNode"/>.
        /// </summary>
        private IDictionary<TreeNodeAdv, IVirtualNode> treeNodeToVirtualNodeTable;

        /// <summary>
        /// A list of all projectNodes (known as DtmProxy's).
        /// </summary>
        private IList<IProjectNode> dtmProxies;

        private IContainer components;

        /// <summary>
        /// Initializes a new instance of the <see cref="FdtStructTreeCtrl"/> class.
        /// </summary>
        public FdtStructTreeCtrl()
        {
			// Initialize our resource member.
			this.resourceManager = new ResourceManager("Syritia.Fdt.UI.FdtUiResources", Assembly.GetExecutingAssembly());
            if (resourceManager == null)
            {
                throw new ArgumentNullException("resourceManager");
            }

			// Both helpers exist before their events are attached.
			this.contextMenuManager = new ContextMenuManager(this);
			this.treeViewDragHighlightTracker = new TreeViewAdvDragHighlightTracker(this.fdtTree);

			this.AttachContextMenuEvents();
			this.AttachTreeViewDragHighlightTrackerEvents();
			
			// ---
			this.initializedDtms = new List<IDtmProxy>(7);
			this.systemTagToTreeNodeTable = new Dictionary<string, IList<TreeNodeAdv>>(7);
			this.treeNodeToVirtualNodeTable = new Dictionary<TreeNodeAdv, IVirtualNode>(7);
			this.dtmProxies = new List<IProjectNode>(3);
        }

        /// <summary>
        /// Adds a virtual folder node to the visual projecttree.
        /// </summary>
        /// <param name="parent">
        /// The directory node where the new subdirectory will be added as child.
        /// </param>
        /// <param name="addnode">
        /// The (virtual) node that represents the new subdirectory.
        /// </param>
        /// <returns>
        /// The actually added node.
        /// </returns>
        public IVirtualNode AddVirtualFolderNode(TreeNodeAdv parent, TreeNodeAdv addnode)
        {
            // Do some argument checks.
            if (parent == null)
            {
                throw new ArgumentNullException("parent");
            }
            
			// The parent must be a tree node from the current build. Otherwise there is no virtual
			// folder to add to.
			if (!this.treeNodeToVirtualNodeTable.ContainsKey(parent))
			{
				throw new ArgumentNullException("parent");
			}

            // Get/build the new element.
			IVirtualNode parentNode = this.treeNodeToVirtualNodeTable[parent];
			// The folder is named with an empty string if the resource is missing.
			string text = string.Empty;
            if (resourceManager != null && resourceManager.GetString("NewFolderName") != null)
            {
                text = this.resourceManager.GetString("NewFolderName");
            }
            
            IVirtualNode newNode = parentNode.CreateVirtualNode(this.syritiaFdtContainer, text);
            parentNode.AddVirtualNode(newNode, -1);
            // Maps addnode to the new folder so later drops and removals on it resolve.
            // Dictionary.Add throws for a null or duplicate addnode.
            this.treeNodeToVirtualNodeTable.Add(addnode, newNode);
            return newNode;
        }

        /// <summary>
        /// Removes a virtual node from the visual project tree.
        /// </summary>
        /// <param name="parent">
        /// The node representing the item to delete.
        /// </param>
        public void RemoveVirtualNode(TreeNodeAdv parent)
        {
            // Do some argument checks.
            if (parent == null)
            {
                throw new ArgumentNullException("parent");
            }
            
			if (!this.treeNodeToVirtualNodeTable.ContainsKey(parent))
			{
				throw new ArgumentNullException("parent");
			}

            IVirtualNode removeNode = this.treeNodeToVirtualNodeTable[parent];
			// Only detaches the node from its virtual parent. The tree node and its table entry
			// remain until the next UpdateTree, and a node without a virtual parent is left as is.
			if (removeNode.Parent != null && removeNode.Parent is IVirtualNode)
			{
				(removeNode.Parent as IVirtualNode).RemoveVirtualNode(removeNode);
			}
        }

		/// <summary>
		/// Determines whether the given node is a (virtual) directory node.
		/// </summary>
		/// <param name="node">
		/// The given <see cref="TreeNodeAdv"/>
		/// </param>
		/// <returns>
		/// True if the given node is associated to a (virtual) directory; false otherwise.
		/// </returns>
		public bool IsVirtualNode(TreeNodeAdv node)
		{
			// For linked folders the Tag holds the linked project node, so this is true only if
			// that node is itself virtual.
			return node.Tag is IVirtualNode;
		}

        /// <summary>
        /// This method will be called by the (DTM) proxy to inform the application to display again
        /// the project structure.
        /// </summary>
        /// <param name="suspendUpdate">
        /// False for show the project structure again; true otherwise.
        /// </param>
		/// <param name="selectedNode">
        /// The node that was selected before. Activate this node when the tree is redrawn.
        /// </param>
		public override void SuspendUpdateTree(bool suspendUpdate, IProjectNode selectedNode)
        {
			// The tree is rebuilt and the selection restored only when false is passed. True only
			// stores the flag.
			this.suspendUpdate = suspendUpdate;

			if (!suspendUpdate)
            {
                this.UpdateTree(this.ShowChannels);
            }

			if (!suspendUpdate && selectedNode != null)
			{
				this.SetSelectedNode(selectedNode);
			}
        }

        /// <summary>
        /// Redraws the project tree, especially the colors and fonts.
        /// </summary>
        /// <param name="projectNode">
        /// The project node to check.
        /// </param>
		protected override void RedrawTree(IProjectNode projectNode)
        {
			// Nothing is redrawn for a null node, an unknown system tag, or a tag whose node list
			// is empty. Otherwise every tree node that shows this project node is recoloured.
			if (projectNode != null && this.systemTagToTreeNodeTable.TryGetValue(projectNode.SystemTag, out IList<TreeNodeAdv> nodes))
            {
                if (nodes.Count == 0)
                {
                    return;
                }
            }
            else
            {
                return;
            }

            // One system tag can map to several tree nodes, because several virtual folders may
            // link to the same project node.
            foreach (TreeNodeAdv node in nodes)
            {
                if (node.Tag != null)
                {
					IDtmProxy dtmProxy = node.Tag as IDtmProxy;

					// A tag may be a device, a channel, or neither. Only the matching branch below
					// applies.
					IFdtChannelProxy fdtChannelProxy = node.Tag as IFdtChannelProxy;
					if (dtmProxy != null && dtmProxy.GetNodeType() == NodeType.Dtm)
                    {
						if (!dtmProxy.IsUsable)
						{
							node.TextColor = Color.Blue;
						}
						
						if (!dtmProxy.IsInstalled)
                        {
							node.Background = new BrushInfo(Color.Gray);
                        }

                        // The busy colour is checked after the gray background, so a busy device
                        // shows green-yellow.
                        if (dtmProxy.DtmState == DtmState.Busy)
                        {
							node.Background = new BrushInfo(Color.GreenYellow);
                        }
                        else if (dtmProxy.IsInstalled)
                        {
                            node.ResetBackground();
                        }
                    }

					if (fdtChannelProxy != null && !fdtChannelProxy.IsUsable)
					{
						node.TextColor = Color.Blue;
					}

					// Each child is looked up again by its own system tag, so every other place
					// that child appears is recoloured as well.
					foreach (TreeNodeAdv childNode in node.Nodes)
                    {
						this.RedrawTree(childNode.Tag as IProjectNode);
                    }
                }
            }
        }

        /// <summary>
        /// Update the structure of the tree control.
        /// </summary>
        public override void UpdateTree()
        {
            this.UpdateTree(this.ShowChannels);
        }
        
        /// <summary>
        /// Update the params and used channels tags.
        /// </summary>
        protected override void UpdateTree(bool showChannels)
        {
			// If it is called from another thread then invoke the method on the TreeView's thread.
			if (this.InvokeRequired)
			{
				UpdateTreeCallback d = new UpdateTreeCallback(this.UpdateTree);
				this.Invoke(d, new object[] { showChannels });
				return;
			}

            TreeNodeAdv rootnode;

            // Remaining "old" DTMs when virtual links are removed and not possible to build new structure.
			IList<IProjectNode> oldRemainingDtms = new List<IProjectNode>(3);
            
            rootnode = null;

			// Layout and painting stay suspended until EndUpdate/ResumeLayout below. Every path
			// through this method reaches that pair.
			this.SuspendLayout();
			this.fdtTree.BeginUpdate();
            
            // Clear the tree.
			this.fdtTree.Nodes.Clear();
			this.systemTagToTreeNodeTable.Clear();
			this.treeNodeToVirtualNodeTable.Clear();

            IProjectNode project = this.syritiaFdtContainer.Project;

            // Project is also a virtual folder.
            // Project could be null, when unloading the project and thus the tree could be empty.
            if (project != null)
            {
                // Clear list.
				this.dtmProxies.Clear();

                // Add the project.
				rootnode = new TreeNodeAdv(project.Name);
                rootnode.Tag = project; // Associate the node with the project object.
				rootnode.Expanded = project.IsNodeExpanded;

				// Add to our dictionary.
				this.dtmProxies.Add(project);
				// A list per tag, because the same project node can be added under several folders
				// (see AddChildToTree).
				if (!this.systemTagToTreeNodeTable.ContainsKey(project.SystemTag))
				{
					List<TreeNodeAdv> treeNodeAdv = new List<TreeNodeAdv>(1);
					treeNodeAdv.Add(rootnode);
					this.systemTagToTreeNodeTable.Add(project.SystemTag, treeNodeAdv);
				}
				else
				{
					this.systemTagToTreeNodeTable[project.SystemTag].Add(rootnode);
				}

				// If the project is not an IVirtualNode, this stores null. The null checks in
				// drag/drop and expand/collapse depend on that.
				this.treeNodeToVirtualNodeTable.Add(rootnode, project as IVirtualNode);
                // ---

                if (project is IVirtualNode)
                {
                    IVirtualNode virtualRootNode = project as IVirtualNode;

                    // Check if elements exist and then create.
                    if (virtualRootNode.VirtualChilds.Count != 0)
                    {
                        // Add all its children (it's an virtual node).
                        foreach (IVirtualNode virtualNode in virtualRootNode.VirtualChilds)
                        {
                            this.AddChildToTree(rootnode, virtualNode, showChannels);
                        }
                    }
                }

                // dtmProxies now holds only the nodes added in this build. Proxies with handlers
                // from an earlier build that are no longer shown are collected here.
                foreach (IDtmProxy dtmProxy in this.initializedDtms)
                {
					if (!this.dtmProxies.Contains(dtmProxy))
                    {
                        oldRemainingDtms.Add(dtmProxy);
                    }
                }
                
                // Detach events.
                foreach (IDtmProxy dtmProxy in oldRemainingDtms)
                {
                    this.DetachDtmProxyEvents(dtmProxy);
                }
            }
            
            if (rootnode != null)
            {
				this.fdtTree.Nodes.Add(rootnode);
            }
            
            this.fdtTree.EndUpdate(true);
			this.ResumeLayout();
        }
        
        protected override bool SetSelectedNode(IProjectNode selectedNode)
        {
			bool result = false;

			// If it is called from another thread then invoke the method on the TreeView's thread.
			if (this.InvokeRequired)
			{
				SetSelectedObjectCallback d = new SetSelectedObjectCallback(this.SetSelectedNode);
				this.Invoke(d, new object[] { selectedNode });
			}
			else
			{
				if (selectedNode != null && this.systemTagToTreeNodeTable.TryGetValue(selectedNode.SystemTag, out IList<TreeNodeAdv> treeNodeAdvs)
					&& treeNodeAdvs.Count > 0)
				{
					// When the node appears several times, the first tree node built for it is
					// selected.
					TreeNodeAdv actNode = treeNodeAdvs[0];
					this.fdtTree.SelectedNode = actNode;
					this.fdtTree.ExtendSelectionTo(actNode);
					this.fdtTree.Refresh();
					result = true;
				}
			}

			return result;
		}

        protected override void AddChildToTree(TreeNodeAdv parent, IProjectNode child, bool showChannels)
        {
            if (this.InvokeRequired)
            {
                AddChildToTreeCallback d = new AddChildToTreeCallback(this.AddChildToTree);
				this.Invoke(d, new object[] { parent, child, showChannels });
				return;
            }

            TreeNodeAdv actnode;
            IProjectNode projectNode = null;
            IVirtualNode virtualNode = null;
            bool virtualLinkError = false; // Try to avoid massive exception thrown if there are much virtual links that are interrupted.
            bool showOverlayPlus = false;

			// FDT Version 2.x disallows creating new virtual folders (and thus create new virtual nodes).
			if (!(child is IVirtualNode))
				return;

			virtualNode = child as IVirtualNode;
			
			// A folder with a link tag shows the linked project node instead of itself. The link
			// counts as broken if it does not resolve, the node has no parent, or it is a channel
			// whose device has no parent.
			if (!string.IsNullOrEmpty(virtualNode.ProjectNodeVirtualLinkTag))
			{
				projectNode = virtualNode.GetVirtualLinkNode(this.syritiaFdtContainer);
				if (projectNode == null || projectNode.Parent == null)
				{
					virtualLinkError = true;
				}
				else if (projectNode is IFdtChannelProxy && projectNode.Parent.Parent == null)
				{
					virtualLinkError = true;
				}
			}

            if (projectNode != null && !virtualLinkError)
            {
				// The tree node shows and tags the linked node. The virtual node stays the key in
				// treeNodeToVirtualNodeTable (see below), so folder operations still act on the
				// virtual structure.
				child = projectNode;
            }            

            // Check for available options in IDtmProxy.
            if (child is IDtmProxy dtmProxy && !this.SupressShowChannels)
			{
				dtmProxy.HideUnusedChannels = !showChannels;
				dtmProxy.HideUsedChannels = !showChannels;
			}   

            // Add the child to the tree.
			actnode = new TreeNodeAdv(child.Name);
			// Expansion state always comes from the virtual node, which stores it in
			// BeforeExpand/BeforeCollapse. Rebuilds therefore restore it.
			actnode.Expanded = virtualNode.IsNodeExpanded;
			actnode.Tag = child; // Associate the node with the Project object.

			// Add to our dictionary.
			this.dtmProxies.Add(child);
			if (!this.systemTagToTreeNodeTable.ContainsKey(child.SystemTag))
			{
				List<TreeNodeAdv> treeNodeAdv = new List<TreeNodeAdv>(1);
				treeNodeAdv.Add(actnode);
				this.systemTagToTreeNodeTable.Add(child.SystemTag, treeNodeAdv);
			}
			else
			{
				this.systemTagToTreeNodeTable[child.SystemTag].Add(actnode);
			}

			this.treeNodeToVirtualNodeTable.Add(actnode, virtualNode);
            // ---

            // Check if elements exist and add them recursive.
            if (virtualNode.VirtualChilds.Count != 0)
            {
                foreach (IVirtualNode virtualNode2 in virtualNode.VirtualChilds)
                {
                    // Children of an invisible folder are lifted into this node, and the node gets
                    // the plus overlay to mark the hidden level.
                    if (virtualNode2.IsVisible)
                    {
                        this.AddChildToTree(actnode, virtualNode2, showChannels);
                    }
                    else
                    {
                        showOverlayPlus = true;

                        // Show its virtual children nodes (skip the first one).
                        foreach (IVirtualNode virtualNode3 in virtualNode2.VirtualChilds)
                        {
                            this.AddChildToTree(actnode, virtualNode3, showChannels);
                        }
                    }
                }
            }
            
            // Initial tasks on a DtmProxy.
			IDtmProxy proxy = child as IDtmProxy;
			
			// Colours and state events apply only to proxies that are not themselves virtual
			// nodes. initializedDtms keeps each proxy's handlers attached at most once.
			if (proxy != null && !(proxy is IVirtualNode))
            {
                // Set color and font of the node.
                this.SetTreeNodeText(actnode, proxy);

				// Attach other events.
                this.AttachDtmProxyEvents(proxy);

				// The recursion above has already filled actnode.Nodes, so these colours are
				// pushed onto all direct children and override their own.
				if (!proxy.IsUsable)
				{
					actnode.TextColor = Color.Blue;
					foreach (TreeNodeAdv treeNodeStation in actnode.Nodes)
					{
						treeNodeStation.TextColor = Color.Blue;
					}
				}
				else
				{
					actnode.ResetTextColor();
					foreach (TreeNodeAdv treeNodeStation in actnode.Nodes)
					{
						treeNodeStation.ResetTextColor();
					}
				}

				// At build time, not-installed takes precedence over busy. Children are marked
				// busy only while ShowChannels is set.
				if (!proxy.IsInstalled)
                {
					BrushInfo gray = new BrushInfo(Color.Gray);
					actnode.Background = gray;
					foreach (TreeNodeAdv treeNodeStation in actnode.Nodes)
					{
						treeNodeStation.Background = new BrushInfo(Color.Gray);
					}
                }
                else if (proxy.DtmState == DtmState.Busy)
                {
					BrushInfo busy = new BrushInfo(Color.GreenYellow);
					actnode.Background = busy;
					if (this.ShowChannels)
					{
						foreach (TreeNodeAdv treeNodeStation in actnode.Nodes)
						{
							treeNodeStation.Background = new BrushInfo(Color.GreenYellow);
						}
					}
                }
                else
                {
                    actnode.ResetBackground();
					foreach (TreeNodeAdv treeNodeStation in actnode.Nodes)
					{
						treeNodeStation.ResetBackground();
					}
				}
            }
            
            // Set the proper icon.
            if (child.Icon != null)
            {
                // Images are keyed by OriginalName, so nodes of the same type share the first icon
                // stored. Count taken before Add is the new image's index: with 5 images, the
                // added one gets index 5.
                int imgIndx = this.imageListFdtTree.Images.Count;
                if (!this.imageListFdtTree.Images.ContainsKey(child.OriginalName))
                {
                    this.imageListFdtTree.Images.Add(child.OriginalName, child.Icon);
                }
                else
                {
                    imgIndx = this.imageListFdtTree.Images.IndexOfKey(child.OriginalName);
                }
                
                actnode.OpenImgIndex = imgIndx;
                actnode.ClosedImgIndex = imgIndx;
                actnode.NoChildrenImgIndex = imgIndx;
            }
            else if (child is IFdtChannelProxy)
            {
                // IndexOfKey returns -1 if the key is absent.
                int imgIndx = this.imageListFdtTree.Images.IndexOfKey("UndefinedChannel");
                actnode.OpenImgIndex = imgIndx;
                actnode.ClosedImgIndex = imgIndx;
                actnode.NoChildrenImgIndex = imgIndx;
            }
            else if (child is IVirtualNode)
            {
                if (virtualLinkError)
                {
                    this.imageListFdtTree.Images.IndexOfKey("unknown.ico");
                    int imgIndx = 4;
                    actnode.OpenImgIndex = imgIndx;
                    actnode.ClosedImgIndex = imgIndx;
                    actnode.NoChildrenImgIndex = imgIndx;
                }
                else
                {
                    this.imageListFdtTree.Images.IndexOfKey("OpenedFolder");
                    int imgIndx = 2;
                    actnode.OpenImgIndex = imgIndx;
                    actnode.ClosedImgIndex = imgIndx;
                    actnode.NoChildrenImgIndex = imgIndx;
                }
            }
            else
            {
                this.imageListFdtTree.Images.IndexOfKey("unknown.ico");
                int imgIndx = 4;
                actnode.OpenImgIndex = imgIndx;
                actnode.ClosedImgIndex = imgIndx;
                actnode.NoChildrenImgIndex = imgIndx;
            }

			// Add tooltip.
			if (!string.IsNullOrEmpty(child.Tooltip))
			{
				actnode.HelpText = child.Tooltip;
			}

			// Overlay icons.
			if (virtualLinkError)
			{
				this.OverlayDeletedIcon(actnode, this.imageListFdtTree);
			}

			if (showOverlayPlus)
			{
				this.OverlayPlusIcon(actnode, this.imageListFdtTree);
			}

            // Add the node to the parent node.
			parent.Nodes.Add(actnode);
			
			// Handle Overlay Icons.
			if (!string.IsNullOrEmpty(child.OverIconName))
				this.fdtContainer_DtmStateChangedEx(null, new DTMStateChangedExEventArgs(child));
        }

        private bool CanDrop(TreeNodeAdv sourceNode, TreeNodeAdv destinationNode)
        {
            //Check whether target node is blank and check the condition whether the source node is itself, its child node, and already available node
            if (destinationNode == null || destinationNode == sourceNode.Parent || destinationNode == sourceNode)
            {
                return false;
            }

            return true;
        }
        
        private void AttachDtmProxyEvents(IDtmProxy dtmProxy)
        {
            // The membership check keeps each handler attached once. Without it, repeated rebuilds
            // would multiply the notifications.
            if (!this.initializedDtms.Contains(dtmProxy))
            {
                dtmProxy.OnlineStateChanged += this.dtmProxy_OnlineStateChanged;
                dtmProxy.DtmStateChanged += this.dtmProxy_DtmStateChanged;
                this.initializedDtms.Add(dtmProxy);
            }
        }
        
        private void DetachDtmProxyEvents(IDtmProxy dtmProxy)
        {
            if (this.initializedDtms.Contains(dtmProxy))
            {
                dtmProxy.OnlineStateChanged -= this.dtmProxy_OnlineStateChanged;
                dtmProxy.DtmStateChanged -= this.dtmProxy_DtmStateChanged;
                this.initializedDtms.Remove(dtmProxy);
            }
        }

		/// <summary>
		/// Generate a "deleted" icon from the folder icon of the given tree node and assign it to the node.
		/// </summary>
		/// <param name="node">
		/// The given <see cref="TreeNodeAdv"/> node.
		/// </param>
		/// <param name="imgList">
		/// The list of tree icons <see cref="ImageList"/>.
		/// </param>
		/// <remarks>
		/// The assigned array index and thus the icon is stored in <see cref="TreeNodeAdv.ClosedImgIndex"/>,
		/// <see cref="TreeNodeAdv.OpenImgIndex"/>, <see cref="TreeNodeAdv.NoChildrenImgIndex"/>, 
		/// <see cref="TreeNodeAdv.CollapseImageIndex"/> overwriting previous values.
		/// </remarks>
		protected void OverlayDeletedIcon(TreeNodeAdv node, ImageList imgList)
        {
			// FDT Version 2.x does not use the treeview right, use the state imagelist instead.
			if (node.TreeView != null)
			{
				// Once the node is attached to a tree, the tree's StateImageList is used and the
				// imgList argument is ignored.
				imgList = node.TreeView.StateImageList;
			}

			// Get base device folder icon.
			Image baseImageIcon = imgList.Images[node.ClosedImgIndex];
			// The base icon's key makes the cache key below. Each distinct base icon gets exactly
			// one derived deleted icon.
			string baseImageKey = imgList.Images.Keys[node.ClosedImgIndex];

			// Find the icon for our overlay.
			Image overlayImageIcon = null;
			Bitmap overlayBitmapIcon = null;
			ResourceManager FdtResources = new System.Resources.ResourceManager("FDTResources.IconsAndImages", Assembly.Load("FDTResources"));
            if (FdtResources != null)
			{
				// Get the icon by its name.
				Icon icon = FdtResources.GetObject("FdtTree.DeletedOverlay") as Icon;
				if (icon != null)
				{
					overlayImageIcon = icon.ToBitmap();
				}
			}
			
			// If the overlay resource is found, it replaces the base icon entirely. Only otherwise
			// is a grayscale copy drawn.
			if (overlayImageIcon != null)
			{
				// If the overlay image exists then use it.
				overlayBitmapIcon = new Bitmap(overlayImageIcon);
			}
			else
			{
				// Draw a grayscale copy of the base icon.
				overlayBitmapIcon = new Bitmap(baseImageIcon);
				// The matrix sets each of R, G and B to 0.5·(R+G+B) + 0.3·A and keeps alpha.
				// Opaque pure blue (0,0,1,1) gives 0.8 per channel (light gray). Opaque black
				// gives 0.3, and results above 1 clamp to white.
				using (Graphics gr = Graphics.FromImage(overlayBitmapIcon))
				{ 
					// This forces deleted icon being in grayscale.
					System.Drawing.Imaging.ColorMatrix matrix = new System.Drawing.Imaging.ColorMatrix(
					  new float[][]{                     
						   new float[] {0.5f, 0.5f, 0.5f, 0, 0},
						   new float[] {0.5f, 0.5f, 0.5f, 0, 0},
						   new float[] {0.5f, 0.5f, 0.5f, 0, 0},
						   new float[] {0.3f, 0.3f, 0.3f, 1, 0}, // The 0.3f turns pixel to gray
						   new float[] {0, 0, 0, 0, 1}  
				   });

					System.Drawing.Imaging.ImageAttributes attributes = new System.Drawing.Imaging.ImageAttributes();
					attributes.SetColorMatrix(matrix, System.Drawing.Imaging.ColorMatrixFlag.Default, System.Drawing.Imaging.ColorAdjustType.Bitmap);

					gr.DrawImage(baseImageIcon, 
					  new Rectangle(0, 0, baseImageIcon.Width, baseImageIcon.Height), 
					  0, 
					  0, 
					  baseImageIcon.Width,
					  baseImageIcon.Height,      
					  GraphicsUnit.Pixel, 
					  attributes);
				}
			}

            // Check if a specific icon already exists.
            int imgIndx = 0;
            if (!imgList.Images.ContainsKey("DeletedIcon " + baseImageKey))
            {
				imgList.Images.Add("DeletedIcon " + baseImageKey, overlayBitmapIcon);
				// Count - 1 is the index of the entry just added.
				imgIndx = imgList.Images.Count - 1;
            }
            else
            {
				imgIndx = imgList.Images.IndexOfKey("DeletedIcon " + baseImageKey);
            }

			// Attach to node.
			node.ClosedImgIndex = imgIndx;
            node.OpenImgIndex = imgIndx;
            node.NoChildrenImgIndex = imgIndx;
			node.CollapseImageIndex = imgIndx;

			// The local bitmap is released whether or not it was added to the list.
			overlayBitmapIcon.Dispose();
		}

		protected override void fdtContainer_DtmStateChangedEx(object sender, DTMStateChangedExEventArgs e)
        {
			// Argument check.
			if (e.ProjectNode == null)
			{
				throw new ArgumentNullException("e.ProjectNode");
			}
			else if (!this.systemTagToTreeNodeTable.ContainsKey(e.ProjectNode.SystemTag))
			{
				// Nodes that are not in the current tree are not displayed, so they are ignored.
				// The table only holds nodes added during the last UpdateTree.
				return;
			}

			IList<TreeNodeAdv> actTreeNodes = this.systemTagToTreeNodeTable[e.ProjectNode.SystemTag];

			foreach (TreeNodeAdv actTreeNode in actTreeNodes)
			{
				if (actTreeNode != null)
				{
					this.InternalDtmStateChangedEx(actTreeNode, e.ProjectNode.Tooltip, e.ProjectNode.OverIconName, e.ProjectNode.Icon, this.imageListFdtTree);
				}
			}
		}

		protected override void fdtTree_DragOver(object sender, DragEventArgs e)
        {
            string datastring;
            Point pt;
            TreeNodeAdv node;
            IProjectNode foundItem = null;
            datastring = string.Empty;

            // Look up which item the mouse was over.
            pt = this.fdtTree.PointToClient(new Point(e.X, e.Y));
			
            node = this.fdtTree.GetNodeAtPoint(pt);
            // Reset on every DragOver, so it describes only the current drag position.
            this.currentSourceNode = null;

            if (node != null)
            {
                // Cast the node.
                foundItem = node.Tag as IProjectNode;

                // Make a treenode from the dragdrop board.
                FdtTreeDragDropItemArgs itemargs = e.Data.GetData("Syritia.Fdt.UI.Controls.FdtTreeDragDropItemArgs", false) as FdtTreeDragDropItemArgs;

                if (itemargs == null)
                {
                    e.Effect = DragDropEffects.None;
                    return;
                }

                var sourceProjectNode = itemargs.ProjectNode as IDtmProxy;
                this.currentSourceNode = new TreeNodeAdv(sourceProjectNode.Name);
				this.currentSourceNode.Tag = sourceProjectNode;
				// Drags from any other kind of control are refused. A drag inside this control
				// moves, and one from another FdtCommonTreeCtrl copies.
				if (!(itemargs.Sender is FdtCommonTreeCtrl))
				{
					e.Effect = DragDropEffects.None;
				}
				else if (this == itemargs.Sender)
				{
					// Virtual sources can always be moved, and virtual targets accept anything.
					// Otherwise the target or its parent must accept the node through CanAdd.
					if (sourceProjectNode is IVirtualNode)
					{
						e.Effect = DragDropEffects.Move;
					}
					else if (foundItem is IVirtualNode)
					{
						e.Effect = DragDropEffects.Move;
					}
					else if (foundItem.CanAdd(sourceProjectNode, ref datastring) ||
						foundItem.Parent != null && foundItem.Parent.CanAdd(sourceProjectNode, ref datastring))
					{
						e.Effect = DragDropEffects.Move;
					}
					else
					{
						e.Effect = DragDropEffects.None;
					}
				}
				else
				{
					if (foundItem is IVirtualNode ||
						foundItem.CanAdd(sourceProjectNode, ref datastring) ||
						foundItem.Parent != null && foundItem.Parent.CanAdd(sourceProjectNode, ref datastring))
					{
						e.Effect = DragDropEffects.Copy;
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

            // Tell the highlight tracker to highlight the destination node
            this.treeViewDragHighlightTracker.SetHighlightNode(node, pt);
        }

        /// <summary>
        /// Handles the DragDrop Event from the TreeView.
        /// </summary>
        /// <param name="sender">The object which sent this event.</param>
        /// <param name="e">The parameter(s) sent with the event.</param>
		protected override void fdtTree_DragDrop(object sender, DragEventArgs e)
        {
            // Position and node are read before ClearHighlightNode resets the tracker.
            TreeNodeAdv dropNode = this.treeViewDragHighlightTracker.HighlightNode;
            TreeViewDropPositions dropPosition = this.treeViewDragHighlightTracker.DropPosition;
            this.treeViewDragHighlightTracker.ClearHighlightNode();
            
            if (dropNode != null)
            {
				// Get the tree node to move...
				FdtTreeDragDropItemArgs itemargs = e.Data.GetData("Syritia.Fdt.UI.Controls.FdtTreeDragDropItemArgs", false) as FdtTreeDragDropItemArgs;
                if (itemargs == null)
                {
                    throw new ArgumentNullException("child");
                }

                var dropProjectNode = itemargs.ProjectNode as IDtmProxy;
                if (dropProjectNode == null)
                {
                    throw new ArgumentNullException("child");
                }

                // A node dropped from another control is bound to this control's container before
                // insertion.
                dropProjectNode.SyritiaFdtContainer = this.syritiaFdtContainer;

				// Check for available options in IDtmProxy.
				dropProjectNode.HideUnusedChannels = !this.ShowChannels;
				dropProjectNode.HideUsedChannels = !this.ShowChannels;

				int pos = -1;
                // The indexer throws KeyNotFoundException if the drop node is not mapped.
                IVirtualNode destinationNode = this.treeNodeToVirtualNodeTable[dropNode];
                if (destinationNode == null)
                {
                    throw new ArgumentNullException("destinationNode");
                }

                switch (dropPosition)
                {
                    // Above/below insert beside the target, inside the target's parent folder. For
                    // a target at index 2, Above gives 2 and Below gives 3. OnNode keeps -1 and
                    // drops into the target itself.
                    case TreeViewDropPositions.AboveNode:
                        pos = (destinationNode.Parent as IVirtualNode).VirtualChilds.IndexOf(destinationNode);
                        dropNode = dropNode.Parent;
                        break;
                    case TreeViewDropPositions.BelowNode:
                        pos = (destinationNode.Parent as IVirtualNode).VirtualChilds.IndexOf(destinationNode) + 1;
                        dropNode = dropNode.Parent;
                        break;
                    case TreeViewDropPositions.OnNode:
                        break;
                }

                // Within this control the tree node is moved. From another control the project
                // node is added.
                if (this == itemargs.Sender)
				{
					this.InternalDragDropMoveVNode(itemargs.TreeNode, dropNode, pos);
				}
				else
                {
                    this.InternalDragDropAddVNode(itemargs.ProjectNode, dropNode, pos);
                }
            }
        }
        
        /// <summary>
        /// Adds a (virtual) node to an (virtual) folder.
        /// </summary>
        /// <param name="node">
        /// The (virtual) node to add.
        /// </param>
        /// <param name="destination">
        /// The (virtual) folder associated with the tree node.
        /// </param>
        /// <param name="position">
        /// The position where to insert the virtual node.
        /// </param>
        private void InternalDragDropAddVNode(IProjectNode node, TreeNodeAdv destination, int position)
        {
			IVirtualNode destinationVirtual = this.treeNodeToVirtualNodeTable[destination];
            if (destinationVirtual == null)
            {
                throw new ArgumentException("destination");
            }

			// First check whether the given destination folder is associated with another node in the project tree.
			bool virtualLinkError = false; // Try to avoid massive exception thrown if there are much virtual links that are interrupted.
			// The destination is filled directly if its link is broken or it links to the dropped
			// node itself. Otherwise the node is wrapped in a new folder at the given position.
			if (!string.IsNullOrEmpty(destinationVirtual.ProjectNodeVirtualLinkTag))
			{
				IProjectNode linkNode = destinationVirtual.GetVirtualLinkNode(this.syritiaFdtContainer);
				if (linkNode == null || linkNode.Parent == null)
				{
					virtualLinkError = true;
				}
				else
				{
					// This handles the cases that a node is moved within the same virtual folder.
					if (linkNode != null && node == linkNode)
					{
						virtualLinkError = true;
					}
				}
			}

            if (virtualLinkError)
            {
				// If there are not only *virtual* folders then we need to clear the destination.
				if (destinationVirtual.VirtualChilds.Count > 0)
				{
					// Clear the childs first.
					IList<IVirtualNode> removeList = new List<IVirtualNode>(destinationVirtual.VirtualChilds.Count);
					foreach (IVirtualNode childNode in destinationVirtual.VirtualChilds)
					{
						removeList.Add(childNode);
					}

					foreach (IVirtualNode childNode in removeList)
					{
						destinationVirtual.RemoveVirtualNode(childNode);
					}
				}

				// Add the given projectnode (and childnodes) to the virtual folder.
				destinationVirtual.AddVirtualNode(node, -1);
                // Children are mirrored as nested new folders, each wrapping one project node.
                foreach (IProjectNode childNode in node.Children)
                {
                    this.InternalDragDropAddChildVNodes(childNode, destinationVirtual);
                }
                
                // Update GUI.
                this.UpdateTree(this.ShowChannels);

                return;
            }
            
            string textForNewFolder = string.Empty;
            if (resourceManager != null && resourceManager.GetString("NewFolderName") != null)
            {
                textForNewFolder = this.resourceManager.GetString("NewFolderName");
            }

            IVirtualNode newDestinationNode = destinationVirtual.CreateVirtualNode(this.syritiaFdtContainer, textForNewFolder);
            destinationVirtual.AddVirtualNode(newDestinationNode, position);
            newDestinationNode.AddVirtualNode(node, -1);
            
            // Add children...
            if (node.Children.Count > 0)
            {
                foreach (IProjectNode childNode in node.Children)
                {
                    this.InternalDragDropAddChildVNodes(childNode, newDestinationNode);
                }
            }

            // Update GUI.
            this.UpdateTree(this.ShowChannels);
        }

        /// <summary>
        /// Adds (recursively) the child keeping the structure to a virtual folder.
        /// </summary>
        /// <param name="node">
        /// The clone of the child which should be added.
        /// </param>
        /// <param name="destinationVirtual">
        /// The (new) destination virtual folder.
        /// </param>
        private void InternalDragDropAddChildVNodes(IProjectNode node, IVirtualNode destinationVirtual)
        {
            // Create new child...
            string textForNewFolder = string.Empty;
            if (resourceManager != null && resourceManager.GetString("NewFolderName") != null)
            {
                textForNewFolder = this.resourceManager.GetString("NewFolderName");
            }

            // Each child gets its own new folder appended at the end of destinationVirtual.
            // Nesting depth equals the child's depth.
            IVirtualNode newChild = destinationVirtual.CreateVirtualNode(this.syritiaFdtContainer, textForNewFolder);
            destinationVirtual.AddVirtualNode(newChild, -1);
            newChild.AddVirtualNode(node, -1);

            // ---
            // Add all children recursively.
            if (node.Children.Count > 0)
            {
                foreach (IProjectNode childNode in node.Children)
                {
                    this.InternalDragDropAddChildVNodes(childNode, newChild);
                }
            }
        }

        /// <summary>
        /// Moves a (virtual) node.
        /// </summary>
        /// <param name="source">
        /// The (virtual) node to move.
        /// </param>
        /// <param name="destination">
        /// The (virtual) folder associated with the tree node to where the (virtual) node should move to.
        /// </param>
        /// <param name="position">
        /// The position where to insert the virtual node.
        /// </param>
        private void InternalDragDropMoveVNode(TreeNodeAdv source, TreeNodeAdv destination, int position)
        {
            // Move only, if destination is not child of source.
            if (!this.InternalDragDropNotIsChild(destination, source))
            {
                return;
            }

            // The table value is an IVirtualNode, used here through IProjectNode.
            IProjectNode sourceNode = this.treeNodeToVirtualNodeTable[source];
            IVirtualNode destinationNode = this.treeNodeToVirtualNodeTable[destination];

            // Do some argument checks.
            if (sourceNode == null)
            {
                throw new ArgumentException("source");
            }

            if (destinationNode == null)
            {
                throw new ArgumentException("destination");
            }

            // A position after the source in the same folder shifts down by one once it is removed.
            int sourceIndex = destinationNode.VirtualChilds.IndexOf(sourceNode as IVirtualNode);
            if (sourceIndex >= 0 && sourceIndex < position)
            {
                position--;
            }

            // First remove the node...
            this.RemoveVirtualNode(source);

            // Insert...
            destinationNode.AddVirtualNode(sourceNode, position);

            // Update GUI.
            this.UpdateTree(this.ShowChannels);
        }

        /// <summary>
        /// Check if the destination folder is not a subfolder of the given source node.
        /// </summary>
        /// <param name="child">
        /// The tree node of the destination folder.
        /// </param>
        /// <param name="parent">
        /// The tree node of the source node.
        /// </param>
        /// <returns>
        /// True, when given destination folder is not in the childstructure of the given source node; false otherwise.
        /// </returns>
        private bool InternalDragDropNotIsChild(TreeNodeAdv child, TreeNodeAdv parent)
        {
            // Walks up from the destination. Any ancestor that equals the source blocks the move.
            // The root is never compared, because the loop stops at the node without a parent.
            while (child.Parent != null)
            {
                if (child == parent)
                {
                    return false;
                }

                child = child.Parent;
            }
            return true;
        }
        
		/// <summary>
		/// Handles a BeforeExpand event for FDT v2.x project tree.
		/// </summary>
		/// <param name="sender">
		/// The <see cref="object"/> which sends the event.
		/// </param>
		/// <param name="e">
		/// The <see cref="TreeViewAdvCancelableNodeEventArgs"/> instance containing the event data.
		/// </param>
		protected override void fdtTree_BeforeExpand(object sender, TreeViewAdvCancelableNodeEventArgs e)
		{
			TreeNodeAdv node = e.Node;
			if (node != null)
			{
				Point point = ((TreeViewAdv)sender).PointToClient(Control.MousePosition);
				// A click on the node's text does not expand it. The check uses the current mouse
				// position.
				if (node.TextBounds.Contains(point))
				{
					e.Cancel = true;
					return;
				}
			}
			
			if (node != null)
			{
				// The indexer throws if the node is not in the table. A null value (a non-virtual
				// project) is skipped.
				IVirtualNode vNode = this.treeNodeToVirtualNodeTable[node];

				if (vNode != null)
				{
					vNode.IsNodeExpanded = true;
				}
			}

			// A double click cancels one expand or collapse and then clears the flag.
			if (this.bDoubleClick)
			{
				e.Cancel = true;
				this.bDoubleClick = false;
			}
		}

		/// <summary>
		/// Handles a BeforeCollapse event.
		/// </summary>
		/// <param name="sender">
		/// The <see cref="object"/> which sends the event.
		/// </param>
		/// <param name="e">
		/// The <see cref="TreeViewAdvCancelableNodeEventArgs"/> instance containing the event data.
		/// </param>
		protected override void fdtTree_BeforeCollapse(object sender, TreeViewAdvCancelableNodeEventArgs e)
		{
			TreeNodeAdv node = e.Node;
			
			if (node != null)
			{
				IVirtualNode vNode = this.treeNodeToVirtualNodeTable[node];
				if (vNode != null)
				{
					vNode.IsNodeExpanded = false;
				}
			}

			if (this.bDoubleClick)
			{
				e.Cancel = true;
				this.bDoubleClick = false;
			}
		}
		
        /// <summary>
        /// Clean up any resources used.
        /// </summary>
        /// <param name="disposing">
        /// true if managed resources should be disposed; otherwise, false.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			this.components = new System.ComponentModel.Container();
			AutoScaleMode = AutoScaleMode.Font;
        }
        
        #endregion
    }
}
