/*
 * Builds context menus from the "Syritia.UIFramework.ContextMenus" configuration section. The
 * constructor gets the configuration service from the framework's site and runs the raw menus
 * through ContextMenuMergeManager. It then indexes the merged result by SystemName. GetContextMenu
 * creates a menu from the framework and fills it recursively from that index, splicing included
 * menus in place and throwing on include cycles.
 */
using System;
using System.Collections;
using Syritia.UIFramework;
using Syritia.Components;
using static Syritia.Internal.StandardUI.Tracing;
using System.Diagnostics;

namespace Syritia.UIFramework.Implementation {
	/// <summary>
	/// This class is used for creating context menus out of the configuration.
	///</summary>
	internal class ContextMenuManager : ISyritiaContextMenuManager2 {
		private Framework framework;
		/// <summary>
		/// Maps SystemName to merged configuration; stays null when the section is absent, which
		/// every lookup checks before use.
		/// </summary>
		private Hashtable contextMenuList;
		
		public ContextMenuManager(Framework framework) {
			this.framework = framework;
			
			ContextMenuConfiguration[] contextMenuConfigurations = GetMergedContextMenuConfigurations();
						
			if (contextMenuConfigurations != null) {
				contextMenuList = new Hashtable(contextMenuConfigurations.Length);
								
				foreach (ContextMenuConfiguration contextMenuConfiguration in contextMenuConfigurations) {
					// Indexer assignment, so a duplicate SystemName replaces the earlier entry
					// instead of throwing as Add would.
					contextMenuList[contextMenuConfiguration.SystemName] = contextMenuConfiguration;
				}			
			}
		}

		private ContextMenuConfiguration[] GetMergedContextMenuConfigurations() {
			ContextMenuConfiguration[] rawContextMenusConfigurations = 
				(ContextMenuConfiguration[])((ISyritiaConfigurationService)framework.Site.GetService(typeof(ISyritiaConfigurationService))).ReadConfiguration("Syritia.UIFramework.ContextMenus"); 
			
			if (rawContextMenusConfigurations != null) {
				ContextMenuMergeManager contextMenuMergeManager = new ContextMenuMergeManager(rawContextMenusConfigurations);
				return contextMenuMergeManager.GetMergedConfiguration();
			}
			return null;
		}

		#region IContextMenuManager2 Members

		/// <summary>
		/// Gets a context menu instance defined by the <paramref name="systemName"/>.
		///</summary>
		public ISyritiaContextMenu2 GetContextMenu(string systemName, object tag) {			
			ISyritiaContextMenu2 contextMenu = null;
			
			// A menu is created on every call, so an unknown name or missing configuration still
			// yields an empty menu rather than null.
			contextMenu = framework.CreateContextMenu();
			
			if (contextMenuList != null && contextMenuList.Contains(systemName)) {
				ContextMenuConfiguration contextMenuDescription = (ContextMenuConfiguration)contextMenuList[systemName];
				// Holds the chain of menus being expanded, seeded with the requested one so that a
				// menu including itself is detected as a cycle.
				ArrayList usedMenus = new ArrayList();
				usedMenus.Add(systemName);
				this.createItems(contextMenuDescription.MenuItems, contextMenu.Items, contextMenu, usedMenus, tag);
			}

			return contextMenu;
		}
		
		/// <summary>
		/// Creates menu items with all subitems, includes include context menus.
		///</summary>
		private void createItems(ContextMenuItemCollectionConfiguration configurationItems, ISyritiaContextMenuItemCollection menuItems, ISyritiaContextMenu2 contextMenu, ArrayList usedMenus, object tag) {			
			foreach (ContextMenuItemConfiguration menuItemConfiguration in configurationItems) {
				// An include entry adds no item of its own: the included menu's items go straight
				// into the current collection at this position.
				if (menuItemConfiguration.IncludeContextMenu.Length != 0) {
					if (contextMenuList != null && contextMenuList.Contains(menuItemConfiguration.IncludeContextMenu)) {
						//cyclic structures should be taken into consideration!
						if (!usedMenus.Contains(menuItemConfiguration.IncludeContextMenu)) {
							ContextMenuConfiguration contextMenuDescription = (ContextMenuConfiguration)contextMenuList[menuItemConfiguration.IncludeContextMenu];
							// Added before recursing and removed after, so the list holds only the
							// current include path; two siblings may include the same menu.
							// Example: A includes B and B includes A gives [A, B], then A is found
							// and the exception is thrown.
							usedMenus.Add(menuItemConfiguration.IncludeContextMenu);
							this.createItems(contextMenuDescription.MenuItems, menuItems, contextMenu, usedMenus, tag);
							usedMenus.Remove(menuItemConfiguration.IncludeContextMenu);
						} else {
							//Cyclic context menu!
							throw new GeneralSyritiaException(string.Format("Cyclic usages of context menu '{0}'!", menuItemConfiguration.IncludeContextMenu));
						}
					} else {
						// Unknown include names are logged and skipped instead of failing the
						// whole menu.
						SyritiaStandardUI.TraceEvent(TraceEventType.Warning, 0, "Unknown context menu found: " + menuItemConfiguration.IncludeContextMenu);
					}
				} else {
					ISyritiaContextMenuItem menuItem = null;
					// A command name gives an item bound to that command with the caller's tag;
					// otherwise a plain item showing DisplayName.
					if (menuItemConfiguration.CommandName.Length != 0) {
						menuItem = contextMenu.CreateMenuItem(menuItemConfiguration.CommandName, tag);
					} else {
						menuItem = contextMenu.CreateMenuItem();
						menuItem.DisplayName = menuItemConfiguration.DisplayName;
					}
					
					if (menuItemConfiguration.MenuItems.Count > 0) {
						// Subitems are filled before the item is added to its collection, sharing
						// the same include path.
						this.createItems(menuItemConfiguration.MenuItems, menuItem.SubItems, contextMenu, usedMenus, tag);
					}
				        
					menuItems.Add(menuItem);
				}
			}
		}
		#endregion
		
		#region IContextMenuManager2 Members

		/// <summary>
		/// Explicit members forward to the public method; overloads without a tag pass null, and
		/// the parameterless one looks up string.Empty.
		/// </summary>
		ISyritiaContextMenu2 ISyritiaContextMenuManager2.GetContextMenu(string systemName, object tag) {
			return this.GetContextMenu(systemName, tag);
		}
		
		ISyritiaContextMenu2 ISyritiaContextMenuManager2.GetContextMenu(string systemName) {
			return this.GetContextMenu(systemName, null);
		}

		ISyritiaContextMenu2 ISyritiaContextMenuManager2.GetContextMenu() {
			return this.GetContextMenu(string.Empty, null);
		}
		#endregion

	}
}
