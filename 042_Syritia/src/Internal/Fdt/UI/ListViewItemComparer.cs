/*
 * Sorts ListView rows by the text of one column, comparing the SubItems at the stored index with
 * culture-sensitive String.Compare.
 */
namespace Syritia.Internal.Fdt.UI
{
    using System;
    using System.Collections;
    using System.Windows.Forms;
    using Syritia.Components;

    internal class ListViewItemComparer : IComparer
    {
        private int col;
        private SortOrder sortOrder;
        
        public ListViewItemComparer()
        {
            this.col = 0;
            this.sortOrder = SortOrder.None;
        }

        public ListViewItemComparer(int column, SortOrder sortOrder)
        {
            this.col = column;
            this.sortOrder = sortOrder;
        }

        /// <summary>
        /// None returns 0 for every pair; Descending swaps the arguments, so texts "a" and "b" give
        /// a positive result and "b" sorts first. Every row needs a sub-item at the column index.
        /// </summary>
        public int Compare(object x, object y)
        {
            int returnVal = 0;

            if (this.sortOrder == SortOrder.Ascending)
            {
                returnVal = String.Compare(((ListViewItem)x).SubItems[this.col].Text, ((ListViewItem)y).SubItems[this.col].Text);
            }
            if (this.sortOrder == SortOrder.Descending)
            {
                returnVal = String.Compare(((ListViewItem)y).SubItems[this.col].Text, ((ListViewItem)x).SubItems[this.col].Text);
            }

            return returnVal;
        }
    }
}
