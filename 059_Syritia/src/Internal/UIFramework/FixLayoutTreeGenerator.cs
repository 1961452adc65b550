/*
 * Builds a binary layout tree from control bars, nesting them around an optional editor area.
 * AddControlBar puts each bar into a group keyed by its orientation and level, and keeps the
 * smallest merge order seen in each group. GenerateTree then sorts the groups by that minimum and
 * turns each one into a subtree with GenerateGroupTree. It wraps those subtrees one by one around
 * the editor area, so the group with the lowest merge order ends up outermost. Both dictionaries
 * share the same keys and are filled only through AddControlBar, which must run before
 * GenerateTree.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Syritia.Internal.UIFramework
{
	internal class FixLayoutControlBar
	{
		public string SystemName { get; set; }

		public string Width { get; set; }

		public string Height { get; set; }

		public int MergeOrder { get; set; }

		public FixLayoutOrientation Orientation { get; set; }

		public int Level { get; set; }

		public bool IsVisible { get; set; }

		public bool IsResizable { get; set; }
	}
}


namespace Syritia.Internal.UIFramework
{
	using System;
	using System.Collections.Generic;
	using System.Linq;

	internal class FixLayoutTreeGenerator
	{
		public void AddControlBar (FixLayoutControlBar controlBar)
		{
			List<FixLayoutControlBar> group = null;

			// Tuple equality compares values, so bars with the same orientation and level share
			// one group.
			var key = Tuple.Create (controlBar.Orientation, controlBar.Level);

			if (!controlBarGroups.TryGetValue (key, out group))
			{
				group = new List<FixLayoutControlBar> ();

				controlBarGroups [key] = group;
			}

			group.Add (controlBar);

			int groupMergeOrder = int.MaxValue;

			// Each group keeps the smallest merge order among its bars; adding merge orders 5,
			// then 2, then 7 leaves 2.
			if (controlBarGroupMergeOrders.TryGetValue (key, out groupMergeOrder))
			{
				groupMergeOrder = Math.Min (groupMergeOrder, controlBar.MergeOrder);
			}
			else
			{
				groupMergeOrder = controlBar.MergeOrder;
			}

			controlBarGroupMergeOrders [key] = groupMergeOrder;
		}

		public FixLayoutTreeNode GenerateTree (bool hasEditorArea)
		{
			List<List<FixLayoutControlBar>> groupsSortedByMergeOrder = new List<List<FixLayoutControlBar>> ();

			// Groups are ordered by their smallest member merge order, and the bars inside each
			// group by their own merge order.
			var sortedGroupMergeOrders = controlBarGroupMergeOrders.OrderBy (kvp => kvp.Value);

			foreach (var kvp in sortedGroupMergeOrders)
			{
				groupsSortedByMergeOrder.Add (controlBarGroups [kvp.Key].OrderBy (controlBar => controlBar.MergeOrder).ToList ());
			}

			FixLayoutTreeNode editorAreaNode = new FixLayoutTreeNode () { IsEditorArea = true, Orientation = FixLayoutOrientation.Top };

			// With no bars at all, the result is the bare editor area when there is one, otherwise
			// null.
			if (groupsSortedByMergeOrder.Count == 0)
			{
				return hasEditorArea ? editorAreaNode : null;
			}

			FixLayoutTreeNode node = null;
			FixLayoutTreeNode previousNode = hasEditorArea ? editorAreaNode : null;

			// Groups are taken from the highest merge order down, each one wrapping the tree built
			// so far. For example, a Left group (minimum 1) and a Bottom group (minimum 5) with an
			// editor area give root {First: Left subtree, Second: {First: editor, Second: Bottom
			// subtree}}.
			foreach (var group in Enumerable.Reverse (groupsSortedByMergeOrder))
			{
				FixLayoutTreeNode groupTree = GenerateGroupTree (group);

				if (previousNode == null)
				{
					previousNode = groupTree;
					node = previousNode;
				}
				else
				{
					node = new FixLayoutTreeNode ();

					node.Orientation = FixLayoutOrientation.Top;

					FixLayoutOrientation groupNodeOrientation = groupTree.Orientation;

					// Left and Top groups take the first slot and Right and Bottom groups take the
					// second, matching the side they sit on.
					if (groupNodeOrientation == FixLayoutOrientation.Left || groupNodeOrientation == FixLayoutOrientation.Top)
					{
						node.FirstChild = groupTree;
						node.SecondChild = previousNode;
					}
					else
					{
						node.FirstChild = previousNode;
						node.SecondChild = groupTree;
					}

					// The inner tree takes the side opposite the group, so a Left group sets it to
					// Right.
					switch (groupNodeOrientation)
					{
						case FixLayoutOrientation.Left:
							previousNode.Orientation = FixLayoutOrientation.Right;
							break;
						case FixLayoutOrientation.Right:
							previousNode.Orientation = FixLayoutOrientation.Left;
							break;
						case FixLayoutOrientation.Top:
							previousNode.Orientation = FixLayoutOrientation.Bottom;
							break;
						case FixLayoutOrientation.Bottom:
							previousNode.Orientation = FixLayoutOrientation.Top;
							break;
					}

					previousNode = node;
				}
			}

			return node;
		}

		private static FixLayoutTreeNode GenerateGroupTree (List<FixLayoutControlBar> group)
		{
			// The group is never empty, because AddControlBar creates a group only while adding a
			// bar to it.
			FixLayoutOrientation initialNodeOrientation = group [0].Orientation;

			if (group.Count == 1)
			{
				return new FixLayoutTreeNode () { ControlBar = group [0], Orientation = initialNodeOrientation };
			}

			// Bars in a Left or Right group are stacked with Top children; bars in a Top or Bottom
			// group sit side by side with Left children.
			FixLayoutOrientation childNodeOrientation = initialNodeOrientation == FixLayoutOrientation.Left || initialNodeOrientation == FixLayoutOrientation.Right ? FixLayoutOrientation.Top : FixLayoutOrientation.Left;

			FixLayoutTreeNode node = new FixLayoutTreeNode () { Orientation = initialNodeOrientation };

			// Walking from the highest merge order, the last two bars fill the second slot and
			// then the first. Each further bar pushes the current node into the second slot of a
			// new root and takes that root's first slot. For merge orders 1, 2, 3 in a Left group
			// this gives root(Left){First: 1, Second: (Top){First: 2, Second: 3}}.
			foreach (var controlBar in Enumerable.Reverse (group))
			{
				if (node.SecondChild == null)
				{
					node.SecondChild = new FixLayoutTreeNode () { ControlBar = controlBar, Orientation = childNodeOrientation };
				}
				else if (node.FirstChild == null)
				{
					node.FirstChild = new FixLayoutTreeNode () { ControlBar = controlBar, Orientation = childNodeOrientation };
				}
				else
				{
					node.Orientation = childNodeOrientation;

					var previousNode = new FixLayoutTreeNode () { SecondChild = node, Orientation = initialNodeOrientation };

					node = previousNode;

					node.FirstChild = new FixLayoutTreeNode () { ControlBar = controlBar, Orientation = childNodeOrientation };
				}
			}

			return node;
		}

		/// <summary>
		/// Bars for each orientation and level, in the order they were added.
		/// </summary>
		private Dictionary<Tuple<FixLayoutOrientation, int>, List<FixLayoutControlBar>> controlBarGroups = new Dictionary<Tuple<FixLayoutOrientation, int>, List<FixLayoutControlBar>> ();

		/// <summary>
		/// Smallest merge order for each group, under the same keys as controlBarGroups.
		/// </summary>
		private Dictionary<Tuple<FixLayoutOrientation, int>, int> controlBarGroupMergeOrders = new Dictionary<Tuple<FixLayoutOrientation, int>, int> ();
	}
}
