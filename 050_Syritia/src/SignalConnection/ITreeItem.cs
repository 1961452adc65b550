/*
 * Describes a node in a provider's signal tree, with its child nodes and its IOType.
 */
using System.Collections.Generic;

namespace Syritia.SignalConnection
{
	public interface ITreeItem
	{
        string DisplayName { get; }
        string IconName { get; }
        object Tag { get; }

        IEnumerable<ITreeItem> SubItems { get; }

        IOType SignalTypes { get; }
    }
}
