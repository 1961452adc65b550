namespace Syritia.Fdt.UI.Controls
{
    using System;
    using System.Drawing;

    using Syritia.Components;

    /// <summary>
    /// <see cref="SyritiaComponentConfiguration"/> for the <see cref="AddDTMSelectionDialog"/> .
    /// </summary>
    [Serializable]
    public class AddDtmSelectionDlgConfiguration : SyritiaComponentConfiguration
    {
        /// <summary>
        /// Location of Add Dtm Selection Dialog on the screen
        /// </summary>
        public Point Location
        {
            get;
            set;
        }

        /// <summary>
        /// Size of Add Dtm Selection Dialog on the screen
        /// </summary>
        public Size Size
        {
            get;
            set;
        }

        /// <summary>
        /// Variable to save last Sorted colum
        /// </summary>
        public int SortedColumn
        {
            // Index of the column last sorted, passed to the list comparer when the dialog is
            // reopened.
            get;
            set;
        }

        /// <summary>
        /// Variable to save last Sort order
        /// </summary>
        public string SortOrder
        {
            // The sort order is stored as text, so it has to be parsed back into the enum when
            // restored.
            get;
            set;
        }
    }
}
