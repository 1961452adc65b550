/*
 * Checks how the menu, toolbar and context menu configurations of several components merge into
 * one. MenuConfigurationReader reads the menus through an ISyritiaConfigurationService, here a
 * stub that hands out one object under "Syritia.UIFramework.Menu" and ignores writes. The toolbar
 * and context menu merge managers take their configurations directly. Small builders make the item
 * trees, and the expectations show the rules: columns and sub-menus of one name join,
 * "File@Second" joins "File", menu and context menu items with a merge order come ahead of those
 * without, a repeated command appears once, and separators are kept.
 */
extern alias WpfUI;

namespace Syritia.Tests.Wpf
{
    using System.Linq;
    using Syritia.Components;
    using Syritia.Internal.UIFramework;
    using WpfUI::Syritia.UIFramework;
    using Xunit;

    /// <summary>
    /// The merge of the menus, toolbars and context menus that the components' configurations define.
    /// </summary>
    public class MenuMergeTests
    {
        private sealed class Configuration : ISyritiaConfigurationService
        {
            /// <summary>
            /// Returned for the menu section; the tests pass an array of MenuConfiguration or null.
            /// </summary>
            private readonly object data;

            public Configuration(object data)
            {
                this.data = data;
            }

            public ISyritiaConfigSectionList Sections
            {
                get { return null; }
            }

            public object ReadConfiguration(string sectionName)
            {
                // Only the menu section has data; any other name reads as null.
                return sectionName == "Syritia.UIFramework.Menu" ? this.data : null;
            }

            /// <summary>
            /// Writes are ignored, so reads never see changes.
            /// </summary>
            public void WriteConfiguration(string sectionName, SyritiaComponentConfiguration configurationData)
            {
            }

            public void WriteConfiguration(string sectionName, SyritiaComponentConfigurationListItem[] configurationData)
            {
            }

            public void ResetUserSection(string sectionName)
            {
            }
        }

        /// <summary>
        /// Columns and sub-menus are built with an empty command name, so Names reports them by
        /// display name.
        /// </summary>
        private static MenuItemConfiguration Item(string displayName, string commandName = "", int mergeOrder = 0, params MenuItemConfiguration[] items)
        {
            var item = new MenuItemConfiguration { DisplayName = displayName, CommandName = commandName, MergeOrder = mergeOrder };
            item.MenuItems.AddRange(items);
            return item;
        }

        private static MenuConfiguration Menu(params MenuItemConfiguration[] columns)
        {
            var menu = new MenuConfiguration();
            menu.MenuItems.AddRange(columns);
            return menu;
        }

        /// <summary>
        /// Lists an item's children by command name, or by display name where the command is empty,
        /// as for separators "-" and sub-menus.
        /// </summary>
        private static string[] Names(MenuItemConfiguration item)
        {
            return item.MenuItems.Select(child => string.IsNullOrEmpty(child.CommandName) ? child.DisplayName : child.CommandName).ToArray();
        }

        [Fact]
        public void MenusOfTheComponentsMergeIntoOneMainMenu()
        {
            MenuConfiguration first = Menu(Item("File", "", 0, Item("Open", "File.OpenFile"), Item("Exit", "File.Exit")));
            MenuConfiguration second = Menu(
                Item("Edit", "", 0, Item("Cut", "Edit.Cut")),
                Item("File@Second", "", 0, Item("Save", "File.Save", 150), Item("-"), Item("Exit", "File.Exit")));

            // The two components' menus arrive as one array under the menu section.
            MenuConfiguration merged = new MenuConfigurationReader().GetMergedMenuConfiguration(new Configuration(new[] { first, second }));

            // Columns keep the order in which they first appear, and "File@Second" adds no column
            // of its own.
            Assert.Equal(new[] { "File", "Edit" }, merged.MenuItems.Select(column => column.DisplayName).ToArray());
            // Save, the only item with a merge order (150), comes first; the second menu's
            // separator stays, and "File.Exit" appears once.
            Assert.Equal(new[] { "File.Save", "-", "File.OpenFile", "File.Exit" }, Names(merged.MenuItems[0]));
            Assert.Equal(new[] { "Edit.Cut" }, Names(merged.MenuItems[1]));
        }

        [Fact]
        public void SubMenusOfTheSameNameMergeAndOrderedItemsComeFirst()
        {
            MenuConfiguration first = Menu(Item("Tools", "", 0, Item("Import", "", 0, Item("Csv", "Import.Csv")), Item("Options", "Tools.Options")));
            MenuConfiguration second = Menu(Item("Tools", "", 0, Item("Import", "", 0, Item("Xml", "Import.Xml", 5)), Item("Check", "Tools.Check", 10)));

            // Both menus have a single "Tools" column, so one merged column results.
            MenuItemConfiguration tools = new MenuConfigurationReader().GetMergedMenuConfiguration(new Configuration(new[] { first, second })).MenuItems.Single();

            // Check (10) comes ahead of the unordered Import and Options, and the two Import
            // sub-menus become one.
            Assert.Equal(new[] { "Tools.Check", "Import", "Tools.Options" }, Names(tools));
            // Inside the merged Import, Xml (5) precedes Csv, which has no order.
            Assert.Equal(new[] { "Import.Xml", "Import.Csv" }, Names(tools.MenuItems[1]));
        }

        [Fact]
        public void WithoutMenusTheMainMenuIsEmpty()
        {
            // A null menu section gives an empty merged menu instead of an error.
            Assert.Empty(new MenuConfigurationReader().GetMergedMenuConfiguration(new Configuration(null)).MenuItems);
        }

        private static ToolbarConfiguration Toolbar(string systemName, params ToolbarButtonConfiguration[] buttons)
        {
            // The display name copies the system name.
            return new ToolbarConfiguration { SystemName = systemName, DisplayName = systemName, Buttons = buttons.ToList() };
        }

        private static ToolbarButtonConfiguration Button(string commandName, int mergeOrder = 0)
        {
            return new ToolbarButtonConfiguration { CommandName = commandName, MergeOrder = mergeOrder };
        }

        [Fact]
        public void ToolbarsOfTheSameNameMergeByMergeOrderWithoutDuplicates()
        {
            ToolbarConfiguration[] merged = new ToolBarMergeManager(new[]
            {
                Toolbar("Standard", Button("File.OpenFile"), Button("File.Save")),
                Toolbar("Debug", Button("Debug.Start")),
                Toolbar("Standard", Button("File.Print", 1500), Button("File.Save"), Button("-"), Button("-")),
            }).GetMergedConfiguration();

            // Toolbars keep the order in which their names first appear, with the two "Standard"
            // ones joined.
            Assert.Equal(new[] { "Standard", "Debug" }, merged.Select(toolbar => toolbar.SystemName).ToArray());
            // The second "File.Save" is dropped but both separators stay; Print, with merge order
            // 1500, lands after OpenFile and before Save.
            Assert.Equal(new[] { "File.OpenFile", "File.Print", "File.Save", "-", "-" }, merged[0].Buttons.Select(button => button.CommandName).ToArray());
            Assert.Equal(new[] { "Debug.Start" }, merged[1].Buttons.Select(button => button.CommandName).ToArray());
        }

        private static ContextMenuItemConfiguration ContextItem(string commandName, int mergeOrder, params ContextMenuItemConfiguration[] items)
        {
            // DisplayName repeats the command name, so sub-menus such as "More" are reported by
            // CommandName too.
            var item = new ContextMenuItemConfiguration { CommandName = commandName, DisplayName = commandName, MergeOrder = mergeOrder };
            item.MenuItems.AddRange(items);
            return item;
        }

        private static ContextMenuConfiguration ContextMenu(string systemName, params ContextMenuItemConfiguration[] items)
        {
            var menu = new ContextMenuConfiguration { SystemName = systemName };
            menu.MenuItems.AddRange(items);
            return menu;
        }

        [Fact]
        public void ContextMenusOfTheSameNameMergeWithTheirSubMenus()
        {
            ContextMenuConfiguration[] merged = new ContextMenuMergeManager(new[]
            {
                ContextMenu("Editor", ContextItem("Edit.Cut", 10), ContextItem("Edit.Copy", 20), ContextItem("More", 0, ContextItem("A", 1))),
                ContextMenu("Editor", ContextItem("Edit.Paste", 15), ContextItem("More", 0, ContextItem("B", 2))),
            }).GetMergedConfiguration();

            ContextMenuConfiguration editor = Assert.Single(merged);
            // Items follow merge orders 10, 15 and 20, and More, with order 0, comes last.
            Assert.Equal(new[] { "Edit.Cut", "Edit.Paste", "Edit.Copy", "More" }, editor.MenuItems.Select(item => item.CommandName).ToArray());
            // The two "More" sub-menus join, with A (1) before B (2).
            Assert.Equal(new[] { "A", "B" }, editor.MenuItems[3].MenuItems.Select(item => item.CommandName).ToArray());
        }
    }
}
