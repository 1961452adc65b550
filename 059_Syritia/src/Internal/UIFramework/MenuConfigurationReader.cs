/*
 * Builds one merged menu tree from every menu configuration read under the section name
 * "Syritia.UIFramework.Menu". Items without a merge order first get a predefined one when their ID
 * names a MenuMergeOrder member. All top-level columns are then collected into one flat list and
 * merged. Nodes are matched by ID (the command name, or the display name before any "@", with dots
 * turned into underscores) or by raw display name, and matching nodes are combined recursively. At
 * each level, items with a merge order come first in ascending order, followed by items without
 * one.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Syritia.Components;
using Syritia.UIFramework;

namespace Syritia.Internal.UIFramework
{
    internal class MenuConfigurationReader
    {
        #region Internal Methods

        /// <summary>
        /// Returns a new MenuConfiguration whose MenuItems hold the merged top-level columns; when
        /// no configuration is read, its item list stays empty.
        /// </summary>
        public MenuConfiguration GetMergedMenuConfiguration(ISyritiaConfigurationService configurationService)
        {
            MenuConfiguration[] menus = (MenuConfiguration[])configurationService.ReadConfiguration("Syritia.UIFramework.Menu");
            MenuItemConfigurationCollection columns = new MenuItemConfigurationCollection();

            // Add all the menus
            if (menus != null)
            {
                // Each menu is walked twice: the first loop sets predefined merge orders on the
                // whole subtree, so the columns added by the second loop already carry the orders
                // that the merge sorts by.
                foreach (MenuConfiguration menu in menus)
                {
                    //Loop trough the Menu.MenuItem collection.
                    foreach (MenuItemConfiguration menuItem in menu.MenuItems)
                        GetPredefinedMergeOrderValues(menuItem);

                    foreach (MenuItemConfiguration menuItem in menu.MenuItems)
                        columns.Add(menuItem);
                }
            }

            // The merged columns form one flat list in a single new configuration; the menus that
            // were read keep no separate identity.
            MenuConfiguration mergedMenuColumnConfiguration = new MenuConfiguration();
            mergedMenuColumnConfiguration.MenuItems.AddRange(MergeMenuNodes(columns));

            return mergedMenuColumnConfiguration;
        }
        #endregion Internal Methods

        #region Private Methods

        #region MergeMenuNodes
        /// <summary>
        /// Merges the top-level columns. A column with a non-zero merge order is kept in a
        /// SortedList keyed by that order, and one with order zero in a Hashtable keyed by its
        /// display name before any "@". Columns meet when they share a key; ordered columns are
        /// combined only if their IDs also match, otherwise the newcomer moves to a free order.
        /// </summary>
        private MenuItemConfigurationCollection MergeMenuNodes(MenuItemConfigurationCollection mainNodes)
        {
            SortedList orderdList = new SortedList();
            Hashtable unOrderdList = new Hashtable();

            // Add new menu columns.
            foreach (MenuItemConfiguration mainNode in mainNodes)
            {
                // Passing null as the second node only sorts this column's own children, so every
                // stored node is a new copy whose children are already ordered.
                MenuItemConfiguration workingNode = MergeSortMenuItems(mainNode, null);

                if (workingNode.MergeOrder != 0)
                {
                    if (orderdList.ContainsKey(workingNode.MergeOrder))
                    {
                        MenuItemConfiguration oldNode = orderdList[workingNode.MergeOrder] as MenuItemConfiguration;

                        // Equal columns
                        if (GetMenuItemID(oldNode) == GetMenuItemID(workingNode))
                        {
                            // The merged node takes the old node's display name, command, system
                            // name and merge order, and holds the children of both nodes, merged
                            // by MergeSortMenuItems.
                            orderdList.Remove(oldNode.MergeOrder);
                            MenuItemConfiguration newNode = MergeSortMenuItems(oldNode, workingNode);
                            orderdList.Add(newNode.MergeOrder, newNode);
                        }
                        else // Inset new column.
                        {
                            // Different columns with the same order: the new one takes the first
                            // free key at or above the taken order. For example, if 10 and 11 are
                            // taken, a new column with order 10 is stored under 12, while its
                            // MergeOrder property stays 10.
                            int i = oldNode.MergeOrder;
                            while (orderdList.ContainsKey(i))
                            {
                                i++;
                            }
                            orderdList.Add(i, workingNode);
                        }
                    }
                    else // Add new item.
                    {
                        orderdList.Add(workingNode.MergeOrder, workingNode);
                    }
                }
                else if (unOrderdList.Contains(GetRawDisplayName(workingNode.DisplayName)))
                {
                    // Order-zero columns with the same raw display name, for example "File@A" and
                    // "File@B", are combined under the key "File" without any comparison of
                    // command names.
                    MenuItemConfiguration oldNode = unOrderdList[GetRawDisplayName(workingNode.DisplayName)] as MenuItemConfiguration;

                    unOrderdList.Remove(GetRawDisplayName(workingNode.DisplayName));
                    MenuItemConfiguration newNode = MergeSortMenuItems(oldNode, workingNode);
                    unOrderdList.Add(GetRawDisplayName(newNode.DisplayName), newNode);
                }
                else // Add new item.
                {
                    unOrderdList.Add(GetRawDisplayName(workingNode.DisplayName), workingNode);
                }
            }

            // Create new menus configuration
            MenuItemConfigurationCollection menuColumns = new MenuItemConfigurationCollection();

            // Add all items in the orderedlist.
            for (int i = 0; i < orderdList.Count; i++)
                menuColumns.Add(orderdList.GetByIndex(i) as MenuItemConfiguration);

            // Add all items in the unordered list
            foreach (MenuItemConfiguration menuColumn in unOrderdList.Values)
                menuColumns.Add(menuColumn);

            // Ordered columns come first in ascending key order. The unordered ones follow in
            // Hashtable enumeration order, which is not the order in which they were read.
            return menuColumns;
        }

        /// <summary>
        /// Cuts the name at its first "@", so "Open@Recent" becomes "Open"; a name without "@" is
        /// returned whole. This raw name identifies an item across configurations.
        /// </summary>
        private static string GetRawDisplayName(string displayName)
        {
            int n = displayName.IndexOf("@");
            if (n >= 0)
                return displayName.Remove(n);
            else
                return displayName;
        }
        #endregion MergeMenuNodes

        #region MergeSortMenuItems
        /// <summary>
        /// Mix the menu columns from two select parent menues to one list.
        /// </summary>
        /// <param name="menu1">The first menu item; its own data is taken over.</param>
        /// <param name="menu2">The second menu item whose children are merged in; may be <b>null</b>.</param>
        /// <returns>The merged menu item.</returns>
        private MenuItemConfiguration MergeSortMenuItems(MenuItemConfiguration menu1, MenuItemConfiguration menu2)
        {
            // Only menu1's own fields are copied; menu2 contributes its children alone, so its
            // display name, command and merge order are dropped.
            MenuItemConfiguration mergedMenuItemConfiguration = new MenuItemConfiguration();
            mergedMenuItemConfiguration.DisplayName = menu1.DisplayName;
            mergedMenuItemConfiguration.CommandName = menu1.CommandName;
            mergedMenuItemConfiguration.MergeOrder = menu1.MergeOrder;
            mergedMenuItemConfiguration.SystemName = menu1.SystemName;

            // Children are split into a SortedList keyed by merge order and a list for order-zero
            // items, which keeps them in the sequence they are added.
            SortedList orderdList = new SortedList();
            ArrayList unOrderedList = new ArrayList();

            // Holds the previous child seen and is used to place a separator right after an
            // ordered item. It is not reset between the menu1 and menu2 loops, so a leading
            // separator in menu2 follows the last child of menu1.
            MenuItemConfiguration lastItem = null;

            foreach (MenuItemConfiguration item in menu1.MenuItems)
            {
                if (item.MergeOrder != 0)
                {
                    // Equal orders within menu1 are not merged: a later child moves up to the next
                    // free key, so two children with order 20 are stored under 20 and 21.
                    int i = item.MergeOrder;
                    while (orderdList.ContainsKey(i))
                    {
                        i++;
                    }
                    orderdList.Add(i, item);
                }
                else if (item.DisplayName == "-")
                {
                    if (lastItem != null && lastItem.MergeOrder != 0)
                    {
                        // A separator without an order that comes directly after an ordered item
                        // gets that item's original order plus 100, for example 300 becomes 400,
                        // or else the next free key above that.
                        int i = lastItem.MergeOrder + 100;
                        while (orderdList.ContainsKey(i))
                        {
                            i++;
                        }
                        orderdList.Add(i, item);
                    }
                    else
                    {
                        // A separator that comes after an unordered item, or as the first child,
                        // stays in sequence in the unordered list.
                        unOrderedList.Add(item);
                    }
                }
                else
                {
                    unOrderedList.Add(item);
                }
                lastItem = item;
            }

            if (menu2 != null)
            {
                foreach (MenuItemConfiguration item in menu2.MenuItems)
                {
                    // Insert an ordered item...
                    if (item.MergeOrder != 0)
                    {
                        //Equals an existing item.
                        if (orderdList.Contains(item.MergeOrder))
                        {
                            MenuItemConfiguration oldItem = orderdList[item.MergeOrder] as MenuItemConfiguration;

                            //The same column, merge templates! 
                            if (GetMenuItemID(oldItem) == GetMenuItemID(item))
                            {
                                //Replace existing item since only lowest nodes are relevant (Which are the items that don't have any childnodes)
                                if (String.IsNullOrEmpty(oldItem.CommandName))
                                {
                                    // Only an existing item without a command (a submenu) is
                                    // merged recursively. When the existing item has a command,
                                    // the matching item from menu2 is dropped and the existing one
                                    // is kept.
                                    orderdList.Remove(oldItem.MergeOrder);
                                    MenuItemConfiguration newItem = MergeSortMenuItems(oldItem, item);
                                    orderdList.Add(newItem.MergeOrder, newItem);
                                }

                            }
                            else  //Not the same item. Insert in list in increasing order based on MergeOrder. 
                            {
                                // A different item with an already taken order goes to the first
                                // free key starting at its order plus 1, because the order itself
                                // is known to be taken.
                                int i = item.MergeOrder + 1;
                                while (orderdList.Contains(i))
                                {
                                    i++;
                                }
                                orderdList.Add(i, item);
                            }
                        }
                        //Add new item...
                        else
                        {
                            orderdList.Add(item.MergeOrder, item);
                        }
                    }
                    // Insert an unordered item.
                    else
                    {
                        if (item.DisplayName == "-")
                        {
                            // Separators from menu2 follow the same placement rule as those from
                            // menu1, including the plus 100 offset.
                            if (lastItem != null && lastItem.MergeOrder != 0)
                            {
                                int i = lastItem.MergeOrder + 100;
                                while (orderdList.ContainsKey(i))
                                {
                                    i++;
                                }
                                orderdList.Add(i, item);
                            }
                            else
                            {
                                unOrderedList.Add(item);
                            }
                        }
                        // A submenu
                        else if (!String.IsNullOrEmpty(item.DisplayName) && String.IsNullOrEmpty(item.CommandName))
                        {
                            // Try to find an equal item..
                            MenuItemConfiguration mergeMenuItem = null;
                            // Counts the position of the match, so that the merged submenu can
                            // replace it in place and keep its spot among the unordered items.
                            int i = 0;
                            foreach (MenuItemConfiguration listItem in unOrderedList)
                            {
                                // Submenus match by raw display name, so "View@X" merges with an
                                // existing "View".
                                if (GetRawDisplayName(listItem.DisplayName) == GetRawDisplayName(item.DisplayName))
                                {
                                    mergeMenuItem = listItem;
                                    break;
                                }
                                i++;
                            }

                            // ..found, replace
                            if (mergeMenuItem != null)
                            {
                                MenuItemConfiguration mergedSubmenu = MergeSortMenuItems(mergeMenuItem, item);
                                unOrderedList.RemoveAt(i);
                                unOrderedList.Insert(i, mergedSubmenu);
                            }
                            else
                            {
                                unOrderedList.Add(item);
                            }
                        }
                        else // A leaf, if it doesn't exist already insert in unordered list.
                        {
                            // A leaf is dropped when an unordered item already has the same
                            // command name. Ordered items are not checked here, so the same
                            // command can still appear twice if one copy has a merge order.
                            bool found = false;
                            foreach (MenuItemConfiguration listItem in unOrderedList)
                            {
                                if (listItem.CommandName == item.CommandName)
                                {
                                    found = true;
                                    break;
                                }
                            }
                            if (!found)
                            {
                                unOrderedList.Add(item);
                            }
                        }
                    }
                    lastItem = item;
                }
            }

            //Fill mergedMenuItemConfiguration.MenuItems. Add the columns in the right order.
            //First the orderedlist which is order based on MergeOrder.
            for (int i = 0; i < orderdList.Count; i++)
                mergedMenuItemConfiguration.MenuItems.Add(orderdList.GetByIndex(i) as MenuItemConfiguration);

            //Add the columns that hasn't a merge order. Add them last in the list.
            foreach (MenuItemConfiguration c in unOrderedList)
                mergedMenuItemConfiguration.MenuItems.Add(c);

            // The children end up as the ordered ones in ascending key order, followed by the
            // unordered ones in list order.
            return mergedMenuItemConfiguration;
        }
        #endregion MergeSortMenuItems

        #region PredefMergeOrderValues
        /// <summary>
        /// Walks the whole subtree, and the children are walked even when the parent already has an
        /// order. An item with order zero gets the value of the MenuMergeOrder member named by its
        /// ID; the name lookup is case-sensitive. Items with a non-zero order, or whose ID names no
        /// member, are left unchanged.
        /// </summary>
        private void GetPredefinedMergeOrderValues(MenuItemConfiguration menuItem)
        {
            if (menuItem.MergeOrder == 0)
            {
                string menuItemID = GetMenuItemID(menuItem);
                if (Enum.IsDefined(typeof(MenuMergeOrder), menuItemID))
                {
                    menuItem.MergeOrder = (int)Enum.Parse(typeof(MenuMergeOrder), menuItemID);
                }
            }

            foreach (MenuItemConfiguration child in menuItem.MenuItems)
                GetPredefinedMergeOrderValues(child);
        }
        #endregion PredefMergeOrderValues

        #region GetMenuItemID
        /// <summary>
        /// An item's ID is its command name, or its raw display name when it has no command, with
        /// each "." replaced by "_", so "Edit.Copy" gives "Edit_Copy". Enum member names cannot
        /// contain dots, so only this form can match a MenuMergeOrder member.
        /// </summary>
        private static string GetMenuItemID(MenuItemConfiguration item)
        {
            string id = item.CommandName;
            if (String.IsNullOrEmpty(id))
            {
                id = GetRawDisplayName(item.DisplayName);
            }
            id = id.Replace(".", "_");
            return id;
        }
        #endregion GetMenuItemID

        #endregion Private Methods
    }
}
