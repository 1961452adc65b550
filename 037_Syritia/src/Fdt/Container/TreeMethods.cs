using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Resources;

namespace Syritia.Fdt.Container
{
    /// <summary>
    /// Hold methods for tree traversal
    /// </summary>
    public abstract class TreeMethods
    {
        private static readonly TraceSource traceSource = new TraceSource("Syritia.Fdt.Container.TreeMethods", SourceLevels.Error);

        /// <summary>
        /// Traversing parent childs tree
        /// </summary>
        /// <param name="root">Root node of the tree</param>
        /// <param name="searchType">Breadth or deep search type </param>
        /// <param name="nodeOrder">Normal or reversed node order</param>
        /// <param name="resourceManager">Resource manager</param>
        /// <returns>List of tree nodes.</returns>
        public static IList<IProjectNode> TraversingTree(IProjectNode root, SearchType searchType, NodeOrder nodeOrder, ResourceManager resourceManager)
        {
            var childList = new List<IProjectNode>(7);
            var nodes = new List<IProjectNode>(7);
            if (root == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.Root", TraceEventType.Error);
                // The failure is logged through the resource manager before throwing, so a missing
                // root shows up in the trace as well as in the exception.
                throw new ArgumentNullException("root");
            }
            childList.Add(root);
            // A single work list serves both orders: AddTo appends for breadth-first (queue) and
            // prepends for depth-first (stack), and items are always taken from index 0.
            while (childList.Count > 0)
            {
                IProjectNode current = childList[0];
                childList.RemoveAt(0);
                // In depth-first mode a node's children are pushed one by one at the front, so
                // siblings come out last-to-first.
                AddTo(nodes, current, searchType, resourceManager);
                // Children is read without a null check, so every node must return a collection,
                // even an empty one.
                foreach (IProjectNode child in current.Children)
                {
                    AddTo(childList, child, searchType, resourceManager);
                }
            }
            // Reversal is applied to the finished list, so a reversed breadth-first result lists
            // the deepest level first and the root last.
            if (nodeOrder == NodeOrder.Reversed)
            {
                nodes.Reverse();
            }
            return nodes;
        }

        /// <summary>
        /// Traversing parent childs tree and return nodes of a specific node type 
        /// </summary>
        /// <param name="root">Root node of the tree</param>
        /// <param name="searchType">Breadth or deep search type </param>
        /// <param name="nodeOrder">Normal or reversed node order</param>
        /// <param name="nodeType">Node type to be search for in tree</param>
        /// <param name="resourceManager">Resource manager</param>
        /// <returns>List of tree nodes.</returns>
        public static IList<IProjectNode> TraversingTree(IProjectNode root, SearchType searchType, NodeOrder nodeOrder, NodeType nodeType, ResourceManager resourceManager)
        {
            IList<IProjectNode> subTree = new List<IProjectNode>();
            foreach (IProjectNode item in TraversingTree(root, searchType, nodeOrder, resourceManager))
            {
                // Filtering happens after the full traversal, so the root itself is counted when
                // its type matches, and order follows the requested traversal.
                if (item.GetNodeType() == nodeType)
                {
                    subTree.Add(item);
                }
            }
            return subTree;
        }

        /// <summary>
        /// Traversing virtual parent childs tree
        /// </summary>
        /// <param name="rootList">List of root nodes of the tree</param>
        /// <param name="searchType">Breadth or deep search type </param>
        /// <param name="nodeOrder">Normal or reversed node order</param>
        /// <param name="resourceManager">Resource manager</param>
        /// <returns>List of virtual tree nodes.</returns>
        public static IList<IVirtualNode> TraversingVirtualTree(ReadOnlyCollection<IVirtualNode> rootList, SearchType searchType, NodeOrder nodeOrder, ResourceManager resourceManager)
        {
            var childList = new List<IVirtualNode>(7);
            var nodes = new List<IVirtualNode>(7);
            if (rootList == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.RootList", TraceEventType.Error);
                throw new ArgumentNullException("rootList");
            }
            // All roots are queued before the loop starts; with depth-first, later roots are
            // visited first. An empty list returns an empty result rather than throwing.
            foreach (IVirtualNode virtualRoot in rootList)
            {
                childList.Add(virtualRoot);
            }
            while (childList.Count > 0)
            {
                IVirtualNode current = childList[0];
                childList.RemoveAt(0);
                AddVirtualTo(nodes, current, searchType, resourceManager);
                foreach (IVirtualNode virtualChild in current.VirtualChilds)
                {
                    AddVirtualTo(childList, virtualChild, searchType, resourceManager);
                }
            }
            if (nodeOrder == NodeOrder.Reversed)
            {
                nodes.Reverse();
            }
            return nodes;
        }

        /// <summary>
        /// Return the number of sub nodes in node hierarchy, which has the specified node type.
        /// The root node itself is computed as well.
        /// </summary>
        /// <param name="root">The node where the search should start</param>
        /// <param name="nodeType">The node type to be searched for</param>
        /// <param name="resourceManager">Resource manager</param>
        /// <returns>The number of sub nodes</returns>
        public static int GetNodeCountInTree(IProjectNode root, NodeType nodeType, ResourceManager resourceManager)
        {
            var subTree = TraversingTree(root, SearchType.BreadthFirst, NodeOrder.Normal, nodeType, resourceManager);
            // The filtered traversal always returns a list, so this branch only guards the count;
            // a null root throws before it is reached.
            if (subTree != null)
            {
                return subTree.Count;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Returns the device nodes on the path below root down to child (root itself excluded)
        /// </summary>
        /// <param name="root">Root node</param>
        /// <param name="child">Leaf node</param>
        /// <param name="includeChild">Determines if the node itself should be included in the returned sub tree.</param>
        /// <param name="resourceManager">Resource manager</param>
        /// <returns>Returns the device nodes ordered from top to bottom, or null if child has no parent and is not included.</returns>
        public static IList<IDtmProxy> GetSubTreeToChild(IProjectNode root, IProjectNode child, bool includeChild, ResourceManager resourceManager)
        {
            List<IDtmProxy> subTree = new List<IDtmProxy>(7);
            if (child == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.Child", TraceEventType.Error);
                throw new ArgumentNullException("child");
            }

            IProjectNode currentNode;
            if (includeChild)
            {
                currentNode = child;
            }
            else
            {
                if (child.Parent == null)
                {
                    return null;
                }
                else
                {
                    currentNode = child.Parent;
                }
            }

            // The start node is examined even when its parent is root or an Application node, but
            // not when it is root itself.
            while (currentNode != null && (!currentNode.Equals(root)) && currentNode.GetNodeType() != NodeType.Application)
            {
                var dtmProxy = currentNode as IDtmProxy;
                // Only proxies typed Device are collected; other nodes on the path are passed over
                // but still walked through.
                if (dtmProxy != null && dtmProxy.GetNodeType() == NodeType.Device)
                {
                    subTree.Add(dtmProxy);
                }

                currentNode = currentNode.Parent;

            }

            // The nodes were gathered bottom-up; reversing gives top-to-bottom, for example Device
            // A / Device B / child.
            subTree.Reverse();

            return subTree;
        }

        /// <summary>
        /// resourceManager is passed but not used here; the signature matches the public traversal
        /// methods.
        /// </summary>
        private static void AddTo(IList<IProjectNode> nodeList, IProjectNode node, SearchType searchType, ResourceManager resourceManager)
        {
            if (searchType == SearchType.DepthFirst)
            {
                nodeList.Insert(0, node);
            }
            else
            {
                nodeList.Add(node);
            }
        }

        private static void AddVirtualTo(IList<IVirtualNode> nodeList, IVirtualNode node, SearchType searchType, ResourceManager resourceManager)
        {
            if (searchType == SearchType.DepthFirst)
            {
                nodeList.Insert(0, node);
            }
            else
            {
                nodeList.Add(node);
            }
        }
    }
}
