/*
 * Turns a workspace's tree of items into nested WPF grids shown as this control's content, keeps
 * that layout inside the host's bounds as sizes change, and writes the final sizes and visibility
 * back into the items. ApplyWorkspace clears the previous state and calls CreateGrid on the root
 * items. CreateGrid and the insert methods call each other recursively, adding one row or column
 * per item, and fill two dictionaries that link items to definitions and control bar data items to
 * row or column wrappers. Property-changed and ActualWidth/ActualHeight handlers then show, hide
 * and shrink rows and columns. DetermineWorkspaceLayout reads those dictionaries back and must run
 * after ApplyWorkspace.
 */
using Syritia.Internal.UIFramework;
using Syritia.WpfCommon;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Syritia.UIFramework
{
    /// <summary>
    /// Content control whose Content is replaced by a freshly built root grid on each
    /// ApplyWorkspace call; the fields below describe only that latest tree.
    /// </summary>
    [Obfuscation(Exclude = true)]
    public class WorkspaceHost : ContentControl
    {
        static WorkspaceHost()
        {
            // Points the default style key at this type, so the theme style keyed by WorkspaceHost
            // is used instead of the plain ContentControl style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(WorkspaceHost), new FrameworkPropertyMetadata(typeof(WorkspaceHost)));
        }

        public WorkspaceHost()
        {
        }

        /// <summary>
        /// Maps each item that produced an element to the row or column definition created for it.
        /// It is written by indexer, so a repeated item keeps only its last definition.
        /// DetermineWorkspaceLayout and ValidateWorkspaceLayout read it, and ApplyWorkspace clears
        /// it. Center rows and columns that hold a pair of items are not keyed here.
        /// </summary>
        private Dictionary<WorkspaceItem, DefinitionBase> workspaceItemMap = new Dictionary<WorkspaceItem, DefinitionBase>();
        /// <summary>
        /// Links each control bar data item to the wrapper around its row or column, so
        /// ControlBarDataItem_PropertyChanged can find what to show or hide. Entries are added with
        /// Add, so one data item used by two workspace items throws ArgumentException.
        /// </summary>
        private Dictionary<ControlBarDataItem, RowColumnDataItemBase> controlBarMap = new Dictionary<ControlBarDataItem, RowColumnDataItemBase>();

        /// <summary>
        /// Wrapper for the editor-area row or column when that item has no control bar data; if
        /// several editor areas exist, the last one inserted wins. ApplyWorkspace resets it to
        /// null.
        /// </summary>
        private RowColumnDataItemBase editorRowColumnDataItem;

        /// <summary>
        /// Picks the grid orientation for one set of sibling items and returns the new grid,
        /// already added to parentGrid when there is one. For example, items {Top, Left} contain a
        /// Left item, so they become a horizontal grid and the Top item falls into its center
        /// group. The root grid gets no size handler here, because ApplyWorkspace subscribes the
        /// host's own ActualWidth and ActualHeight instead.
        /// </summary>
        private Grid CreateGrid(Grid parentGrid, IEnumerable<WorkspaceItem> layoutItems, bool isTopLevelGrid = false)
        {
            WorkspaceGrid grid = null;

            // A single Left or Right item is enough to make the whole set horizontal; only sets
            // with no side item become vertical.
            if (layoutItems.Any(i => i.Orientation == FixLayoutOrientation.Left || i.Orientation == FixLayoutOrientation.Right))
            {
                grid = this.CreateHorizontalGrid(parentGrid, layoutItems);

                if (!isTopLevelGrid)
                {
                    // A nested horizontal grid watches its own ActualWidth, so OnWidthChanged
                    // receives that grid as sender and fits its columns. The root grid instead
                    // gets the host as sender and falls back to Content.
                    DependencyPropertyDescriptor widthPropertyDescriptor = DependencyPropertyDescriptor.FromProperty(ActualWidthProperty, typeof(Grid));
                    grid.AddValueChangedHandler(widthPropertyDescriptor, this.OnWidthChanged);
                }
            }
            else
            {
                grid = this.CreateVerticalGrid(parentGrid, layoutItems);

                if (!isTopLevelGrid)
                {
                    // Vertical counterpart: a nested vertical grid reports its own ActualHeight
                    // changes to OnHeightChanged.
                    DependencyPropertyDescriptor heightPropertyDescriptor = DependencyPropertyDescriptor.FromProperty(ActualHeightProperty, typeof(Grid));
                    grid.AddValueChangedHandler(heightPropertyDescriptor, this.OnHeightChanged);
                }
            }

            return grid;
        }

        /// <summary>
        /// Builds a one-column grid with rows in this order: Top items in their given order, then
        /// the center, then Bottom items reversed. For example, Bottom items [A, B] land as B in
        /// row 0 and A in row 1, so the first-declared bottom item sits lowest. The rowIndex
        /// counter assigns each item's row in that order.
        /// </summary>
        private WorkspaceGrid CreateVerticalGrid(Grid parentGrid, IEnumerable<WorkspaceItem> layoutItems)
        {
            // Count() enumerates the sequence. At most two siblings are allowed, so deeper layouts
            // must nest items.
            if (layoutItems.Count() > 2)
            {
                throw new NotSupportedException("Each workspace item can have at most two child workspace items. Cascade workspace items if needed.");
            }
            WorkspaceGrid grid = new WorkspaceGrid();

            // The root call passes null. The caller attaches the root to the host through Content,
            // and nested calls let the caller place the grid with Grid.SetRow or Grid.SetColumn.
            if (parentGrid != null)
            {
                parentGrid.Children.Add(grid);
            }

            grid.Orientation = Orientation.Vertical;
            // A single column, so every row spans the full width of the grid.
            grid.ColumnDefinitions.Add(new WorkspaceGridColumnDefinition());

            List<WorkspaceItem> topWorkspaceItems = layoutItems.Where(i => i.Orientation == FixLayoutOrientation.Top).ToList();
            List<WorkspaceItem> bottomWorkspaceItems = layoutItems.Where(i => i.Orientation == FixLayoutOrientation.Bottom).Reverse().ToList();
            // Center means any item that is neither Top nor Bottom. CreateGrid routes a set here
            // only when it has no Left or Right item.
            List<WorkspaceItem> centerWorkspaceItems = layoutItems.Where(i => i.Orientation != FixLayoutOrientation.Top && i.Orientation != FixLayoutOrientation.Bottom).ToList();
            List<bool> resizableLayoutItems = new List<bool>();

            int rowIndex = 0;
            foreach (WorkspaceItem topWorkspaceItem in topWorkspaceItems)
            {
                this.InsertRow(grid, topWorkspaceItem, rowIndex);
                resizableLayoutItems.Add(topWorkspaceItem.IsResizable);
                ++rowIndex;
            }

            // Zero center items add no row. One center item gets its own row. Two share a single
            // row that holds a nested grid.
            switch (centerWorkspaceItems.Count)
            {
                case 0:
                    break;

                case 1:
                    WorkspaceItem editorTabItem = centerWorkspaceItems.First();
                    // The lone center item's Orientation is rewritten to Top on the workspace item
                    // itself. The change stays after the layout is built.
                    editorTabItem.Orientation = FixLayoutOrientation.Top;
                    this.InsertRow(grid, editorTabItem, rowIndex);
                    resizableLayoutItems.Add(editorTabItem.IsResizable);
                    ++rowIndex;
                    break;

                default:
                    // This center row is not built from an item, so it has no workspaceItemMap
                    // entry and its size comes from the definition's defaults.
                    WorkspaceGridRowDefinition centerRowDefinition = new WorkspaceGridRowDefinition();
                    grid.RowDefinitions.Add(centerRowDefinition);

                    // Relabelling the first center item as Left makes the recursive CreateGrid
                    // build a horizontal grid, placing the pair side by side inside this row.
                    centerWorkspaceItems.First().Orientation = FixLayoutOrientation.Left;
                    Grid childGrid = this.CreateGrid(grid, centerWorkspaceItems.ToList());
                    if (childGrid.RowDefinitions.Count == 2)
                    {
                        //keep one row visible when all rows collapsed
                        centerRowDefinition.MinHeight = 20;
                    }

                    // CreateGrid already added the nested grid to this grid's children; here it is
                    // placed in the center row.
                    Grid.SetRow(childGrid, rowIndex);

                    DependencyPropertyDescriptor visiblePropertyDescriptor = DependencyPropertyDescriptor.FromProperty(WorkspaceGridRowDefinition.VisibleProperty, typeof(WorkspaceGridRowDefinition));
                    // The center row gets the same Visible handler as item rows, so hiding it
                    // still moves the star sizing to another row.
                    centerRowDefinition.AddValueChangedHandler(visiblePropertyDescriptor, OnRowVisibleChanged);
                    ++rowIndex;
                    break;
            }

            // Bottom items continue numbering after the center row, so they always sit below it.
            foreach (WorkspaceItem bottomWorkspaceItem in bottomWorkspaceItems)
            {
                this.InsertRow(grid, bottomWorkspaceItem, rowIndex);
                resizableLayoutItems.Add(bottomWorkspaceItem.IsResizable);
                ++rowIndex;
            }

            //insert splitters
            if (resizableLayoutItems.All(value => value) && resizableLayoutItems.Count > 1)
            {
                // A splitter is added only when at least two items were inserted and every one of
                // them is resizable. For example, Top and Bottom both resizable gives [true, true]
                // and a splitter. A Top item plus a center pair records only one flag, so no
                // splitter is added.
                InsertVerticalSplitter(grid);
            }

            if (grid.RowDefinitions.Count > 0)
            {
                // Runs the visibility handler once so the star and TempStar rules and the splitter
                // visibility hold before any Visible change happens. Any row works as sender
                // because the handler evaluates the row's whole parent grid.
                this.OnRowVisibleChanged(grid.RowDefinitions[0], EventArgs.Empty);
            }
            return grid;
        }

        /// <summary>
        /// Adds one row for an item at rowIndex. An item with a control gets that control, used
        /// directly for the editor area and otherwise wrapped in a ControlBarHost bound to its
        /// control bar data. An item with no control but with children gets a nested grid through
        /// CreateGrid. An item with neither gets no row and no map entry, although the caller still
        /// advances rowIndex and records its resizable flag.
        /// </summary>
        private void InsertRow(Grid grid, WorkspaceItem layoutItem, int rowIndex)
        {
            UIElement element = null;

            WorkspaceGridRowDefinition rowDefinition = null;
            if (layoutItem.Control != null)
            {
                if (layoutItem.IsEditorArea)
                {
                    element = layoutItem.Control as UIElement;
                }
                else
                {
                    UIElement ctrl = layoutItem.Control as UIElement;
                    ControlBarHost controlBar = new ControlBarHost();
                    controlBar.DataContext = layoutItem.ControlBarDataItem;
                    controlBar.Content = ctrl;

                    // The header text is set only when the display name is non-empty and the item
                    // allows a header; otherwise the ControlBarHost keeps its default header.
                    if (!string.IsNullOrEmpty(layoutItem.ControlDisplayName) && layoutItem.IsHeaderVisible)
                    {
                        controlBar.Header = layoutItem.ControlDisplayName;
                    }
                    element = controlBar;
                }

                // Definition and element are added together, so this row's index matches the
                // rowIndex the element is placed at below.
                rowDefinition = new WorkspaceGridRowDefinition(layoutItem);
                grid.RowDefinitions.Add(rowDefinition);
                grid.Children.Add(element);
            }
            else
            {
                if (layoutItem.ChildItems.Count > 0)
                {
                    rowDefinition = new WorkspaceGridRowDefinition(layoutItem);
                    grid.RowDefinitions.Add(rowDefinition);

                    // Recursion: the children build their own grid with this grid as parent,
                    // nested as deep as the item tree goes.
                    Grid nestedGrid = this.CreateGrid(grid, layoutItem.ChildItems);
                    if (nestedGrid.RowDefinitions.Count == 2)
                    {
                        //keep one row visible when all rows collapsed
                        rowDefinition.MinHeight = 20;
                    }
                    element = nestedGrid;
                }
            }

            if (element != null)
            {
                // Only items that produced an element are recorded, and later passes rely on that:
                // every map value is a definition that is actually in a grid.
                this.workspaceItemMap[layoutItem] = rowDefinition;
                Grid.SetRow(element, rowIndex);
                if (layoutItem.ControlBarDataItem != null)
                {
                    // The map entry must exist before the handler is attached and Visibility is
                    // set, because ControlBarDataItem_PropertyChanged looks the data item up here
                    // to decide what to show or hide.
                    controlBarMap.Add(layoutItem.ControlBarDataItem, new RowDataItem(rowDefinition));
                    layoutItem.ControlBarDataItem.PropertyChanged += this.ControlBarDataItem_PropertyChanged;
                    // Sets the starting visibility from the item's IsVisible. With the handler
                    // already attached, a change runs Show or Hide on the row wrapper just
                    // registered.
                    layoutItem.ControlBarDataItem.Visibility = layoutItem.IsVisible ? Visibility.Visible : Visibility.Collapsed;

                    layoutItem.ControlBarDataItem.RaiseVisibilityChanged();
                }
                else
                {
                    if (layoutItem.IsEditorArea)
                    {
                        // An editor area without control bar data has nothing to drive its
                        // visibility, so its wrapper is created and Show is called once here.
                        this.editorRowColumnDataItem = new RowDataItem(rowDefinition);
                        this.editorRowColumnDataItem.Show();
                    }
                }

                DependencyPropertyDescriptor visiblePropertyDescriptor = DependencyPropertyDescriptor.FromProperty(WorkspaceGridRowDefinition.VisibleProperty, typeof(WorkspaceGridRowDefinition));
                // Each item row re-runs the star and splitter rules for its grid whenever its
                // Visible value changes.
                rowDefinition.AddValueChangedHandler(visiblePropertyDescriptor, OnRowVisibleChanged);
            }
        }

        /// <summary>
        /// Adds one 3-pixel, transparent splitter to row 0, aligned to that row's bottom edge and
        /// stretched across the width, so it lies on the border between the first two rows.
        /// ShowsPreview makes a drag show a preview before it resizes.
        /// </summary>
        private static void InsertVerticalSplitter(Grid grid)
        {
            FixedGridSplitter spliter = new FixedGridSplitter
            {
                Width = double.NaN,
                Height = 3,
                HorizontalAlignment = HorizontalAlignment.Stretch,
                VerticalAlignment = VerticalAlignment.Bottom,
                Background = new SolidColorBrush(Colors.Transparent),
                ShowsPreview = true
            };
            Grid.SetRow(spliter, 0);
            grid.Children.Add(spliter);
        }

        /// <summary>
        /// Mirror of CreateVerticalGrid for a one-row grid. Left items come first in their given
        /// order, then the center, then Right items reversed. For example, Right items [A, B] land
        /// as B then A, so the first-declared right item sits furthest right.
        /// </summary>
        private WorkspaceGrid CreateHorizontalGrid(Grid parentGrid, IEnumerable<WorkspaceItem> layoutItems)
        {
            // Same two-sibling limit as the vertical case.
            if (layoutItems.Count() > 2)
            {
                throw new NotSupportedException("Each Workspace item can have at most two child workspace items. Cascade workspace items if needed.");
            }
            WorkspaceGrid grid = new WorkspaceGrid();

            if (parentGrid != null)
            {
                parentGrid.Children.Add(grid);
            }

            grid.Orientation = Orientation.Horizontal;
            // A single row, so every column spans the full height of the grid.
            grid.RowDefinitions.Add(new WorkspaceGridRowDefinition());

            List<WorkspaceItem> leftWorkspaceItems = layoutItems.Where(i => i.Orientation == FixLayoutOrientation.Left).ToList();
            List<WorkspaceItem> rightWorkspaceItems = layoutItems.Where(i => i.Orientation == FixLayoutOrientation.Right).Reverse().ToList();
            // Center means any item that is neither Left nor Right.
            List<WorkspaceItem> centerWorkspaceItems = layoutItems.Where(i => i.Orientation != FixLayoutOrientation.Left && i.Orientation != FixLayoutOrientation.Right).ToList();
            List<bool> resizableLayoutItems = new List<bool>();

            int columnIndex = 0;
            foreach (WorkspaceItem leftWorkspaceItem in leftWorkspaceItems)
            {
                this.InsertColumn(grid, leftWorkspaceItem, columnIndex);
                resizableLayoutItems.Add(leftWorkspaceItem.IsResizable);
                ++columnIndex;
            }

            switch (centerWorkspaceItems.Count)
            {
                case 0:
                    break;

                case 1:
                    WorkspaceItem editorTabItem = centerWorkspaceItems.First();
                    // The lone center item's Orientation is rewritten to Left on the workspace
                    // item itself.
                    editorTabItem.Orientation = FixLayoutOrientation.Left;
                    this.InsertColumn(grid, editorTabItem, columnIndex);
                    resizableLayoutItems.Add(editorTabItem.IsResizable);
                    ++columnIndex;
                    break;

                default:
                    // Two center items share one column. Neither of them is Left or Right, so the
                    // recursive CreateGrid always builds a vertical grid inside this column.
                    WorkspaceGridColumnDefinition centerColumnDefinition = new WorkspaceGridColumnDefinition();
                    grid.ColumnDefinitions.Add(centerColumnDefinition);

                    Grid childGrid = this.CreateGrid(grid, centerWorkspaceItems.ToList());
                    if (childGrid.ColumnDefinitions.Count == 2)
                    {
                        //keep one row visible when all rows collapsed
                        centerColumnDefinition.MinWidth = 20;
                    }

                    Grid.SetColumn(childGrid, columnIndex);

                    DependencyPropertyDescriptor visiblePropertyDescriptor = DependencyPropertyDescriptor.FromProperty(WorkspaceGridColumnDefinition.VisibleProperty, typeof(WorkspaceGridColumnDefinition));
                    // The center column gets the same Visible handler as item columns, so the star
                    // rules include it.
                    centerColumnDefinition.AddValueChangedHandler(visiblePropertyDescriptor, OnColumnVisibleChanged);
                    ++columnIndex;
                    break;
            }

            foreach (WorkspaceItem rightWorkspaceItem in rightWorkspaceItems)
            {
                this.InsertColumn(grid, rightWorkspaceItem, columnIndex);
                resizableLayoutItems.Add(rightWorkspaceItem.IsResizable);
                ++columnIndex;
            }

            //insert splitters
            if (resizableLayoutItems.All(value => value) && resizableLayoutItems.Count > 1)
            {
                // Same rule as rows: at least two inserted items, all of them resizable.
                InsertHorizontalSplitter(grid);
            }

            if (grid.ColumnDefinitions.Count > 0)
            {
                // Sets the starting star and splitter state for the new grid's columns.
                this.OnColumnVisibleChanged(grid.ColumnDefinitions[0], EventArgs.Empty);
            }
            return grid;
        }

        /// <summary>
        /// Column counterpart of InsertRow, with the same three cases. It places the element with
        /// Grid.SetColumn and registers a ColumnDataItem wrapper instead of a row wrapper.
        /// </summary>
        private void InsertColumn(Grid grid, WorkspaceItem layoutItem, int columnIndex)
        {
            UIElement element = null;

            WorkspaceGridColumnDefinition columnDefinition = null;
            if (layoutItem.Control != null)
            {
                if (layoutItem.IsEditorArea)
                {
                    element = layoutItem.Control as UIElement;
                }
                else
                {
                    UIElement ctrl = layoutItem.Control as UIElement;
                    ControlBarHost controlBar = new ControlBarHost();
                    controlBar.DataContext = layoutItem.ControlBarDataItem;
                    controlBar.Content = ctrl;

                    // The header is set only for a non-empty display name on an item that allows a
                    // header.
                    if (!string.IsNullOrEmpty(layoutItem.ControlDisplayName) && layoutItem.IsHeaderVisible)
                    {
                        controlBar.Header = layoutItem.ControlDisplayName;
                    }
                    element = controlBar;
                }

                columnDefinition = new WorkspaceGridColumnDefinition(layoutItem);
                grid.ColumnDefinitions.Add(columnDefinition);
                grid.Children.Add(element);
            }
            else
            {
                if (layoutItem.ChildItems.Count > 0)
                {
                    columnDefinition = new WorkspaceGridColumnDefinition(layoutItem);
                    grid.ColumnDefinitions.Add(columnDefinition);

                    // Recursion into the children, with this grid as parent.
                    Grid nestedGrid = this.CreateGrid(grid, layoutItem.ChildItems);
                    if (nestedGrid.ColumnDefinitions.Count == 2)
                    {
                        //keep one row visible when all rows collapsed
                        columnDefinition.MinWidth = 20;
                    }
                    element = nestedGrid;
                }
            }

            if (element != null)
            {
                // Records the column so DetermineWorkspaceLayout can read its width back later.
                this.workspaceItemMap[layoutItem] = columnDefinition;
                Grid.SetColumn(element, columnIndex);
                if (layoutItem.ControlBarDataItem != null)
                {
                    // Added before subscribing and setting Visibility, for the same lookup reason
                    // as in InsertRow.
                    controlBarMap.Add(layoutItem.ControlBarDataItem, new ColumnDataItem(columnDefinition));
                    layoutItem.ControlBarDataItem.PropertyChanged += this.ControlBarDataItem_PropertyChanged;
                    layoutItem.ControlBarDataItem.Visibility = layoutItem.IsVisible ? Visibility.Visible : Visibility.Collapsed;

                    layoutItem.ControlBarDataItem.RaiseVisibilityChanged();
                }
                else
                {
                    if (layoutItem.IsEditorArea)
                    {
                        // An editor-area column without control bar data is wrapped and shown
                        // once.
                        this.editorRowColumnDataItem = new ColumnDataItem(columnDefinition);
                        this.editorRowColumnDataItem.Show();
                    }
                }

                DependencyPropertyDescriptor visiblePropertyDescriptor = DependencyPropertyDescriptor.FromProperty(WorkspaceGridColumnDefinition.VisibleProperty, typeof(WorkspaceGridColumnDefinition));
                // Column Visible changes re-run the star and splitter rules for this grid.
                columnDefinition.AddValueChangedHandler(visiblePropertyDescriptor, OnColumnVisibleChanged);
            }
        }

        /// <summary>
        /// Adds one 3-pixel, transparent splitter to column 0, aligned to its right edge and
        /// stretched vertically, so it sits between the first two columns.
        /// </summary>
        private static void InsertHorizontalSplitter(Grid grid)
        {
            FixedGridSplitter spliter = new FixedGridSplitter
            {
                Width = 3,
                Height = double.NaN,
                HorizontalAlignment = HorizontalAlignment.Right,
                VerticalAlignment = VerticalAlignment.Stretch,
                Background = new SolidColorBrush(Colors.Transparent),
                ShowsPreview = true
            };
            Grid.SetColumn(spliter, 0);
            grid.Children.Add(spliter);
        }

        /// <summary>
        /// Pulls a grid's columns back inside the host's width. The sender is a nested grid, or the
        /// host itself, in which case `as Grid` gives null and Content is used. There are two
        /// passes. The splitter pass handles a grid whose right child would be squeezed below its
        /// MinWidth and returns when it acts. The general pass trims the last column when it
        /// overflows the host and gives the first column the rest.
        /// </summary>
        private void OnWidthChanged(object sender, EventArgs e)
        {
            Grid grid = sender as Grid;
            if (grid == null)
            {
                grid = this.Content as Grid;
            }

            if (grid != null && grid.ColumnDefinitions.Count > 0)
            {
                List<FrameworkElement> elements = null;

                FixedGridSplitter spliter = grid.Children.OfType<FixedGridSplitter>().FirstOrDefault();
                // The splitter pass needs a splitter, at least two columns, both first columns
                // visible and two non-splitter children.
                if (spliter != null && grid.ColumnDefinitions.Count > 1)
                {
                    WorkspaceGridColumnDefinition leftColumn = grid.ColumnDefinitions[0] as WorkspaceGridColumnDefinition;
                    WorkspaceGridColumnDefinition rightColumn = grid.ColumnDefinitions[1] as WorkspaceGridColumnDefinition;

                    // Children are sorted by column index, so elements[0] is the left child and
                    // elements[1] the right one. The splitter is excluded.
                    elements = grid.Children.OfType<FrameworkElement>().Where(element => (element is FixedGridSplitter) == false).
                        OrderBy(element => Grid.GetColumn(element)).ToList();

                    if (elements.Count > 1 && leftColumn.Visible && rightColumn.Visible)
                    {
                        FrameworkElement leftChildElement = elements[0];
                        FrameworkElement rightChildElement = elements[1];

                        if (leftChildElement != null && rightChildElement != null)
                        {
                            // Measured in host coordinates, so nested grids are compared with the
                            // host's width, not their own.
                            Point rightChildLocation = rightChildElement.TranslatePoint(new Point(0, 0), this);

                            if (rightChildLocation.X > this.ActualWidth - rightColumn.MinWidth)
                            {
                                // Shrinks the left column so the right child keeps its MinWidth.
                                // For example: host 800, left ActualWidth 600, right child at X
                                // 650, right MinWidth 200. Since 650 > 600, width = 600 + 800 −
                                // 650 − 200 = 550. The result is then clamped to the left column's
                                // MinWidth.
                                double width = leftColumn.ActualWidth + this.ActualWidth - rightChildLocation.X - rightColumn.MinWidth;

                                if (width < leftColumn.MinWidth)
                                {
                                    width = leftColumn.MinWidth;
                                }
                                // The new width keeps the column's unit type, so a star column
                                // gets 550 as its weight. If the value equals the current actual
                                // width, the column won't resize and a nested grid's own
                                // ActualWidth handler won't fire, so that grid is fitted directly
                                // by recursion.
                                bool needNotifyColumnWidthChanged = leftColumn.ActualWidth == width;
                                leftColumn.Width = new GridLength(width, leftColumn.Width.GridUnitType);

                                if (needNotifyColumnWidthChanged && leftChildElement is WorkspaceGrid)
                                {
                                    WorkspaceGrid childGrid = leftChildElement as WorkspaceGrid;
                                    this.OnWidthChanged(childGrid, EventArgs.Empty);
                                }

                                // The right column gets the rest of this grid's width, for example
                                // 800 − 550 = 250, but never less than its MinWidth.
                                width = grid.ActualWidth - width;
                                if (width < rightColumn.MinWidth)
                                {
                                    width = rightColumn.MinWidth;
                                }
                                needNotifyColumnWidthChanged = rightColumn.ActualWidth == width;
                                rightColumn.Width = new GridLength(width, rightColumn.Width.GridUnitType);

                                if (needNotifyColumnWidthChanged && rightChildElement is WorkspaceGrid)
                                {
                                    WorkspaceGrid childGrid = rightChildElement as WorkspaceGrid;
                                    this.OnWidthChanged(childGrid, EventArgs.Empty);
                                }
                                // Returning skips the general pass, so only one adjustment happens
                                // per call.
                                return;
                            }
                        }
                    }
                }

                // General pass, run when the splitter pass did not act. It needs at least one
                // non-splitter child and every column visible.
                elements = grid.Children.OfType<FrameworkElement>().Where(element => (element is FixedGridSplitter) == false).
                        OrderBy(element => Grid.GetColumn(element)).ToList();
                if (elements.Count > 0)
                {
                    if (grid.ColumnDefinitions.OfType<WorkspaceGridColumnDefinition>().All(element => element.Visible))
                    {
                        FrameworkElement lastChildElement = elements.Last();

                        Point workspaceLocation = lastChildElement.TranslatePoint(new Point(0, 0), this);

                        // Right edge of the last child in host coordinates; it is compared against
                        // the host's width.
                        double tempWidth = workspaceLocation.X + lastChildElement.ActualWidth;

                        if (tempWidth > this.ActualWidth)
                        {
                            int changedColumnIndex = Grid.GetColumn(lastChildElement);
                            ColumnDefinition changedColumn = grid.ColumnDefinitions[changedColumnIndex];
                            // Shrinks the last column by the overflow. For example: host 1000,
                            // last child at X 700 with width 400, so its edge is at 1100 and the
                            // overflow is 100. Width = 400 + 1000 − 1100 = 300, clamped to the
                            // column's MinWidth.
                            double width = lastChildElement.ActualWidth + this.ActualWidth - tempWidth;

                            if (width < changedColumn.MinWidth)
                            {
                                width = changedColumn.MinWidth;
                            }
                            // Equal widths mean no ActualWidth change event will come from a
                            // nested grid, so it is fitted directly by recursion.
                            bool needNotifyColumnWidthChanged = changedColumn.ActualWidth == width;
                            changedColumn.Width = new GridLength(width, changedColumn.Width.GridUnitType);

                            if (needNotifyColumnWidthChanged && lastChildElement is WorkspaceGrid)
                            {
                                WorkspaceGrid childGrid = lastChildElement as WorkspaceGrid;
                                this.OnWidthChanged(childGrid, EventArgs.Empty);
                            }

                            // With two or more children, the first column gets the grid's width
                            // minus the trimmed width, for example grid 1000 − 300 = 700, but
                            // never less than its MinWidth.
                            if (elements.Count > 1)
                            {
                                FrameworkElement firstChildElement = elements[0];

                                changedColumnIndex = Grid.GetColumn(firstChildElement);
                                changedColumn = grid.ColumnDefinitions[changedColumnIndex];

                                width = grid.ActualWidth - width;
                                if (width < changedColumn.MinWidth)
                                {
                                    width = changedColumn.MinWidth;
                                }
                                needNotifyColumnWidthChanged = changedColumn.ActualWidth == width;
                                changedColumn.Width = new GridLength(width, changedColumn.Width.GridUnitType);

                                if (needNotifyColumnWidthChanged && firstChildElement is WorkspaceGrid)
                                {
                                    WorkspaceGrid childGrid = firstChildElement as WorkspaceGrid;
                                    this.OnWidthChanged(childGrid, EventArgs.Empty);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Row counterpart of OnWidthChanged, using Y positions, heights and MinHeight. The
        /// splitter pass keeps the bottom child at least its MinHeight above the host's bottom
        /// edge. The general pass trims an overflowing last row and gives the first row the
        /// remainder. With the host as sender, Content is used.
        /// </summary>
        private void OnHeightChanged(object sender, EventArgs e)
        {
            Grid grid = sender as Grid;
            if (grid == null)
            {
                grid = this.Content as Grid;
            }

            if (grid != null && grid.RowDefinitions.Count > 0)
            {
                List<FrameworkElement> elements = null;

                FixedGridSplitter spliter = grid.Children.OfType<FixedGridSplitter>().FirstOrDefault();
                if (spliter != null && grid.RowDefinitions.Count > 1)
                {
                    WorkspaceGridRowDefinition topRow = grid.RowDefinitions[0] as WorkspaceGridRowDefinition;
                    WorkspaceGridRowDefinition bottomRow = grid.RowDefinitions[1] as WorkspaceGridRowDefinition;

                    elements = grid.Children.OfType<FrameworkElement>().Where(element => (element is FixedGridSplitter) == false).
                        OrderBy(element => Grid.GetRow(element)).ToList();

                    if (elements.Count > 1 && topRow.Visible && bottomRow.Visible)
                    {
                        FrameworkElement topChildElement = elements[0];
                        FrameworkElement bottomChildElement = elements[1];

                        if (topChildElement != null && bottomChildElement != null)
                        {
                            Point bottomChildLocation = bottomChildElement.TranslatePoint(new Point(0, 0), this);

                            if (bottomChildLocation.Y > this.ActualHeight - bottomRow.MinHeight)
                            {
                                // For example: host 600, top ActualHeight 400, bottom child at Y
                                // 450, bottom MinHeight 200. Since 450 > 400, height = 400 + 600 −
                                // 450 − 200 = 350, clamped to the top row's MinHeight. The bottom
                                // row then gets grid height minus 350.
                                double height = topRow.ActualHeight + this.ActualHeight - bottomChildLocation.Y - bottomRow.MinHeight;

                                if (height < topRow.MinHeight)
                                {
                                    height = topRow.MinHeight;
                                }
                                // When the height is unchanged, a nested grid raises no
                                // ActualHeight change, so it is fitted directly.
                                bool needNotifyRowHeightChanged = topRow.ActualHeight == height;
                                topRow.Height = new GridLength(height, topRow.Height.GridUnitType);

                                if (needNotifyRowHeightChanged && topChildElement is WorkspaceGrid)
                                {
                                    WorkspaceGrid childGrid = topChildElement as WorkspaceGrid;
                                    this.OnHeightChanged(childGrid, EventArgs.Empty);
                                }

                                height = grid.ActualHeight - height;
                                if (height < bottomRow.MinHeight)
                                {
                                    height = bottomRow.MinHeight;
                                }
                                needNotifyRowHeightChanged = bottomRow.ActualHeight == height;
                                bottomRow.Height = new GridLength(height, bottomRow.Height.GridUnitType);

                                if (needNotifyRowHeightChanged && bottomChildElement is WorkspaceGrid)
                                {
                                    WorkspaceGrid childGrid = bottomChildElement as WorkspaceGrid;
                                    this.OnHeightChanged(childGrid, EventArgs.Empty);
                                }
                                // Only one pass runs per call.
                                return;
                            }
                        }
                    }
                }

                // General pass: children are sorted by row, so the first element is the top child
                // and the last is the bottom child.
                elements = grid.Children.OfType<FrameworkElement>().Where(element => (element is FixedGridSplitter) == false).
                        OrderBy(element => Grid.GetRow(element)).ToList();

                if (elements.Count > 0)
                {
                    if (grid.RowDefinitions.OfType<WorkspaceGridRowDefinition>().All(element => element.Visible))
                    {
                        FrameworkElement lastChildElement = elements.Last();

                        Point workspaceLocation = lastChildElement.TranslatePoint(new Point(0, 0), this);

                        double tempHeight = workspaceLocation.Y + lastChildElement.ActualHeight;

                        if (tempHeight > this.ActualHeight)
                        {
                            int changedRowIndex = Grid.GetRow(lastChildElement);
                            RowDefinition changedRow = grid.RowDefinitions[changedRowIndex];
                            // For example: host 600, last child at Y 450 with height 250, so its
                            // edge is at 700 and the overflow is 100. Height = 250 + 600 − 700 =
                            // 150, clamped to the row's MinHeight.
                            double height = lastChildElement.ActualHeight + this.ActualHeight - tempHeight;

                            if (height < changedRow.MinHeight)
                            {
                                height = changedRow.MinHeight;
                            }
                            bool needNotifyRowHeightChanged = changedRow.ActualHeight == height;
                            changedRow.Height = new GridLength(height, changedRow.Height.GridUnitType);

                            if (needNotifyRowHeightChanged && lastChildElement is WorkspaceGrid)
                            {
                                WorkspaceGrid childGrid = lastChildElement as WorkspaceGrid;
                                this.OnHeightChanged(childGrid, EventArgs.Empty);
                            }

                            if (elements.Count > 1)
                            {
                                FrameworkElement firstChildElement = elements[0];

                                changedRowIndex = Grid.GetRow(firstChildElement);
                                changedRow = grid.RowDefinitions[changedRowIndex];

                                // The first row gets the grid's height minus the trimmed height,
                                // but never less than its MinHeight.
                                height = grid.ActualHeight - height;
                                if (height < changedRow.MinHeight)
                                {
                                    height = changedRow.MinHeight;
                                }
                                needNotifyRowHeightChanged = changedRow.ActualHeight == height;
                                changedRow.Height = new GridLength(height, changedRow.Height.GridUnitType);

                                if (needNotifyRowHeightChanged && firstChildElement is WorkspaceGrid)
                                {
                                    WorkspaceGrid childGrid = firstChildElement as WorkspaceGrid;
                                    this.OnHeightChanged(childGrid, EventArgs.Empty);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Re-evaluates star sizing for the grid that owns the sender row. If no visible row has a
        /// real star height (rows carrying only TempStar don't count), the last row that isn't
        /// FixSize gets TempStar; otherwise TempStar is cleared on every row. For example, with a
        /// hidden star row and a visible pixel row, the pixel row gets TempStar until the star row
        /// reappears.
        /// </summary>
        private void OnRowVisibleChanged(object sender, EventArgs e)
        {
            WorkspaceGridRowDefinition rowDefinition = sender as WorkspaceGridRowDefinition;
            if (rowDefinition.Parent != null)
            {
                WorkspaceGrid grid = rowDefinition.Parent as WorkspaceGrid;

                if (grid != null)
                {
                    //有一行是star，且可见
                    bool hasStarRow = grid.RowDefinitions.OfType<WorkspaceGridRowDefinition>().Any(rowLocal => rowLocal.Height.IsStar && rowLocal.Visible && !rowLocal.TempStar);

                    if (!hasStarRow)
                    {
                        //如果布局中两个行都不可是star，则布局最后一个行是star，(对应于此布局中有两个子节点, 且第一个节点不可见，第二个节点可见，且第二个节点可调整尺寸的情况)
                        WorkspaceGridRowDefinition row = grid.RowDefinitions.OfType<WorkspaceGridRowDefinition>().LastOrDefault(rowLocal => rowLocal.FixSize == false);
                        if (row != null)
                        {
                            row.TempStar = true;
                        }
                    }
                    else
                    {
                        foreach (WorkspaceGridRowDefinition row in grid.RowDefinitions)
                        {
                            row.TempStar = false;
                        }
                    }

                    // The splitter is shown only when every row is visible, because with one row
                    // hidden there is nothing to resize against.
                    FixedGridSplitter spliter = grid.Children.OfType<FixedGridSplitter>().FirstOrDefault();
                    if (spliter != null)
                    {
                        spliter.Visibility = grid.RowDefinitions.OfType<WorkspaceGridRowDefinition>().All(rowLocal => rowLocal.Visible) ? Visibility.Visible : Visibility.Collapsed;
                    }
                }
            }
        }

        /// <summary>
        /// Column counterpart of OnRowVisibleChanged. When no visible column has a real star width,
        /// TempStar goes to the last column that isn't FixSize; when a real star column is visible,
        /// TempStar is cleared on all columns. The splitter is shown only when every column is
        /// visible.
        /// </summary>
        private void OnColumnVisibleChanged(object sender, EventArgs e)
        {
            WorkspaceGridColumnDefinition columnDefinition = sender as WorkspaceGridColumnDefinition;
            if (columnDefinition.Parent != null)
            {
                WorkspaceGrid grid = columnDefinition.Parent as WorkspaceGrid;

                if (grid != null)
                {
                    //有一列是star，且可见
                    bool hasStarColumn = grid.ColumnDefinitions.OfType<WorkspaceGridColumnDefinition>().Any(columnLocal => columnLocal.Width.IsStar && columnLocal.Visible && !columnLocal.TempStar);

                    if (!hasStarColumn)
                    {
                        //如果布局中两个列都不可是star，则布局最后一个是star，(对应于此布局中有两个子节点, 且第一个节点不可见，第二个节点可见，且第二个节点可调整尺寸的情况)
                        WorkspaceGridColumnDefinition column = grid.ColumnDefinitions.OfType<WorkspaceGridColumnDefinition>().LastOrDefault(columnLocal => columnLocal.FixSize == false);
                        if (column != null)
                        {
                            column.TempStar = true;
                        }
                    }
                    else
                    {
                        foreach (WorkspaceGridColumnDefinition column in grid.ColumnDefinitions)
                        {
                            column.TempStar = false;
                        }
                    }

                    FixedGridSplitter spliter = grid.Children.OfType<FixedGridSplitter>().FirstOrDefault();
                    if (spliter != null)
                    {
                        spliter.Visibility = grid.ColumnDefinitions.OfType<WorkspaceGridColumnDefinition>().All(columnLocal => columnLocal.Visible) ? Visibility.Visible : Visibility.Collapsed;
                    }
                }
            }
        }

        /// <summary>
        /// Calls RemoveLogicalChildren on the current root grid, then detaches the host's size
        /// handlers. ApplyWorkspace adds those handlers again after rebuilding, so each apply
        /// leaves a single subscription instead of stacking duplicates.
        /// </summary>
        private void RemoveLogicalChildren()
        {
            WorkspaceGrid grid = this.Content as WorkspaceGrid;
            if (grid != null)
            {
                grid.RemoveLogicalChildren();
            }

            DependencyPropertyDescriptor heightPropertyDescriptor = DependencyPropertyDescriptor.FromProperty(ActualHeightProperty, typeof(WorkspaceHost));
            if (heightPropertyDescriptor != null)
            {
                heightPropertyDescriptor.RemoveValueChanged(this, OnHeightChanged);
            }

            DependencyPropertyDescriptor widthPropertyDescriptor = DependencyPropertyDescriptor.FromProperty(ActualWidthProperty, typeof(WorkspaceHost));
            if (widthPropertyDescriptor != null)
            {
                widthPropertyDescriptor.RemoveValueChanged(this, OnWidthChanged);
            }
        }

        /// <summary>
        /// Rebuilds the whole layout for a workspace. The order matters: old data items are
        /// unsubscribed while controlBarMap still lists them, both maps and the editor wrapper are
        /// reset, and the old tree and host handlers are released. Then the new root is built with
        /// isTopLevelGrid set, becomes Content, and the host's width and height changes are hooked
        /// to the fitting handlers.
        /// </summary>
        internal void ApplyWorkspace(Workspace workspace)
        {
            this.workspaceItemMap.Clear();
            foreach (ControlBarDataItem item in this.controlBarMap.Keys)
            {
                // Unsubscribing stops data items from the previous workspace from showing or
                // hiding rows of the new tree, whose definitions they are not mapped to.
                item.PropertyChanged -= ControlBarDataItem_PropertyChanged;
            }

            this.editorRowColumnDataItem = null;
            this.controlBarMap.Clear();
            this.RemoveLogicalChildren();

            // Passing true means the root grid itself gets no size handler; the host's
            // subscriptions below cover it.
            Grid grid = this.CreateGrid(null, workspace.WorkspaceItems, true);
            this.Content = grid;

            DependencyPropertyDescriptor heightPropertyDescriptor = DependencyPropertyDescriptor.FromProperty(ActualHeightProperty, typeof(WorkspaceHost));
            if (heightPropertyDescriptor != null)
            {
                heightPropertyDescriptor.AddValueChanged(this, OnHeightChanged);
            }

            DependencyPropertyDescriptor widthPropertyDescriptor = DependencyPropertyDescriptor.FromProperty(ActualWidthProperty, typeof(WorkspaceHost));
            if (widthPropertyDescriptor != null)
            {
                widthPropertyDescriptor.AddValueChanged(this, OnWidthChanged);
            }
        }

        /// <summary>
        /// Copies the live layout back into the workspace items: visibility, plus size and unit
        /// from the definition, or from its last visible size when the item is hidden. Only items
        /// in workspaceItemMap are updated; the workspace argument is only checked for null. If any
        /// visible definition still has zero actual size, nothing is written.
        /// </summary>
        internal void DetermineWorkspaceLayout(Workspace workspace)
        {
            if (workspace == null)
            {
                return;
            }

            //确保当前布局下更新后各个行列尺寸都符合要求
            if (!this.ValidateWorkspaceLayout())
            {
                return;
            }

            foreach (WorkspaceItem workspaceItem in this.workspaceItemMap.Keys)
            {
                DefinitionBase layoutItem = this.workspaceItemMap[workspaceItem];
                if (layoutItem is WorkspaceGridRowDefinition)
                {
                    WorkspaceGridRowDefinition row = layoutItem as WorkspaceGridRowDefinition;
                    // TempStar is cleared on every mapped row before its height is read.
                    row.TempStar = false;
                    workspaceItem.IsVisible = row.Visible;

                    if (workspaceItem.IsVisible)
                    {
                        workspaceItem.Height = row.Height.Value;
                        // Only star is tested, so Auto heights are recorded as Pixel.
                        workspaceItem.HeightUnitType = row.Height.IsStar ? UnitType.Star : UnitType.Pixel;
                    }
                    else
                    {
                        // A hidden row reports its last visible height, so showing the item later
                        // can restore that size.
                        workspaceItem.Height = row.LastVisibleHeight.Value;
                        workspaceItem.HeightUnitType = row.LastVisibleHeight.IsStar ? UnitType.Star : UnitType.Pixel;
                    }

                    WorkspaceGrid grid = row.Parent as WorkspaceGrid;
                    if (grid != null)
                    {
                        WorkspaceItem parentWorkspaceItem = workspaceItem.ParentItem;
                        WorkspaceGridColumnDefinition parentColumnDefinition = null;
                        // Walks up ParentItem to the nearest ancestor mapped to a column, skipping
                        // ancestors that are unmapped or mapped to rows. That column gives the row
                        // item its width and can hide it.
                        while (parentWorkspaceItem != null && parentColumnDefinition == null)
                        {
                            DefinitionBase layoutItemParent = null;
                            if (this.workspaceItemMap.TryGetValue(parentWorkspaceItem, out layoutItemParent))
                            {
                                parentColumnDefinition = layoutItemParent as WorkspaceGridColumnDefinition;
                            }
                            parentWorkspaceItem = parentWorkspaceItem.ParentItem;
                        }

                        if (parentColumnDefinition != null)
                        {
                            // An item counts as visible only if its enclosing column is visible
                            // too; for example, a visible row inside a hidden column ends up with
                            // IsVisible false.
                            workspaceItem.IsVisible &= parentColumnDefinition.Visible;
                            if (parentColumnDefinition.Visible)
                            {
                                workspaceItem.Width = parentColumnDefinition.Width.Value;
                                workspaceItem.WidthUnitType = parentColumnDefinition.Width.IsStar ? UnitType.Star : UnitType.Pixel;
                            }
                            else
                            {
                                workspaceItem.Width = parentColumnDefinition.LastVisibleWidth.Value;
                                workspaceItem.WidthUnitType = parentColumnDefinition.LastVisibleWidth.IsStar ? UnitType.Star : UnitType.Pixel;
                            }
                        }
                    }
                }
                else
                {
                    // Every map value is a row or a column definition, so anything that is not a
                    // row is read as a column.
                    WorkspaceGridColumnDefinition column = layoutItem as WorkspaceGridColumnDefinition;
                    column.TempStar = false;

                    workspaceItem.IsVisible = column.Visible;

                    if (workspaceItem.IsVisible)
                    {
                        workspaceItem.Width = column.Width.Value;
                        workspaceItem.WidthUnitType = column.Width.IsStar ? UnitType.Star : UnitType.Pixel;
                    }
                    else
                    {
                        workspaceItem.Width = column.LastVisibleWidth.Value;
                        workspaceItem.WidthUnitType = column.LastVisibleWidth.IsStar ? UnitType.Star : UnitType.Pixel;
                    }

                    WorkspaceGrid grid = column.Parent as WorkspaceGrid;
                    if (grid != null)
                    {
                        WorkspaceItem parentWorkspaceItem = workspaceItem.ParentItem;
                        WorkspaceGridRowDefinition parentRowDefinition = null;
                        // The nearest ancestor mapped to a row supplies the column item's height
                        // and can hide it.
                        while (parentWorkspaceItem != null && parentRowDefinition == null)
                        {
                            DefinitionBase layoutItemParent = null;
                            if (this.workspaceItemMap.TryGetValue(parentWorkspaceItem, out layoutItemParent))
                            {
                                parentRowDefinition = layoutItemParent as WorkspaceGridRowDefinition;
                            }
                            parentWorkspaceItem = parentWorkspaceItem.ParentItem;
                        }

                        if (parentRowDefinition != null)
                        {
                            workspaceItem.IsVisible &= parentRowDefinition.Visible;
                            if (parentRowDefinition.Visible)
                            {
                                workspaceItem.Height = parentRowDefinition.Height.Value;
                                workspaceItem.HeightUnitType = parentRowDefinition.Height.IsStar ? UnitType.Star : UnitType.Pixel;
                            }
                            else
                            {
                                workspaceItem.Height = parentRowDefinition.LastVisibleHeight.Value;
                                workspaceItem.HeightUnitType = parentRowDefinition.LastVisibleHeight.IsStar ? UnitType.Star : UnitType.Pixel;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns false at the first mapped definition that is visible but has zero actual size,
        /// which happens before layout has measured the tree. An empty map returns true.
        /// </summary>
        private bool ValidateWorkspaceLayout()
        {
            bool result = true;
            foreach (WorkspaceItem workspaceItem in this.workspaceItemMap.Keys)
            {
                DefinitionBase layoutItem = this.workspaceItemMap[workspaceItem];
                if (layoutItem is WorkspaceGridRowDefinition)
                {
                    WorkspaceGridRowDefinition row = layoutItem as WorkspaceGridRowDefinition;
                    if (row.Visible && row.ActualHeight == 0)
                    {
                        return false;
                    }
                }
                else
                {
                    WorkspaceGridColumnDefinition column = layoutItem as WorkspaceGridColumnDefinition;
                    if (column.Visible && column.ActualWidth == 0)
                    {
                        return false;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Collapses the clicked element's control bar data item. Through
        /// ControlBarDataItem_PropertyChanged that hides the item's row or column. The DataContext
        /// is cast directly, so any other non-null type throws InvalidCastException.
        /// </summary>
        private void CloseImage_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            FrameworkElement element = sender as FrameworkElement;
            if (element != null)
            {
                if (element.DataContext != null)
                {
                    ControlBarDataItem dataItem = (ControlBarDataItem)element.DataContext;
                    dataItem.Visibility = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Reacts only to Visibility changes on data items still present in controlBarMap. Visible
        /// calls Show on the wrapper; Hidden and Collapsed both call Hide.
        /// </summary>
        private void ControlBarDataItem_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Visibility")
            {
                ControlBarDataItem dataItem = sender as ControlBarDataItem;
                RowColumnDataItemBase item = null;
                if (this.controlBarMap.TryGetValue(dataItem, out item))
                {
                    if (dataItem.Visibility == Visibility.Visible)
                    {
                        item.Show();
                    }
                    else
                    {
                        item.Hide();
                    }
                }
            }
        }
    }
}
