/*
 * Orders ListView items by the text of one column's subitem, ascending or descending, through the
 * non-generic IComparer that a ListView sorter takes.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace Syritia.Internal.Fdt.Mediator
{
	internal class ListViewItemComparer : IComparer
	{
		private int col;
		private SortOrder sortOrder;

		public ListViewItemComparer()
		{
			col = 0;
			sortOrder = SortOrder.None;
		}
		
		public ListViewItemComparer( int column, SortOrder sortOrder )
		{
			col = column;
			this.sortOrder = sortOrder;
		}

		/// <summary>
		/// With SortOrder.None both branches are skipped and every pair compares equal; descending
		/// swaps the arguments. Both items need a subitem at col.
		/// </summary>
		public int Compare(object x, object y)
		{
			int compareResult = 0;
			
			if (this.sortOrder == SortOrder.Ascending )
			{
				compareResult = String.Compare(((System.Windows.Forms.ListViewItem)x).SubItems[col].Text, ((System.Windows.Forms.ListViewItem)y).SubItems[col].Text );
			}
			
			if (this.sortOrder == SortOrder.Descending )
			{
				compareResult = String.Compare(((System.Windows.Forms.ListViewItem)y).SubItems[col].Text, ((System.Windows.Forms.ListViewItem)x).SubItems[col].Text );
			}
			return compareResult;
		}
	}
}
