/*
 * Node of the layout tree: a leaf holds a control bar or the editor area, and an inner node holds
 * two children.
 */
namespace Syritia.Internal.UIFramework
{
	internal class FixLayoutTreeNode
	{
		public FixLayoutControlBar ControlBar { get; set; }

		public bool IsEditorArea { get; set; }

		public FixLayoutTreeNode FirstChild { get; set; }

		public FixLayoutTreeNode SecondChild { get; set; }

		public FixLayoutOrientation Orientation { get; set; }
	}
}
