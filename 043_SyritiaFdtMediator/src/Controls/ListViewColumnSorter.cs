using System;
using System.Collections;
using System.Windows.Forms;

namespace Syritia.Fdt.Mediator.Controls
{
    /// <summary>
    /// This class provides column sorting for a provided list view.
    /// </summary>
    public class ListViewColumnSorter : IComparer
    {
        #region Variables
        /// <summary>
        /// Index into each item's SubItems; 0 is the item's own text. An index at or past an item's
        /// subitem count makes Compare throw.
        /// </summary>
        private int ColumnToSort;
        private SortOrder OrderOfSort;
        /// <summary>
        /// Compares the cell text ignoring case under the current culture, so "abc" and "ABC"
        /// compare as equal.
        /// </summary>
        private System.Collections.CaseInsensitiveComparer ObjectCompare;

        /// <summary>
        /// List View Column Sorter
        /// </summary>
        public ListViewColumnSorter()
        {
            ColumnToSort = 0;
            // With SortOrder.None, Compare returns 0 for every pair, so nothing is reordered until
            // Order is set.
            OrderOfSort = SortOrder.None;
            ObjectCompare = new System.Collections.CaseInsensitiveComparer();
        }
        #endregion

        #region Properties
        /// <summary>
        /// Sort column
        /// </summary>
        public int SortColumn
        {
            get
            {
                return ColumnToSort;
            }
            set
            {
                ColumnToSort = value;
            }
        }

        /// <summary>
        /// Sort Order
        /// </summary>
        public SortOrder Order
        {
            get
            {
                return OrderOfSort;
            }
            set
            {
                OrderOfSort = value;
            }
        }
        #endregion

        #region IComparer Members

        /// <summary>
        /// Compares two list view items.
        /// </summary>
        /// <param name="x">Object to compare</param>
        /// <param name="y">Object to compare to</param>
        /// <returns>Result of compare</returns>
        public int Compare(object x, object y)
        {
            int compareResult;
            ListViewItem listviewX, listviewY;

            // Cast the objects to be compared to ListViewItem objects
            listviewX = (ListViewItem)x;
            // Only ListViewItem entries are expected; any other object makes these casts throw
            // InvalidCastException.
            listviewY = (ListViewItem)y;

            // Compare the two items
            compareResult = ObjectCompare.Compare(listviewX.SubItems[ColumnToSort].Text, listviewY.SubItems[ColumnToSort].Text);

            // Calculate correct return value based on object comparison
            if (OrderOfSort == SortOrder.Ascending)
            {
                // Ascending sort is selected, return normal result of compare operation
                return compareResult;
            }
            else if (OrderOfSort == SortOrder.Descending)
            {
                // Descending sort is selected, return negative result of compare operation
                return (-compareResult);
            }
            else
            {
                // Return '0' to indicate they are equal
                return 0;
            }
        }
        #endregion
    }
}
