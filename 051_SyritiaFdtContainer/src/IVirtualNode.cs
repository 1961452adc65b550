/*
 * A project node that groups other nodes virtually. It holds virtual children, points to a linked
 * project node by tag, and reports whether that linked node was deleted.
 */
using System.Collections.ObjectModel;

namespace Syritia.Fdt.Container
{
	public interface IVirtualNode : IProjectNode
	{
		void AddVirtualNode(IProjectNode child, int position);
		void RemoveVirtualNode(IProjectNode child);
		IProjectNode GetVirtualLinkNode(ISyritiaFdtContainer container);
		IVirtualNode CreateVirtualNode(ISyritiaFdtContainer container, string NodeName);
		ReadOnlyCollection<IVirtualNode> VirtualChilds { get; }
		string ProjectNodeVirtualLinkTag { get; }
		bool IsProjectNodeLinkDeleted { get; }
	}
}
