namespace Syritia.Internal.UIFramework
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows.Controls;
    using System.Windows;
    using System.Windows.Automation;
    using System.Windows.Media.Imaging;
    using Syritia.UIFramework;

    /// <summary>
    /// Builds the main menu from the framework's menu data and keeps a map from each data item to
    /// its WPF menu item so command changes can be reflected.
    /// </summary>
    class MenuManager
    {
        const double imageSize = 16.0;

        private ToolBarMainWindow mainWindow;
        private WpfUIFramework uiFramework;

        private Dictionary<MenuDataItem, WpfMenuItem> menuItemMapping = new Dictionary<MenuDataItem, WpfMenuItem>();

        public MenuManager(ToolBarMainWindow mainWindow, WpfUIFramework wpfUIFramework)
        {
            this.mainWindow = mainWindow;
            this.uiFramework = wpfUIFramework;
        }

        public void CreateMainMenu()
        {
            // The menu data must be initialized before MenuDataItems is enumerated.
            uiFramework.InitializeMenu();

            foreach (MenuDataItem item in uiFramework.MenuDataItems)
            {
                WpfParentMenuItem parentMenuItem = new WpfParentMenuItem(this.uiFramework.CommonResourceService, this.uiFramework);
                parentMenuItem.Header = item.Text;

                AutomationProperties.SetAutomationId(parentMenuItem, item.AutomationId);

                this.mainWindow.Menu.Items.Add(parentMenuItem);
                this.CreateSubMenu(parentMenuItem, item.Items);
            }
        }

        /// <summary>
        /// create submenu items for the given menu items
        /// </summary>
        /// <param name="parentMenuItem"></param>
        /// <param name="subItems"></param>
        private void CreateSubMenu(WpfMenuItem parentMenuItem, IEnumerable<MenuDataItem> subItems)
        {
            // create submenu items for this menu
            foreach (MenuDataItem dataItem in subItems)
            {
                if (dataItem.IsSeparator)
                {
                    parentMenuItem.Items.Add(new System.Windows.Controls.Separator());
                }
                else
                {
                    WpfMenuItem subItem = this.CreateMenuItemFromData(dataItem);

                    // Recursion builds nested levels before the item is attached, so each parent's
                    // EndInit backup contains its full subtree.
                    if (dataItem.Items.Count > 0)
                    {
                        CreateSubMenu(subItem, dataItem.Items);
                    }

                   parentMenuItem.Items.Add(subItem);
                }
            }

            // Separators are trimmed before EndInit, so the backup taken there is already clean.
            MenuManager.TrimSeparators(parentMenuItem.Items);
            parentMenuItem.EndInit();
        }

        private WpfMenuItem CreateMenuItemFromData(MenuDataItem menuDataItem)
        {
            WpfMenuItem menuItem = this.CreateMenuItem(menuDataItem);

            // The handler is never detached, so the data item keeps this manager reachable for as
            // long as it lives.
            menuDataItem.PropertyChanged += new PropertyChangedEventHandler(menuDataItem_PropertyChanged);
            this.menuItemMapping[menuDataItem] = menuItem;

            menuItem.Header = menuDataItem.Text;
            menuItem.Command = menuDataItem.Command;
            menuItem.Tag = menuDataItem;

            if (!string.IsNullOrEmpty(menuDataItem.IconUri))
            {
                try
                {
                    BitmapImage iconSource = new BitmapImage(new Uri(menuDataItem.IconUri, UriKind.RelativeOrAbsolute));
                    menuItem.Icon = new Image { Source = iconSource, Width = imageSize, Height = imageSize };
                }
                catch(System.IO.IOException)
                {
                }
            }

            AutomationProperties.SetAutomationId(menuItem, menuDataItem.AutomationId);

            return menuItem;
        }

        /// <summary>
        /// refresh correspondung WpfMenuItem by triggering the Command property's PropertyChanged event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void menuDataItem_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Setting Command to null and back forces WPF to re-subscribe and requery CanExecute.
            // Assigning the same instance directly would not raise a change.
            if (e.PropertyName == "Command" && this.menuItemMapping.ContainsKey(sender as MenuDataItem))
            {
                var command = this.menuItemMapping[sender as MenuDataItem].Command;
                this.menuItemMapping[sender as MenuDataItem].Command = null;
                this.menuItemMapping[sender as MenuDataItem].Command = command;
            }
        }

        private WpfMenuItem CreateMenuItem(MenuDataItem menuDataItem)
        {
            WpfMenuItem menuItem = null;

            if (menuDataItem.Items.Count > 0)
            {
                menuItem = new WpfParentMenuItem(this.uiFramework.CommonResourceService, this.uiFramework);
            }
            else if (menuDataItem.CommandInfo != null && menuDataItem.CommandInfo.CommandType == CommandType.CollectionCommand)
            {
                // create a menu item that contains the collection - the actual dynamic menu items are created
                // when the parent menu item is opened
                menuItem = new WpfParentMenuItem(this.uiFramework.CommonResourceService, this.uiFramework);

                // all dynamic menu items are created when the parent menu item is opened - thus at this point
                // we need to create a temporary menu item for the WPF menu hierarchy
                // when the menu is opend, all items are removed from the parent menu and added again - in case
                // of a collection, the WpfParentMenuItem checks for a CollectionCommand and generates all dynamic
                // menu items
                menuItem.Items.Add(new WpfMenuItem());
            }
            else
            {
                menuItem = new WpfMenuItem();
            }

            return menuItem;
        }

        /// <summary>
        /// Example: [Sep, A, Sep, Sep, B, Sep] becomes [A, Sep, B]. Runs of separators are
        /// collapsed first, so at most one remains at each end.
        /// </summary>
        internal static void TrimSeparators(ItemCollection items)
        {
            // remove any duplicate separators
            for (int i = items.Count - 1; i > 0; i--)
            {
                if (items[i] is System.Windows.Controls.Separator && items[i - 1] is System.Windows.Controls.Separator)
                {
                    items.RemoveAt(i);
                }
            }

            // remove all leading and trailing separators
            if (items.Count > 0 && items[0] is System.Windows.Controls.Separator)
            {
                items.RemoveAt(0);
            }

            if (items.Count > 0 && items[items.Count - 1] is System.Windows.Controls.Separator)
            {
                items.RemoveAt(items.Count - 1);
            }
        }
    }
}
