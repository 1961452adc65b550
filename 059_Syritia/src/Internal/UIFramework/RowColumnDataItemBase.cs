/*
 * Shows and hides rows and columns of nested WorkspaceGrid panels and carries each change to the
 * enclosing grids. Hiding a row or column also hides the parent grid's own slot once the parent
 * has no visible definitions left in that direction, and this repeats upward. Showing marks every
 * enclosing slot visible, up to the outermost WorkspaceGrid.
 */
using System.Windows;
using System.Windows.Controls;
using Syritia.UIFramework;
using System;
using System.Linq;

namespace Syritia.Internal.UIFramework
{
	internal abstract class RowColumnDataItemBase
	{
		/// <summary>
		/// Walks from grid through each enclosing WorkspaceGrid and sets the column (horizontal
		/// parent) or row (vertical parent) at the child's index in Children, so a child's index
		/// must match its definition's index. When hiding, the walk stops at the first parent that
		/// still has a visible slot; when showing, it runs to the top.
		/// </summary>
		internal static void UpdateUpwards (WorkspaceGrid grid, bool show)
		{
			var currentParentPanel = grid.Parent as WorkspaceGrid;
			var currentGrid = grid;

			while (currentParentPanel != null)
			{
				int index = currentParentPanel.Children.IndexOf (currentGrid);

				if (currentParentPanel.Orientation == Orientation.Horizontal)
				{
					var definition = currentParentPanel.ColumnDefinitions[index] as WorkspaceGridColumnDefinition;
					definition.Visible = show;

					if (!show)
					{
						var visible = currentParentPanel.ColumnDefinitions.Cast<WorkspaceGridColumnDefinition> ().Any (c => c.Visible);

						if (visible)
						{
							break;
						}
					}
				}
				else
				{
					var definition = currentParentPanel.RowDefinitions[index] as WorkspaceGridRowDefinition;
					definition.Visible = show;

					if (!show)
					{
						var visible = currentParentPanel.RowDefinitions.Cast<WorkspaceGridRowDefinition> ().Any (c => c.Visible);

						if (visible)
						{
							break;
						}
					}
				}

				currentGrid = currentParentPanel;
				currentParentPanel = currentParentPanel.Parent as WorkspaceGrid;
			}
		}

		public abstract void Hide ();

		public abstract void Show ();
	}

	internal class RowDataItem : RowColumnDataItemBase
	{
		public RowDataItem (WorkspaceGridRowDefinition rowDefinition)
		{
			this.rowDefinition = rowDefinition;
		}

		/// <summary>
		/// Propagates upward only when this leaves the parent grid with no visible row.
		/// </summary>
		public override void Hide ()
		{
			this.rowDefinition.Visible = false;

			var parentGrid = this.rowDefinition.Parent as WorkspaceGrid;

			if (parentGrid != null)
			{
				var parentVisible = parentGrid.RowDefinitions.Cast<WorkspaceGridRowDefinition> ().Any (c => c.Visible);

				if (!parentVisible)
				{
					UpdateUpwards (parentGrid, false);
				}
			}
		}

		/// <summary>
		/// Showing always propagates, since any ancestor slot may have been hidden by an earlier
		/// Hide.
		/// </summary>
		public override void Show ()
		{
			this.rowDefinition.Visible = true;

			var parentGrid = this.rowDefinition.Parent as WorkspaceGrid;

			if (parentGrid != null)
			{
				UpdateUpwards (parentGrid, true);
			}
		}

		private WorkspaceGridRowDefinition rowDefinition;
	}

	internal class ColumnDataItem : RowColumnDataItemBase
	{
		public ColumnDataItem (WorkspaceGridColumnDefinition columnDefinition)
		{
			this.columnDefinition = columnDefinition;
		}

		/// <summary>
		/// Works like RowDataItem.Hide but checks the parent's columns.
		/// </summary>
		public override void Hide ()
		{
			this.columnDefinition.Visible = false;

			var parentGrid = this.columnDefinition.Parent as WorkspaceGrid;

			if (parentGrid != null)
			{
				var parentVisible = parentGrid.ColumnDefinitions.Cast<WorkspaceGridColumnDefinition> ().Any (c => c.Visible);

				if (!parentVisible)
				{
					UpdateUpwards (parentGrid, false);
				}
			}
		}

		public override void Show ()
		{
			this.columnDefinition.Visible = true;

			var parentGrid = this.columnDefinition.Parent as WorkspaceGrid;

			if (parentGrid != null)
			{
				UpdateUpwards (parentGrid, true);
			}
		}

		private WorkspaceGridColumnDefinition columnDefinition;
	}
}
