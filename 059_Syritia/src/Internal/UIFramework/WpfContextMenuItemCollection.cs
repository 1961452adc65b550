/*
 * Turns an abstract context menu item tree into WPF menu items and undoes the per-display state
 * afterwards. PrepareForDisplay walks the given abstract items, asks each one to build its menu
 * item and recurses into sub-items. It then tidies the separators of each level it built.
 * CleanupAfterDisplay walks this collection's own items and sub-collections to undo that state.
 */
namespace Syritia.Internal.UIFramework
{
    using System.Windows.Controls;

    internal class WpfContextMenuItemCollection : ContextMenuItemCollection
    {
        #region Construction and Cleanup

        public WpfContextMenuItemCollection()
        {
        }

        #endregion // Construction and Cleanup

        #region Methods

        /// <summary>
        /// Works on the collection passed in, not on this instance. Sub-levels are built and
        /// trimmed before their parent level is trimmed, so every level ends up with tidy
        /// separators.
        /// </summary>
        public void PrepareForDisplay(ItemCollection menuItems, WpfContextMenuItemCollection abstractItems)
        {
            foreach (WpfContextMenuItem abstractItem in abstractItems)
            {
                MenuItem menuItem = abstractItem.CreateMenuItem(menuItems);

                // A null menu item (nothing created) skips that item's sub-items entirely.
                if (abstractItem.HasSubItems && menuItem != null)
                {
                    PrepareForDisplay(menuItem.Items, abstractItem.SubItems as WpfContextMenuItemCollection);
                }
            }

            TrimSeparators(menuItems);
        }

        public void CleanupAfterDisplay()
        {
            // Each item is cleaned before its sub-items; sub-collections that are not
            // WpfContextMenuItemCollection are not visited.
            foreach (WpfContextMenuItem menuItem in this.List)
            {
                menuItem.CleanupAfterDisplay();

                if (menuItem.HasSubItems)
                {
                    WpfContextMenuItemCollection subItems = menuItem.SubItems as WpfContextMenuItemCollection;

                    if (subItems != null)
                    {
                        subItems.CleanupAfterDisplay();
                    }
                }
            }
        }

        /// <summary>
        /// Example: [Sep, Sep, A, Sep, Sep, B, Sep] becomes [Sep, A, Sep, B, Sep] after the merge
        /// pass, then [A, Sep, B] once the leading and trailing separators are removed.
        /// </summary>
        private static void TrimSeparators(ItemCollection items)
        {
            // Remove all consecutive separators

            for (int nIndex = items.Count - 1; nIndex > 0; nIndex--)
            {
                // Scanning from the end keeps the lower indices still to be checked valid after
                // each RemoveAt, and a run of any length collapses to its first separator.
                if (items[nIndex] is Separator && items[nIndex - 1] is Separator)
                {
                    items.RemoveAt(nIndex);
                }
            }

            // Remove separator at start

            if (items.Count > 0 && items[0] is Separator)
            {
                items.RemoveAt(0);
            }

            // Remove separator at end

            if (items.Count > 0 && items[items.Count - 1] is Separator)
            {
                items.RemoveAt(items.Count - 1);
            }
        }

        #endregion // Methods

    }

}
