/*
 * Builds context menus from configured menu definitions. The constructor reads the raw definitions
 * from the configuration service, merges them, and indexes the result by system name. Each
 * GetContextMenu call asks the framework for a new menu and, if the name is configured, fills it
 * by walking the definition tree in CreateItems. Entries that include another menu are expanded
 * inline, with a path of menu names guarding against cycles, and the caller's tag reaches every
 * command-backed item.
 */
using System;
using System.Collections.Generic;
using Syritia.UIFramework;
using System.Collections.ObjectModel;
using Syritia.Components;
using System.Globalization;
using System.Diagnostics;

namespace Syritia.Internal.UIFramework
{
    internal class ContextMenuManager : IContextMenuManager
    {
        #region Ctor

        /// <summary>
        /// If no configuration section exists, contextMenuConfigurations stays null and
        /// GetContextMenu adds no items to any menu.
        /// </summary>
        public ContextMenuManager(WpfUIFramework framework)
        {
            this.framework = framework;
            ContextMenuConfiguration[] contextMenuConfigurations = GetMergedContextMenuConfigurations();
            if (contextMenuConfigurations != null)
            {
                this.contextMenuConfigurations = new Dictionary<string, ContextMenuConfiguration>(contextMenuConfigurations.Length);
                foreach (ContextMenuConfiguration cmc in contextMenuConfigurations)
                {
                    // Uses indexer assignment rather than Add, so a later merged entry with the
                    // same system name replaces an earlier one instead of throwing.
                    this.contextMenuConfigurations[cmc.SystemName] = cmc;
                }
            }
        }

        #endregion

        #region IContextMenuManager Members

        public IContextMenu GetContextMenu()
        {
            // The empty string is used as the lookup key, so only a menu configured with an empty
            // system name gets items.
            return GetContextMenu("", null);
        }

        public IContextMenu GetContextMenu(string systemName)
        {
            return this.GetContextMenu(systemName, null);
        }

        /// <summary>
        /// A menu is created even for an unknown name, so callers get a menu with no items added
        /// rather than null. When configurations exist, a null systemName makes ContainsKey throw
        /// ArgumentNullException.
        /// </summary>
        public IContextMenu GetContextMenu(string systemName, object tag)
        {
            IContextMenu contextMenu = null;
            contextMenu = framework.CreateContextMenu();

            if (contextMenuConfigurations != null &&
                contextMenuConfigurations.ContainsKey(systemName))
            {
                ContextMenuConfiguration cmc = contextMenuConfigurations[systemName];

                // Seeded with the root name, so a menu that includes itself, directly or through
                // others, is reported as cyclic.
                Collection<string> usedMenus = new Collection<string>();
                usedMenus.Add(systemName);

                CreateItems(cmc.MenuItems, contextMenu.Items, contextMenu, usedMenus, tag);
            }

            return contextMenu;
        }
        #endregion

        #region Private Part

        private ContextMenuConfiguration[] GetMergedContextMenuConfigurations()
        {
            ISyritiaConfigurationService configService = this.framework.GetService<ISyritiaConfigurationService>(true);
            // The cast throws InvalidCastException if the stored section is not a
            // ContextMenuConfiguration array.
            ContextMenuConfiguration[] rawConfig = (ContextMenuConfiguration[])configService.ReadConfiguration("Syritia.UIFramework.ContextMenus");
            if (rawConfig != null)
            {
                ContextMenuMergeManager mergeManager = new ContextMenuMergeManager(rawConfig);
                return mergeManager.GetMergedConfiguration();
            }
            return null;
        }

        /// <summary>
        /// Include entries splice the included menu's items into the same target collection, while
        /// items with children recurse into the new item's SubItems. Example: A includes B twice,
        /// giving path [A], then [A,B], then [A], then [A,B] again, with no error. If B instead
        /// includes A, the path [A,B] already holds A and the exception is thrown.
        /// </summary>
        private void CreateItems(ContextMenuItemCollectionConfiguration configurationItems, IContextMenuItemCollection menuItems, IContextMenu contextMenu, Collection<string> usedMenus, object tag)
        {
            foreach (ContextMenuItemConfiguration cmic in configurationItems)
            {
                // IncludeContextMenu and CommandName are read through Length, so the configuration
                // must supply non-null strings.
                if (cmic.IncludeContextMenu.Length > 0)
                {
                    if (contextMenuConfigurations != null &&
                        contextMenuConfigurations.ContainsKey(cmic.IncludeContextMenu))
                    {
                        // usedMenus holds only the menus on the current include path, so only a
                        // real loop throws the cyclic error.
                        if (!usedMenus.Contains(cmic.IncludeContextMenu))
                        {
                            ContextMenuConfiguration cmc = contextMenuConfigurations[cmic.IncludeContextMenu];

                            usedMenus.Add(cmic.IncludeContextMenu);
                            CreateItems(cmc.MenuItems, menuItems, contextMenu, usedMenus, tag);
                            // Popping after the recursion restores the path for the next sibling
                            // entry.
                            usedMenus.Remove(cmic.IncludeContextMenu);
                        }
                        else
                        {
                            string message = string.Format(CultureInfo.InvariantCulture, "Cyclic usages of context menu '{0}'!", cmic.IncludeContextMenu);
                            throw new GeneralSyritiaException(message);
                        }
                    }
                    else
                    {
                        // An unknown include is skipped with a warning, and the rest of the menu
                        // is still built.
                        Tracing.SyritiaUIFramework.TraceEvent(TraceEventType.Warning, 0, "Unknown context menu found: " + cmic.IncludeContextMenu);
                    }
                }
                else
                {
                    IContextMenuItem contextMenuItem = null;
                    // A named command item gets its text and state from the command manager
                    // through CreateMenuItem. Otherwise the configured DisplayName is put on a
                    // plain item.
                    if (cmic.CommandName.Length > 0)
                    {
                        contextMenuItem = contextMenu.CreateMenuItem(cmic.CommandName, tag);
                    }
                    else
                    {
                        contextMenuItem = contextMenu.CreateMenuItem();
                        contextMenuItem.DisplayName = cmic.DisplayName;
                    }

                    // The same usedMenus path is passed down, so includes inside sub items are
                    // still checked against the enclosing menus. Children are built before the
                    // item is added to its parent.
                    if ((cmic.MenuItems.Count > 0))
                    {
                        CreateItems(cmic.MenuItems, contextMenuItem.SubItems, contextMenu, usedMenus, tag);
                    }

                    menuItems.Add(contextMenuItem);
                }
            }
        }

        private WpfUIFramework framework;
        private Dictionary<string, ContextMenuConfiguration> contextMenuConfigurations;
        #endregion
    }
}
