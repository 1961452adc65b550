/*
 * Combines raw context menu definitions into merged definitions through a MergeManager.
 * GetMergedConfiguration runs three steps in order. First it wraps each raw menu and its nested
 * items in MergeItemGroup and MergeItem objects that carry each item's MergeOrder. Then it lets
 * MergeManager merge them. Last it rebuilds ContextMenuConfiguration objects from
 * MergeManager.MergedItems, taking each item configuration back out of its MergeItem's
 * MergeObject.
 */
using System.Collections.Generic;
using Syritia.UIFramework;

namespace Syritia.Internal.UIFramework
{
    internal class ContextMenuMergeManager
    {
        #region Ctor

        public ContextMenuMergeManager(ContextMenuConfiguration[] rawContextMenuConfiguration)
        {
            this.rawContextMenuConfiguration = rawContextMenuConfiguration;
            this.mergeManager = new MergeManager();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// The order matters: Merge works on the groups added by CreateMergeableContextMenus, and
        /// the rebuild reads the result Merge produces.
        /// </summary>
        public ContextMenuConfiguration[] GetMergedConfiguration()
        {
            CreateMergeableContextMenus();
            mergeManager.Merge();
            return CreateMergedContextMenuConfigurations();
        }

        #endregion

        #region Private Part

        private void CreateMergeableContextMenus()
        {
            foreach (ContextMenuConfiguration rawContextMenuConfig in rawContextMenuConfiguration)
            {
                // Each raw menu becomes one group named by its SystemName, which the rebuild
                // copies back as the merged menu's name.
                MergeItemGroup mergableContextMenu = new MergeItemGroup(rawContextMenuConfig.SystemName);
                CreateMergeableContextMenus(mergableContextMenu, rawContextMenuConfig.MenuItems);
                mergeManager.AddMergeItemGroup(mergableContextMenu);
            }
        }

        private void CreateMergeableContextMenus(MergeItemGroup mergableContextMenu, ContextMenuItemCollectionConfiguration menuItems)
        {
            foreach(ContextMenuItemConfiguration menuItem in menuItems)
            {
                // The item configuration itself is passed as the merge object, so the rebuild can
                // cast it back.
                MergeItem mergeItem = new MergeItem(menuItem.MergeOrder, menuItem);
                // Only items with children get a nested group, built recursively with the item's
                // DisplayName. Leaf items carry no group.
                if (menuItem.MenuItems.Count > 0)
                {
                    mergeItem.CreateItemGroup(string.Empty, menuItem.DisplayName);
                    CreateMergeableContextMenus(mergeItem.ItemGroup, menuItem.MenuItems);
                }

                mergableContextMenu.Items.Add(mergeItem);
            }
        }

        private ContextMenuConfiguration[] CreateMergedContextMenuConfigurations()
        {
            List<ContextMenuConfiguration> mergedContextMenuConfigurations = new List<ContextMenuConfiguration>();
            foreach (MergeItemGroup mergedContextMenu in mergeManager.MergedItems)
            {
                ContextMenuConfiguration mergedContextMenuConfiguration = new ContextMenuConfiguration();
                mergedContextMenuConfiguration.SystemName = mergedContextMenu.SystemName;
                // Only SystemName and MenuItems are set on the new configuration, and no other
                // menu-level field is carried over.
                mergedContextMenuConfiguration.MenuItems.AddRange(this.GetMergedContextMenuItems(mergedContextMenu));
                mergedContextMenuConfigurations.Add(mergedContextMenuConfiguration);
            }
            return mergedContextMenuConfigurations.ToArray();
        }

        private ContextMenuItemCollectionConfiguration GetMergedContextMenuItems(MergeItemGroup mergedContextMenu)
        {
            ContextMenuItemCollectionConfiguration merged = new ContextMenuItemCollectionConfiguration();
            
            foreach (MergeItem mergedMenuItem in mergedContextMenu.Items)
            {
                // Casts back to the item configuration that CreateMergeableContextMenus stored as
                // the merge object.
                ContextMenuItemConfiguration item = (ContextMenuItemConfiguration)mergedMenuItem.MergeObject;               
                if (mergedMenuItem.HasItems)
                {
                    // The existing child list is cleared before the merged children are added, so
                    // children are not listed twice.
                    item.MenuItems.Clear();
                    item.MenuItems.AddRange(this.GetMergedContextMenuItems(mergedMenuItem.ItemGroup));
                }
                merged.Add(item);
            }
            return merged;
        }

        
        /// <summary>
        /// The raw definitions handed in by the constructor, read once by
        /// CreateMergeableContextMenus.
        /// </summary>
        private ContextMenuConfiguration[] rawContextMenuConfiguration;
        private MergeManager mergeManager;

        #endregion
    }
}
