using System;
using Syncfusion.Windows.Forms.Tools;
using Syritia.Fdt.Container;

namespace Syritia.Fdt.UI.Controls
{
    /// <summary>
    /// The data of a drag from a tree or the catalog: the control it started in, the dragged
    /// project node and, from a tree, its tree node. The drop targets fetch it by its full type
    /// name.
    /// </summary>
    public class FdtTreeDragDropItemArgs : EventArgs
    {
        public FdtTreeDragDropItemArgs(object sender, IProjectNode projectNode, TreeNodeAdv treeNode)
        {
            this.Sender = sender;
            this.ProjectNode = projectNode;
            this.TreeNode = treeNode;
        }

        public object Sender { get; private set; }

        public IProjectNode ProjectNode { get; private set; }

        public TreeNodeAdv TreeNode { get; private set; }
    }
}
