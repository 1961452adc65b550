/*
 * Checks how FixLayoutTreeGenerator turns control bars into a binary tree around the editor area,
 * and how WorkspaceItem reads and writes sizes. A node holds a control bar or the editor area, or
 * two children split along an orientation. Bars are grouped by side and level and ordered by merge
 * order, not by the order in which they were added. GenerateTree's argument decides whether an
 * editor area node is part of the tree. WorkspaceItem parses a bar's Width and Height strings into
 * a value and a unit, and ConvertToLayoutItem writes them back as strings.
 */
namespace Syritia.Tests.Wpf
{
    using Syritia.Internal.UIFramework;
    using Xunit;

    /// <summary>
    /// The fix layout of a workspace: the control bars of the configuration grouped by side and level around
    /// the editor area, and the sizes of the workspace items.
    /// </summary>
    public class WorkspaceLayoutTests
    {
        private static FixLayoutControlBar Bar(string name, FixLayoutOrientation side, int mergeOrder, int level = 0)
        {
            // Every bar built here is visible and resizable, and its level defaults to 0.
            return new FixLayoutControlBar { SystemName = name, Orientation = side, MergeOrder = mergeOrder, Level = level, IsVisible = true, IsResizable = true };
        }

        [Fact]
        public void ControlBarGroupsWrapTheEditorAreaTheLowestMergeOrderOutermost()
        {
            var generator = new FixLayoutTreeGenerator();
            generator.AddControlBar(Bar("Output", FixLayoutOrientation.Bottom, 3));
            generator.AddControlBar(Bar("Properties", FixLayoutOrientation.Left, 2));
            generator.AddControlBar(Bar("Tree", FixLayoutOrientation.Left, 1));

            // With true, the tree includes the editor area between the groups.
            FixLayoutTreeNode root = generator.GenerateTree(true);

            FixLayoutTreeNode left = root.FirstChild;
            Assert.Equal(FixLayoutOrientation.Left, left.Orientation);
            // Tree (merge order 1) comes before Properties (2), though it was added later.
            Assert.Equal("Tree", left.FirstChild.ControlBar.SystemName);
            Assert.Equal("Properties", left.SecondChild.ControlBar.SystemName);
            // Properties is split off below Tree, with orientation Top.
            Assert.Equal(FixLayoutOrientation.Top, left.SecondChild.Orientation);

            FixLayoutTreeNode rest = root.SecondChild;
            // The left group is the root's first child; the rest holds the editor area and, after
            // it, the bottom group.
            Assert.Equal(FixLayoutOrientation.Right, rest.Orientation);
            Assert.True(rest.FirstChild.IsEditorArea);
            Assert.Equal(FixLayoutOrientation.Top, rest.FirstChild.Orientation);
            Assert.Equal("Output", rest.SecondChild.ControlBar.SystemName);
        }

        [Fact]
        public void WithoutControlBarsOnlyAnEditorAreaRemains()
        {
            // With no bars, true yields a lone editor area node and false yields null.
            Assert.True(new FixLayoutTreeGenerator().GenerateTree(true).IsEditorArea);
            Assert.Null(new FixLayoutTreeGenerator().GenerateTree(false));

            var generator = new FixLayoutTreeGenerator();
            generator.AddControlBar(Bar("Output", FixLayoutOrientation.Bottom, 1));
            // A single bar with no editor area becomes the root itself.
            Assert.Equal("Output", generator.GenerateTree(false).ControlBar.SystemName);
        }

        [Fact]
        public void ThreeBarsOfOneSideCascade()
        {
            var generator = new FixLayoutTreeGenerator();
            generator.AddControlBar(Bar("A", FixLayoutOrientation.Top, 1));
            generator.AddControlBar(Bar("B", FixLayoutOrientation.Top, 2));
            generator.AddControlBar(Bar("C", FixLayoutOrientation.Top, 3));
            generator.AddControlBar(Bar("Other level", FixLayoutOrientation.Top, 4, 1));

            // The root's first child is the level-0 top group; the level-1 bar is kept out of it.
            FixLayoutTreeNode group = generator.GenerateTree(false).FirstChild;

            Assert.Equal("A", group.FirstChild.ControlBar.SystemName);
            Assert.Equal("B", group.SecondChild.FirstChild.ControlBar.SystemName);
            Assert.Equal("C", group.SecondChild.SecondChild.ControlBar.SystemName);
            // A takes the first child, and B and C nest in the second, whose orientation is Left.
            Assert.Equal(FixLayoutOrientation.Left, group.SecondChild.Orientation);
        }

        [Fact]
        public void SizesAreReadAsPixelsOrSharesAndWrittenBackAlike()
        {
            var bar = Bar("Tree", FixLayoutOrientation.Left, 1);
            bar.Width = "2*";
            bar.Height = "150";
            var item = new WorkspaceItem(new FixLayoutTreeNode { ControlBar = bar, Orientation = FixLayoutOrientation.Left });

            // "2*" reads as 2 star shares and "150" as 150 pixels.
            Assert.Equal(2.0, item.Width);
            Assert.Equal(UnitType.Star, item.WidthUnitType);
            Assert.Equal(150.0, item.Height);
            Assert.Equal(UnitType.Pixel, item.HeightUnitType);

            var layoutItem = item.ConvertToLayoutItem();
            // Converting back gives the same strings, with the orientation written as its enum
            // name.
            Assert.Equal("2*", layoutItem.Width);
            Assert.Equal("150", layoutItem.Height);
            Assert.Equal("Left", layoutItem.Orientation);
            Assert.Equal("Tree", layoutItem.ControlBarSystemName);

            bar.Width = "*";
            // A bare "*" counts as one share.
            Assert.Equal(1.0, new WorkspaceItem(new FixLayoutTreeNode { ControlBar = bar }).Width);
        }
    }
}
