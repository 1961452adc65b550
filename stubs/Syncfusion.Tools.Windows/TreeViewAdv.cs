// Stand-in for the Syncfusion tree view (TreeViewAdv, TreeNodeAdv, the drag highlight tracker and
// their event arguments), written on the plain Windows Forms TreeView: the node collections are
// array lists that keep the Windows Forms nodes in step, the images, colours and help texts of a
// node map to the TreeNode's. Only the members that the program calls.
namespace Syncfusion.Windows.Forms
{
    using System.ComponentModel;
    using System.Drawing;

    /// <summary>
    /// In this stub the tree and its nodes derive from the Windows Forms TreeView and TreeNode,
    /// unlike Syncfusion, whose TreeViewAdv draws its own nodes and whose TreeNodeAdv is no
    /// TreeNode. Here each Syncfusion event is raised from the matching TreeView override, so it
    /// fires only where the native tree raises that event. Each TreeNodeAdv is held both in a
    /// TreeNodeAdvCollection and in the native node list of its parent or of the tree. Only changes
    /// made through that collection keep the two lists in step.
    /// </summary>
    public delegate void ShowContextMenuEventHandler(object sender, ShowContextMenuEventArgs e);

    /// <summary>Raised before a control shows its context menu; Point is in screen coordinates.</summary>
    public class ShowContextMenuEventArgs : CancelEventArgs
    {
        public ShowContextMenuEventArgs(Point point)
        {
            this.Point = point;
        }

        public Point Point { get; private set; }
    }
}

namespace Syncfusion.Drawing
{
    using System.Drawing;

    /// <summary>The fill of a node's background: here one colour.</summary>
    public class BrushInfo
    {
        public BrushInfo(Color color)
        {
            this.BackColor = color;
        }

        public Color BackColor { get; private set; }
    }
}

namespace Syncfusion.Windows.Forms.Tools
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using Syncfusion.Drawing;

    [Flags]
    public enum TreeViewDropPositions
    {
        None = 0,
        AboveNode = 1,
        BelowNode = 2,
        OnNode = 4,
    }

    public delegate void TreeViewAdvCancelableNodeEventHandler(object sender, TreeViewAdvCancelableNodeEventArgs e);

    public delegate void TreeNodeAdvBeforeSelectEventHandler(object sender, TreeViewAdvCancelableSelectionEventArgs e);

    public delegate void TreeViewAdvBeforeEditEventHandler(object sender, TreeNodeAdvBeforeEditEventArgs e);

    public delegate void TreeNodeAdvEditEventHandler(object sender, TreeNodeAdvEditEventArgs e);

    public delegate void TreeNodeAdvCancelableEditEventHandler(object sender, TreeNodeAdvCancelableEditEventArgs e);

    public delegate void QueryAllowedPositionsEventHandler(object sender, QueryAllowedPositionsEventArgs args);

    public delegate void QueryDragInsertInfoEventHandler(object sender, QueryDragInsertInfoEventArgs args);

    public class TreeViewAdvCancelableNodeEventArgs : CancelEventArgs
    {
        public TreeViewAdvCancelableNodeEventArgs(TreeNodeAdv node)
        {
            this.Node = node;
        }

        public TreeNodeAdv Node { get; private set; }
    }

    public class TreeViewAdvCancelableSelectionEventArgs : CancelEventArgs
    {
        public TreeViewAdvCancelableSelectionEventArgs(TreeNodeAdv node)
        {
            this.Node = node;
        }

        public TreeNodeAdv Node { get; private set; }
    }

    public class TreeNodeAdvBeforeEditEventArgs : CancelEventArgs
    {
        public TreeNodeAdvBeforeEditEventArgs(TreeNodeAdv node)
        {
            this.Node = node;
        }

        public TreeNodeAdv Node { get; private set; }
    }

    public class TreeNodeAdvEditEventArgs : EventArgs
    {
        public TreeNodeAdvEditEventArgs(TreeNodeAdv node, string label)
        {
            this.Node = node;
            this.Label = label;
        }

        public TreeNodeAdv Node { get; private set; }

        public string Label { get; private set; }
    }

    public class TreeNodeAdvCancelableEditEventArgs : CancelEventArgs
    {
        public TreeNodeAdvCancelableEditEventArgs(TreeNodeAdv node, string label)
        {
            this.Node = node;
            this.Label = label;
        }

        public TreeNodeAdv Node { get; private set; }

        public string Label { get; private set; }

        public bool ContinueEditing { get; set; }
    }

    public class QueryAllowedPositionsEventArgs : EventArgs
    {
        public QueryAllowedPositionsEventArgs(TreeNodeAdv highlightNode)
        {
            this.HighlightNode = highlightNode;
            this.AllowedPositions = TreeViewDropPositions.OnNode;
            this.ShowSelectionHighlight = true;
        }

        public TreeNodeAdv HighlightNode { get; private set; }

        public TreeViewDropPositions AllowedPositions { get; set; }

        public bool ShowSelectionHighlight { get; set; }
    }

    public class QueryDragInsertInfoEventArgs : EventArgs
    {
        public QueryDragInsertInfoEventArgs(Color color)
        {
            this.DragInsertColor = color;
        }

        public Color DragInsertColor { get; set; }
    }

    /// <summary>The look of the nodes of a style; the tree reads its image indexes.</summary>
    public class TreeNodeAdvStyleInfo
    {
        public int ClosedImgIndex { get; set; }

        public int NoChildrenImgIndex { get; set; }

        public bool EnsureDefaultOptionedChild { get; set; }
    }

    public class StyleNamePair
    {
        public StyleNamePair(string name, TreeNodeAdvStyleInfo style)
        {
            this.Name = name;
            this.Style = style;
        }

        public string Name { get; private set; }

        public TreeNodeAdvStyleInfo Style { get; private set; }
    }

    public class StyleNamePairCollection : CollectionBase
    {
        public void AddRange(StyleNamePair[] pairs)
        {
            foreach (StyleNamePair pair in pairs)
            {
                this.List.Add(pair);
            }
        }
    }

    /// <summary>
    /// The child nodes of a node (or of the tree's root): an array list whose changes are made on
    /// the Windows Forms nodes too.
    /// </summary>
    public class TreeNodeAdvCollection : ArrayList
    {
        private readonly TreeNodeAdv owner;

        internal TreeNodeAdvCollection(TreeNodeAdv owner)
        {
            this.owner = owner;
        }

        public new TreeNodeAdv this[int index]
        {
            get { return (TreeNodeAdv)base[index]; }
        }

        private TreeNodeCollection NativeNodes
        {
            get { return this.owner.RootOf != null ? this.owner.RootOf.NativeNodes : this.owner.NativeChildNodes; }
        }

        public override int Add(object value)
        {
            this.Insert(this.Count, value);
            return this.Count - 1;
        }

        public override void AddRange(ICollection c)
        {
            foreach (object value in c)
            {
                this.Add(value);
            }
        }

        public override void Insert(int index, object value)
        {
            TreeNodeAdv node = (TreeNodeAdv)value;
            base.Insert(index, node);
            node.SetParent(this.owner);
            this.NativeNodes.Insert(index, node);
            node.Realize();
        }

        public override void Remove(object obj)
        {
            int index = this.IndexOf(obj);
            if (index >= 0)
            {
                this.RemoveAt(index);
            }
        }

        public override void RemoveAt(int index)
        {
            TreeNodeAdv node = this[index];
            base.RemoveAt(index);
            node.SetParent(null);
            this.NativeNodes.Remove(node);
        }

        public override void Clear()
        {
            foreach (TreeNodeAdv node in this)
            {
                node.SetParent(null);
            }

            base.Clear();
            this.NativeNodes.Clear();
        }
    }

    /// <summary>A node of a <see cref="TreeViewAdv"/>.</summary>
    public class TreeNodeAdv : TreeNode
    {
        private readonly TreeNodeAdvCollection nodes;
        private TreeNodeAdv parent;
        private bool expanded;
        private int closedImgIndex = -1;

        public TreeNodeAdv()
            : this(string.Empty)
        {
        }

        public TreeNodeAdv(string text)
            : base(text)
        {
            this.nodes = new TreeNodeAdvCollection(this);
        }

        internal TreeNodeAdv(TreeViewAdv rootOf)
            : this(string.Empty)
        {
            this.RootOf = rootOf;
        }

        /// <summary>The tree whose invisible root this node is, else null.</summary>
        internal TreeViewAdv RootOf { get; private set; }

        internal TreeNodeCollection NativeChildNodes
        {
            get { return base.Nodes; }
        }

        public new TreeNodeAdvCollection Nodes
        {
            get { return this.nodes; }
        }

        public new TreeNodeAdv Parent
        {
            get { return this.parent; }
        }

        public new TreeViewAdv TreeView
        {
            get { return this.RootOf ?? base.TreeView as TreeViewAdv; }
        }

        public bool Expanded
        {
            get
            {
                return base.TreeView != null ? this.IsExpanded : this.expanded;
            }

            set
            {
                this.expanded = value;
                if (base.TreeView != null)
                {
                    if (value)
                    {
                        this.Expand();
                    }
                    else
                    {
                        this.Collapse();
                    }
                }
            }
        }

        public Rectangle TextBounds
        {
            get { return this.Bounds; }
        }

        public string HelpText
        {
            get { return this.ToolTipText; }
            set { this.ToolTipText = value; }
        }

        public Color TextColor
        {
            get { return this.ForeColor; }
            set { this.ForeColor = value; }
        }

        public BrushInfo Background
        {
            get { return this.BackColor.IsEmpty ? null : new BrushInfo(this.BackColor); }
            set { this.BackColor = value != null ? value.BackColor : Color.Empty; }
        }

        public int ClosedImgIndex
        {
            get { return this.closedImgIndex; }
            set { this.closedImgIndex = value; this.ApplyImages(); }
        }

        public int OpenImgIndex { get; set; }

        public int NoChildrenImgIndex { get; set; }

        public int CollapseImageIndex { get; set; }

        public void ResetTextColor()
        {
            this.ForeColor = Color.Empty;
        }

        public void ResetBackground()
        {
            this.BackColor = Color.Empty;
        }

        internal void SetParent(TreeNodeAdv newParent)
        {
            this.parent = newParent;
        }

        /// <summary>Applies what was set before the node came into a tree.</summary>
        internal void Realize()
        {
            this.ApplyImages();
            if (this.expanded && base.TreeView != null)
            {
                this.Expand();
            }

            foreach (TreeNodeAdv child in this.nodes)
            {
                child.Realize();
            }
        }

        private void ApplyImages()
        {
            TreeViewAdv tree = this.TreeView;
            int closed = this.closedImgIndex >= 0 ? this.closedImgIndex : tree != null ? tree.ClosedImgIndex : 0;
            this.ImageIndex = closed;
            this.SelectedImageIndex = closed;
        }
    }

    /// <summary>
    /// A tree view whose nodes are <see cref="TreeNodeAdv"/>s below an invisible root, with the
    /// Syncfusion events: cancelable selection, expanding and editing, validation of an edited
    /// label, and the context menu event.
    /// </summary>
    public class TreeViewAdv : TreeView, ISupportInitialize
    {
        private const int WmContextMenu = 0x7B;
        private readonly TreeNodeAdv root;
        private readonly StyleNamePairCollection baseStylePairs = new StyleNamePairCollection();
        private readonly Label helpTextControl = new Label();
        private readonly Label toolTipControl = new Label();
        private ImageList stateImageList;
        private bool editing;

        public TreeViewAdv()
        {
            this.root = new TreeNodeAdv(this);
            this.ShowNodeToolTips = true;
            this.HideSelection = false;
        }

        public new event TreeNodeAdvBeforeSelectEventHandler BeforeSelect;

        public new event EventHandler AfterSelect;

        public new event TreeViewAdvCancelableNodeEventHandler BeforeExpand;

        public new event TreeViewAdvCancelableNodeEventHandler BeforeCollapse;

        public event TreeViewAdvBeforeEditEventHandler BeforeEdit;

        public event TreeNodeAdvCancelableEditEventHandler NodeEditorValidating;

        public event TreeNodeAdvEditEventHandler NodeEditorValidated;

        public event TreeNodeAdvEditEventHandler EditCancelled;

        public event ShowContextMenuEventHandler ShowContextMenu;

        internal TreeNodeCollection NativeNodes
        {
            get { return base.Nodes; }
        }

        public TreeNodeAdv Root
        {
            get { return this.root; }
        }

        public new TreeNodeAdvCollection Nodes
        {
            get { return this.root.Nodes; }
        }

        public new TreeNodeAdv SelectedNode
        {
            get { return base.SelectedNode as TreeNodeAdv; }
            set { base.SelectedNode = value; }
        }

        public TreeNodeAdv ActiveNode
        {
            get { return this.SelectedNode; }
            set { this.SelectedNode = value; }
        }

        /// <summary>Held here, shown by the tree after <see cref="ShowContextMenu"/>.</summary>
        public new ContextMenu ContextMenu { get; set; }

        public bool IsEditing
        {
            get { return this.editing; }
        }

        public StyleNamePairCollection BaseStylePairs
        {
            get { return this.baseStylePairs; }
        }

        public Label HelpTextControl
        {
            get { return this.helpTextControl; }
        }

        public Label ToolTipControl
        {
            get { return this.toolTipControl; }
        }

        public ImageList StateImageList
        {
            get
            {
                return this.stateImageList;
            }

            set
            {
                this.stateImageList = value;
                this.ImageList = value;
            }
        }

        public ImageList LeftImageList { get; set; }

        public ImageList RightImageList { get; set; }

        public int ClosedImgIndex { get; set; }

        public int NoChildrenImgIndex { get; set; }

        public bool KeepDragCapturePoint { get; set; }

        public bool OwnerDrawNodesBackground { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        public void EndUpdate(bool invalidate)
        {
            this.EndUpdate();
            if (invalidate)
            {
                this.Invalidate();
            }
        }

        public TreeNodeAdv GetNodeAtPoint(Point point)
        {
            return this.GetNodeAt(point) as TreeNodeAdv;
        }

        public void ExtendSelectionTo(TreeNodeAdv node)
        {
            this.SelectedNode = node;
        }

        public void BeginEdit()
        {
            if (this.SelectedNode != null)
            {
                this.SelectedNode.BeginEdit();
            }
        }

        public void BeginEdit(TreeNodeAdv node)
        {
            node.BeginEdit();
        }

        public void EndEdit()
        {
            if (this.SelectedNode != null && this.SelectedNode.IsEditing)
            {
                this.SelectedNode.EndEdit(false);
            }
        }

        protected override void OnBeforeSelect(TreeViewCancelEventArgs e)
        {
            base.OnBeforeSelect(e);
            if (this.BeforeSelect != null)
            {
                TreeViewAdvCancelableSelectionEventArgs args = new TreeViewAdvCancelableSelectionEventArgs(e.Node as TreeNodeAdv);
                this.BeforeSelect(this, args);
                e.Cancel = args.Cancel;
            }
        }

        protected override void OnAfterSelect(TreeViewEventArgs e)
        {
            base.OnAfterSelect(e);
            if (this.AfterSelect != null)
            {
                this.AfterSelect(this, EventArgs.Empty);
            }
        }

        protected override void OnBeforeExpand(TreeViewCancelEventArgs e)
        {
            base.OnBeforeExpand(e);
            if (this.BeforeExpand != null)
            {
                TreeViewAdvCancelableNodeEventArgs args = new TreeViewAdvCancelableNodeEventArgs(e.Node as TreeNodeAdv);
                this.BeforeExpand(this, args);
                e.Cancel = args.Cancel;
            }
        }

        protected override void OnBeforeCollapse(TreeViewCancelEventArgs e)
        {
            base.OnBeforeCollapse(e);
            if (this.BeforeCollapse != null)
            {
                TreeViewAdvCancelableNodeEventArgs args = new TreeViewAdvCancelableNodeEventArgs(e.Node as TreeNodeAdv);
                this.BeforeCollapse(this, args);
                e.Cancel = args.Cancel;
            }
        }

        protected override void OnBeforeLabelEdit(NodeLabelEditEventArgs e)
        {
            base.OnBeforeLabelEdit(e);
            if (this.BeforeEdit != null)
            {
                TreeNodeAdvBeforeEditEventArgs args = new TreeNodeAdvBeforeEditEventArgs(e.Node as TreeNodeAdv);
                this.BeforeEdit(this, args);
                e.CancelEdit = args.Cancel;
            }

            this.editing = !e.CancelEdit;
        }

        /// <summary>
        /// A null label is a cancelled edit; else the label is validated, and once accepted it is
        /// the node's text before NodeEditorValidated is raised.
        /// </summary>
        protected override void OnAfterLabelEdit(NodeLabelEditEventArgs e)
        {
            base.OnAfterLabelEdit(e);
            this.editing = false;
            TreeNodeAdv node = e.Node as TreeNodeAdv;
            if (e.Label == null)
            {
                if (this.EditCancelled != null)
                {
                    this.EditCancelled(this, new TreeNodeAdvEditEventArgs(node, node.Text));
                }

                return;
            }

            TreeNodeAdvCancelableEditEventArgs validating = new TreeNodeAdvCancelableEditEventArgs(node, e.Label);
            if (this.NodeEditorValidating != null)
            {
                this.NodeEditorValidating(this, validating);
            }

            e.CancelEdit = true;
            if (validating.Cancel)
            {
                if (validating.ContinueEditing)
                {
                    this.BeginInvoke(new MethodInvoker(node.BeginEdit));
                }
                else if (this.EditCancelled != null)
                {
                    this.EditCancelled(this, new TreeNodeAdvEditEventArgs(node, node.Text));
                }

                return;
            }

            node.Text = e.Label;
            if (this.NodeEditorValidated != null)
            {
                this.NodeEditorValidated(this, new TreeNodeAdvEditEventArgs(node, e.Label));
            }
        }

        /// <summary>The dragged item is handed on as an array of nodes.</summary>
        protected override void OnItemDrag(ItemDragEventArgs e)
        {
            base.OnItemDrag(new ItemDragEventArgs(e.Button, new TreeNodeAdv[] { e.Item as TreeNodeAdv }));
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.Button == MouseButtons.Right)
            {
                this.RaiseShowContextMenu(this.PointToScreen(e.Location));
            }
        }

        protected override void WndProc(ref Message m)
        {
            // The context menu is shown on the right mouse button's release, not by the control.
            if (m.Msg == WmContextMenu)
            {
                return;
            }

            base.WndProc(ref m);
        }

        private void RaiseShowContextMenu(Point screenPoint)
        {
            ShowContextMenuEventArgs args = new ShowContextMenuEventArgs(screenPoint);
            if (this.ShowContextMenu != null)
            {
                this.ShowContextMenu(this, args);
            }

            if (!args.Cancel && this.ContextMenu != null)
            {
                this.ContextMenu.Show(this, this.PointToClient(screenPoint));
            }
        }
    }

    /// <summary>
    /// Follows a drag over a tree: which node is under the pointer and whether a drop goes above,
    /// on or below it, as the events allow.
    /// </summary>
    public class TreeViewAdvDragHighlightTracker
    {
        private readonly TreeViewAdv tree;

        public TreeViewAdvDragHighlightTracker(TreeViewAdv tree)
        {
            this.tree = tree;
        }

        public event QueryAllowedPositionsEventHandler QueryAllowedPositionsForNode;

        public event QueryDragInsertInfoEventHandler QueryDragInsertInfo;

        public TreeNodeAdv HighlightNode { get; private set; }

        public TreeViewDropPositions DropPosition { get; private set; }

        public int EdgeSensitivityOnTop { get; set; }

        public int EdgeSensitivityAtBottom { get; set; }

        /// <param name="point">The pointer in the tree's client coordinates.</param>
        public void SetHighlightNode(TreeNodeAdv node, Point point)
        {
            this.HighlightNode = node;
            this.DropPosition = TreeViewDropPositions.None;
            if (node == null)
            {
                return;
            }

            QueryAllowedPositionsEventArgs allowed = new QueryAllowedPositionsEventArgs(node);
            if (this.QueryAllowedPositionsForNode != null)
            {
                this.QueryAllowedPositionsForNode(this, allowed);
            }

            Rectangle bounds = node.Bounds;
            if ((allowed.AllowedPositions & TreeViewDropPositions.AboveNode) != 0 && point.Y < bounds.Top + this.EdgeSensitivityOnTop)
            {
                this.DropPosition = TreeViewDropPositions.AboveNode;
            }
            else if ((allowed.AllowedPositions & TreeViewDropPositions.BelowNode) != 0 && point.Y >= bounds.Bottom - this.EdgeSensitivityAtBottom)
            {
                this.DropPosition = TreeViewDropPositions.BelowNode;
            }
            else if ((allowed.AllowedPositions & TreeViewDropPositions.OnNode) != 0)
            {
                this.DropPosition = TreeViewDropPositions.OnNode;
            }

            if (this.DropPosition == TreeViewDropPositions.None)
            {
                this.HighlightNode = null;
            }
            else if (this.QueryDragInsertInfo != null)
            {
                this.QueryDragInsertInfo(this, new QueryDragInsertInfoEventArgs(Color.Red));
            }
        }

        public void ClearHighlightNode()
        {
            this.HighlightNode = null;
            this.DropPosition = TreeViewDropPositions.None;
        }
    }
}
