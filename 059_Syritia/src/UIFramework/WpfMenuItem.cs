namespace Syritia.UIFramework
{
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Windows;
    using System.Windows.Automation;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media.Imaging;
    using Syritia.Components;
    using Syritia.Internal.UIFramework;

    /// <summary>
    /// Menu item whose Clone copies only the header, icon, command and tag. The icon object is
    /// shared, not duplicated.
    /// </summary>
    public class WpfMenuItem : System.Windows.Controls.MenuItem
    {
        public WpfMenuItem Clone()
        {
            WpfMenuItem clone = new WpfMenuItem();
            clone.Header = Header;
            clone.Icon = Icon;

            clone.Command = Command;
            clone.Tag = Tag;

            return clone;
        }
    }

    /// <summary>
    /// Parent menu that rebuilds its children every time it opens, expanding collection commands
    /// into temporary routed commands.
    /// </summary>
    public class WpfParentMenuItem : WpfMenuItem
    {
        const double imageSize = 16.0;

        private WpfUIFramework uiFramework;
        private ICommonResourceService commonResourceService;

        /// <summary>
        /// Snapshot of the children taken at EndInit; each rebuild starts from this list, not from
        /// the current Items.
        /// </summary>
        private List<Control> originalMenuItems;

        private List<RoutedCommand> temporaryCommands;

        public WpfParentMenuItem(ICommonResourceService commonResourceService, WpfUIFramework uiFramework)
        {
            this.commonResourceService = commonResourceService;
            this.uiFramework = uiFramework;
            this.originalMenuItems = new List<Control>();
            this.temporaryCommands = new List<RoutedCommand>();
        }

        protected override void OnSubmenuOpened(RoutedEventArgs e)
        {
            // Restoring first unregisters the commands created on the previous open, so temporary
            // commands do not accumulate.
            this.RestoreOriginalItems();
            this.RebuildMenuItemCollection();

            if (this.Items.Count == 0)
            {
                // An empty rebuilt menu is closed immediately rather than shown as a blank popup.
                this.IsSubmenuOpen = false;
            }
        }


        /// <remarks>
        /// After the tree of WpfMenuItems has been set (all items and submenu items),
        /// EndInit is called - at this point we backup the original item tree
        /// </remarks>
        public override void EndInit()
        {
            base.EndInit();
            this.BackupOriginalItems();
        }

        private void BackupOriginalItems()
        {
            this.originalMenuItems.Clear();
            // Cast throws if a child is not a Control; the children built by MenuManager are menu
            // items or separators.
            this.originalMenuItems.AddRange(this.Items.Cast<Control>());
        }

        private void RestoreOriginalItems()
        {
            // If the backup is empty, the current items are left as they are.
            if (this.originalMenuItems.Count > 0)
            {
                this.Items.Clear();
                foreach (var item in this.originalMenuItems)
                {
                    this.Items.Add(item);
                }
            }

            this.UnregisterAllTemporaryCommands();
        }

        /// <summary>
        /// This method creates a new collection based on the original item tree
        /// </summary>
        private void RebuildMenuItemCollection()
        {
            // Clears the items again because RebuildMenuItemCollection fills them from
            // originalMenuItems, not from what RestoreOriginalItems put back.
            this.Items.Clear();

            var menuDataItem = this.Tag as MenuDataItem;
            // When this item is itself a collection, its placeholder child is discarded and
            // replaced by one entry per sub-command.
            if (menuDataItem != null && menuDataItem.CommandInfo != null && menuDataItem.CommandInfo.CommandType == CommandType.CollectionCommand)
            {
                // a CollectionCommand simply is still associated with no specific command and the parent menus
                // are generated using a proxy command (CollectionCommand)
                this.ReplaceCollectionProxyCommand(menuDataItem);
            }
            else
            {
                // for all items check the type of the corresponding command and either keep the original
                // menu item or replace it accordingly
                foreach (var item in this.originalMenuItems)
                {
                    var menuItem = item as WpfMenuItem;

                    if (menuItem != null)
                    {
                        var childMenuDataItem = item.Tag as MenuDataItem;

                        if (childMenuDataItem != null && childMenuDataItem.CommandInfo != null)
                        {
                            switch (childMenuDataItem.CommandInfo.CommandType)
                            {
                                case CommandType.DelegateCommand:
                                case CommandType.CollectionCommand:
                                case CommandType.UICommand:
                                    // just use the original menu
                                    this.Items.Add(item);
                                    break;

                                // Command types not listed in this switch are dropped from the
                                // rebuilt menu.
                                case CommandType.CollectionItemCommand:
                                    // replace the proxy command with the actual menu(s)
                                    this.ReplaceCollectionProxyCommand(childMenuDataItem);
                                    break;
                            }
                        }
                        else
                        {
                            // just .e.g a " - ", just use the original menu
                            this.Items.Add(item);
                        }
                    }
                    else
                    {
                        // no WpfMenuItem - just add the item
                        this.Items.Add(item);
                    }
                }
            }

            MenuManager.TrimSeparators(this.Items);
            this.SetCheckedState();
        }

        private void SetCheckedState()
        {
            string context = "";
            object executer = null;

            // With no focused window, the context is empty and the executer is null when querying
            // the state.
            var focusedWindow = this.uiFramework.FocusedFrameworkWindow;
            if (focusedWindow != null)
            {
                context = focusedWindow.WindowContext;

                // a command executer may be a component - closing that component
                // would release the associated toolbar and toolbar item and all
                // commands associated with this toolbar - thus a released toolbar
                // item would result in a disabled command
                executer = focusedWindow.GetService<ICommandExecuter>();

                if (executer == null)
                {
                    executer = focusedWindow.Control;
                }
            }

            foreach (MenuItem item in this.Items.OfType<MenuItem>())
            {
                var childMenuDataItem = item.Tag as MenuDataItem;
                if (childMenuDataItem != null && childMenuDataItem.CommandInfo != null && childMenuDataItem.CommandInfo.IsAvailable(context))
                {
                    var commandForContext = childMenuDataItem.CommandInfo.GetCommandForContext(context);
                    var state = commandForContext.GetCommandState(executer);
                    // Only the Checked flag is used here; other state flags do not affect the menu
                    // item.
                    var isChecked = ((state & CommandStates.Checked) == CommandStates.Checked);
                    item.IsChecked = isChecked;
                }
            }
        }

        /// <summary>
        /// replaces this parent menu's child menu items (there is only one CollectionCommand as child)
        /// by a child menu item for each CommandInfo in the CollectionCommand's SubCommandInfos
        /// the new child menu items don't act as parents but provide a RoutedCommand instead of the
        /// CollectionCommand proxy
        /// </summary>
        private void ReplaceCollectionProxyCommand(MenuDataItem menuDataItem)
        {
            var collectionCommand = menuDataItem.CommandInfo.Command as CollectionCommand;
            // Throws if the command is not a CollectionCommand.
            foreach (CommandInfo commandInfo in collectionCommand.SubCommandInfos)
            {
                // A display name of "-" marks a separator entry.
                if (commandInfo.DisplayName == "-")
                {
                    this.Items.Add(new System.Windows.Controls.Separator());
                }
                else
                {
                    var routedCommand = this.RegisterTemporaryCommand(commandInfo);
                    // The display name serves as both the resource key and the fallback text.
                    var headerText = this.commonResourceService.GetString(commandInfo.DisplayName, commandInfo.DisplayName, CultureInfo.CurrentUICulture);
                    WpfMenuItem menuItem = new WpfMenuItem();
                    // Converts '&' mnemonics to the WPF '_' access key form.
                    menuItem.Header = headerText.Replace('&', '_');
                    menuItem.Command = routedCommand;
                    // Tags each generated entry with its own data item, so SetCheckedState can
                    // query its state like a static item.
                    menuItem.Tag = new MenuDataItem(commandInfo);

                    if (!string.IsNullOrEmpty(commandInfo.SmallImageUri))
                    {
                        try
                        {
                            BitmapImage iconSource = new BitmapImage(new System.Uri(commandInfo.SmallImageUri, System.UriKind.RelativeOrAbsolute));
                            menuItem.Icon = new Image { Source = iconSource, Width = imageSize, Height = imageSize };
                        }
                        catch(IOException)
                        {
                        }
                    }

                    AutomationProperties.SetAutomationId(menuItem, "AID_MenuItem_" + commandInfo.SystemName);

                    this.Items.Add(menuItem);
                }
            }
        }

        private RoutedCommand RegisterTemporaryCommand(CommandInfo commandInfo)
        {
            // Each registration is tracked so it is unregistered when the menu is next opened.
            RoutedCommand command = this.uiFramework.RegisterRoutedCommand(commandInfo, null);
            this.temporaryCommands.Add(command);
            return command;
        }

        private void UnregisterAllTemporaryCommands()
        {
            if (this.temporaryCommands.Count > 0)
            {
                foreach (var command in this.temporaryCommands)
                {
                    this.uiFramework.UnregisterRoutedCommand(command);
                }

                this.temporaryCommands.Clear();
            }
        }
    }
}
