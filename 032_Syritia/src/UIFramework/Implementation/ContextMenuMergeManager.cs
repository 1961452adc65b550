/*
 * Turns raw context menu configurations into merge groups, runs a MergeManager over them and
 * rebuilds ContextMenuConfiguration objects from the merged result. Each menu becomes a
 * MergeItemGroup named by its SystemName. Each item becomes a MergeItem carrying its MergeOrder
 * and the item configuration, with a nested group for subitems. GetMergedConfiguration fixes the
 * required order: fill the groups, merge, then read MergedItems.
 */
using System.Collections.Generic;
using Syritia.UIFramework;
using Syritia.Internal.UIFramework;

namespace Syritia.UIFramework.Implementation {
    internal class ContextMenuMergeManager {
        private ContextMenuConfiguration[] rawContextMenuConfiguration;
        /// <summary>
        /// Receives one group per raw menu; its MergedItems are the source of the rebuilt
        /// configurations.
        /// </summary>
        private MergeManager mergeManager;

        public ContextMenuMergeManager(ContextMenuConfiguration[] rawContextMenuConfiguration) {
            this.rawContextMenuConfiguration = rawContextMenuConfiguration;
            this.mergeManager = new MergeManager();
        }

        public ContextMenuConfiguration[] GetMergedConfiguration() {
            this.CreateMergeableContextMenus();
            this.mergeManager.Merge();
            return this.CreateMergedContextMenuConfigurations();
        }

        #region GetMergedConfiguration Helping routines

        /// <summary>
        /// Creates mergeable menus out of the raw menu configuration.
        ///</summary>
        private void CreateMergeableContextMenus() {
            foreach (ContextMenuConfiguration rawContextMenu in this.rawContextMenuConfiguration) {
                MergeItemGroup mergableMenu = new MergeItemGroup(rawContextMenu.SystemName);
                this.CreateMergeableContextMenus(mergableMenu, rawContextMenu.MenuItems);
                this.mergeManager.AddMergeItemGroup(mergableMenu);
            }
        }

        ///<summary>
        /// Creates mergeable menu from and menu items, uses recursion to creat subitems.
        ///</summary>
        private void CreateMergeableContextMenus(MergeItemGroup mergableContextMenu, ContextMenuItemCollectionConfiguration menuItems) {
            foreach (ContextMenuItemConfiguration contextMenuItem in menuItems) {
                // The item configuration is stored as the merge object so the rebuild can cast it
                // back and reuse it.
                MergeItem mergableItem = new MergeItem(contextMenuItem.MergeOrder, contextMenuItem);

                if (contextMenuItem.MenuItems.Count > 0) {
                    // Only items with children get a nested group, created with an empty system
                    // name and the item's display name, then filled recursively.
                    mergableItem.CreateItemGroup(string.Empty, contextMenuItem.DisplayName);
                    this.CreateMergeableContextMenus(mergableItem.ItemGroup, contextMenuItem.MenuItems); 
                }
                
                mergableContextMenu.Items.Add(mergableItem);
            }
        }

        ///<summary>
        /// Creates merged context menu configurations out of the merge manager (already merged items).
        ///</summary>
        private ContextMenuConfiguration[] CreateMergedContextMenuConfigurations() {
            List<ContextMenuConfiguration> mergedContextMenuConfigurations = new List<ContextMenuConfiguration>();

            foreach (MergeItemGroup mergedContextMenu in this.mergeManager.MergedItems) {
                ContextMenuConfiguration mergedContextMenuConfiguration = new ContextMenuConfiguration();
                // Each merged group becomes one configuration, keeping the group's name as the
                // menu's SystemName.
                mergedContextMenuConfiguration.SystemName = mergedContextMenu.SystemName;
                mergedContextMenuConfiguration.MenuItems.AddRange(this.GetMergedContextMenuItems(mergedContextMenu));
                mergedContextMenuConfigurations.Add(mergedContextMenuConfiguration);
            }
            return mergedContextMenuConfigurations.ToArray();
        }

        ///<summary>
        /// Creates context menu configurations out of the merged items, uses recusion to create subitems.
        ///</summary>
        private ContextMenuItemCollectionConfiguration GetMergedContextMenuItems(MergeItemGroup mergedContextMenu) 
        {
            ContextMenuItemCollectionConfiguration contextMenuItems = new ContextMenuItemCollectionConfiguration();

            foreach(MergeItem mergableItem in mergedContextMenu.Items) {
                // The merge object is cast back to the item configuration stored when the groups
                // were built.
                ContextMenuItemConfiguration contextMenuItem = (ContextMenuItemConfiguration)mergableItem.MergeObject;
                
                if (mergableItem.HasItems) {
                    // Existing subitems are cleared first so the item ends up with only the merged
                    // children, in merged order.
                    contextMenuItem.MenuItems.Clear();
                    contextMenuItem.MenuItems.AddRange(GetMergedContextMenuItems(mergableItem.ItemGroup));
                } 
                contextMenuItems.Add(contextMenuItem);
            }
            return contextMenuItems;
        }
        #endregion
    }
}
