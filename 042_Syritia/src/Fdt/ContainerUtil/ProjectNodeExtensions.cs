using System.Collections.Generic;
using Syritia.Fdt.Container;

namespace Syritia.Fdt.ContainerUtil
{
    /// <summary>
    /// Tree walks on a project node, in the form the trees call them.
    /// </summary>
    public static class ProjectNodeExtensions
    {
        /// <summary>
        /// The node and its descendants in the given order (see <see cref="TreeMethods"/>).
        /// </summary>
        public static IList<IProjectNode> TraversingTree(this IProjectNode root, SearchType searchType, NodeOrder nodeOrder)
        {
            return TreeMethods.TraversingTree(root, searchType, nodeOrder, null);
        }
    }
}
