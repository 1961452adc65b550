/*
 * Turns one abstract context menu item into WPF controls when a menu is displayed, and undoes that
 * wiring afterwards. CreateMenuItem picks a separator, a plain item or a command-backed item by
 * command type. Collection commands expand into one control per sub-command of the command found
 * for the focused window's context. Each command-backed control gets a RoutedCommand registered
 * with the framework and recorded in temporaryCommands, and WPF Click events are forwarded through
 * this object's Click event. CleanupAfterDisplay is meant to follow each display, to detach the
 * handler and unregister those commands.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Text;
using System.Windows.Controls;
using System.IO;
using Syritia.Components;
using Syritia.UIFramework;
using System.Windows.Media.Imaging;
using System.Globalization;
using System.Diagnostics;
using System.Windows.Input;
using Syritia.WpfCommon;
using System.Windows.Automation;

namespace Syritia.Internal.UIFramework
{
    internal class WpfContextMenuItem: ContextMenuItem
    {
        /// <summary>
        /// Width and height in WPF device-independent units for menu icons.
        /// </summary>
        private const double imageSize = 16.0;

        private WpfUIFramework framework;
        private MenuItem menuItem;
        /// <summary>
        /// Routed commands registered for this item, keyed by CommandInfo, so that
        /// CleanupAfterDisplay and a rebuild can unregister them.
        /// </summary>
        private Dictionary<CommandInfo, RoutedCommand> temporaryCommands;

        public WpfContextMenuItem(WpfUIFramework framework)
        {
            this.framework = framework;
            this.menuItem = null;
            this.temporaryCommands = new Dictionary<CommandInfo, RoutedCommand>();
        }

        public override event EventHandler Click;

        public override ContextMenuItemCollection CreateContextMenuItemCollection()
        {
            return new WpfContextMenuItemCollection();
        }

        /// <summary>
        /// Only the control made for this item itself is kept in menuItem. Returns null for
        /// separators and collection proxies, which add their controls straight into menuItems.
        /// </summary>
        public MenuItem CreateMenuItem(ItemCollection menuItems)
        {
            MenuItem menu = CreateMenuItem(menuItems, this.CommandInfo);
            menuItem = menu;
            return menu;
        }

        /// <summary>
        /// Setting Click to null drops every subscriber, so handlers must be attached again before
        /// a later display raises anything.
        /// </summary>
        public void CleanupAfterDisplay()
        {
            if (menuItem != null)
            {
                this.Click = null;
                menuItem.Click -= menuItem_Click;
            }

            if (temporaryCommands.Count > 0)
            {
                foreach (RoutedCommand command in temporaryCommands.Values)
                {
                    this.framework.UnregisterRoutedCommand(command);
                }
                temporaryCommands.Clear();
            }
        }

        #region private members
        private MenuItem CreateMenuItem(ItemCollection menuItems, CommandInfo commandInfo)
        {
            MenuItem menu = null;

            // A DisplayName of "-" marks a separator and takes precedence over any command.
            if (this.DisplayName == "-")
            {
                CreateSeparator(menuItems);
            }
            else if (commandInfo != null)
            {
                // Command types not listed leave menu null, so nothing is added for them.
                switch (commandInfo.CommandType)
                {
                    case CommandType.Modeless:
                    case CommandType.Resource:
                        menu = CreateStandardMenuItem(menuItems, commandInfo);
                        break;
                    case CommandType.CollectionProxy:
                        CreateCollectionProxyMenuItem(menuItems, commandInfo);
                        break;
                    case CommandType.CollectionParent:
                        menu = CreateCollectionParentMenuItem(menuItems, commandInfo);
                        break;
                }

                // Setup automation Id
                if (menu != null)
                {
                    // The fallback id uses the count after the control was added, so the third
                    // entry, separators included, gets "AID_MenuItem_3".
                    if (!string.IsNullOrEmpty(commandInfo.SystemName))
                    {
                        AutomationProperties.SetAutomationId(menu, "AID_MenuItem_" + commandInfo.SystemName);
                    }
                    else
                    {
                        AutomationProperties.SetAutomationId(menu, "AID_MenuItem_" + menuItems.Count);
                    }
                }
            }
            else
            {
                menu = CreateStandardMenuItem(menuItems);
                // Setup automation Id
                if (menu != null)
                {
                    AutomationProperties.SetAutomationId(menu, "AID_MenuItem_" + menuItems.Count);
                }
            }
            return menu;
        }

        private static void CreateSeparator(ItemCollection menuItems)
        {
            menuItems.Add(new Separator());
        }

        /// <summary>
        /// A plain item takes its enabled and checked state from the item's own Status. With no
        /// command attached, only Click acts.
        /// </summary>
        private MenuItem CreateStandardMenuItem(ItemCollection menuItems)
        {
            MenuItem menu = new MenuItem();
            menu.Header = GetDisplayName(this.DisplayName);
            menu.Icon = GetImage(this.ImageUri);
            menu.IsEnabled = GetState(this.Status, CommandStates.Enabled);
            menu.IsChecked = GetState(this.Status, CommandStates.Toggle);
            menu.Command = null;
            menu.Click += menuItem_Click;
            menuItems.Add(menu);
            return menu;
        }

        /// <summary>
        /// IsEnabled is not set here, because with a Command attached WPF takes the enabled state
        /// from the command's CanExecute. The checked state is read once, for the focused window's
        /// context, when the control is built.
        /// </summary>
        private MenuItem CreateStandardMenuItem(ItemCollection menuItems, global::Syritia.UIFramework.CommandInfo commandInfo)
        {
            MenuItem menu = new MenuItem();
            menu.Header = GetDisplayName(commandInfo.DisplayName);
            menu.Icon = GetImage(commandInfo.SmallImageUri);
            menu.IsChecked = GetState(GetCommandStates(commandInfo), CommandStates.Toggle);
            menu.Command = GetCommand(commandInfo);
            menu.Click += menuItem_Click;
            menuItems.Add(menu);
            return menu;
        }

        private void CreateCollectionProxyMenuItem(ItemCollection menuItems, CommandInfo commandInfo)
        {
            // A proxy has no control of its own, and its sub-commands appear at the proxy's place
            // in the parent list.
            CreateCollectionMenuItems(menuItems, GetCollectionCommandForCurrentContext(commandInfo));
        }

        private MenuItem CreateCollectionParentMenuItem(ItemCollection menuItems, CommandInfo commandInfo)
        {
            // A parent adds its own control first and nests the sub-commands inside it.
            MenuItem menu = CreateStandardMenuItem(menuItems, commandInfo);
            CreateCollectionMenuItems(menu.Items, GetCollectionCommandForCurrentContext(commandInfo));
            return menu;
        }

        private void CreateCollectionMenuItems(ItemCollection menuItems, CollectionCommand collectionCommand)
        {
            // The value is null when the context's command is not a CollectionCommand, and then
            // nothing is added.
            if (collectionCommand == null)
            {
                return;
            }

            foreach (CommandInfo info in collectionCommand.SubCommandInfos)
            {
                if (info.DisplayName == "-")
                {
                    CreateSeparator(menuItems);
                }
                else
                {
                    // Going through CreateMenuItem lets a sub-command itself be a proxy or a
                    // parent collection.
                    CreateMenuItem(menuItems, info);
                }
            }
            // Trims the whole target collection, which for a proxy includes entries added before
            // it.
            TrimSeparators(menuItems);
        }

        private static object GetImage(string imageUri)
        {
            if (string.IsNullOrEmpty(imageUri))
            {
                return null;
            }

            // A missing resource reported as IOException is traced as a warning, and the item is
            // shown without an icon.
            try
            {
                BitmapImage bitmapResource = new BitmapImage(new Uri(imageUri, UriKind.RelativeOrAbsolute));
                Image image = new Image();
                image.Source = bitmapResource;
                image.Width = imageSize;
                image.Height = imageSize;

                return image;
            }
            catch (IOException)
            {
                Tracing.SyritiaUIFramework.TraceEvent(TraceEventType.Warning, 0, string.Format(CultureInfo.InvariantCulture, "The resource '{0}' was not found.", imageUri));
            }
            return null;
        }

        private object GetDisplayName(string rawDisplayName)
        {
            // The raw name is passed through the common resource service for the current UI
            // culture before the marker swap, so "&Open" becomes "_Open".
            string displayName = this.framework.CommonResourceService.GetString(rawDisplayName, CultureInfo.CurrentUICulture);

            // WPF marks access keys with _ instead of &
            return displayName.Replace('&', '_');
        }

        /// <summary>
        /// True when any bit of state is set, so Enabled|Toggle tested for Toggle gives true.
        /// </summary>
        private static bool GetState(CommandStates commandStates, CommandStates state)
        {
            return (commandStates & state) > 0;
        }

        /// <summary>
        /// If an earlier build already registered a command for this CommandInfo, that one is
        /// unregistered first, which leaves at most one live registration per CommandInfo. The
        /// item's current Tag is bound into the new command.
        /// </summary>
        private ICommand GetCommand(global::Syritia.UIFramework.CommandInfo commandInfo)
        {
            if (commandInfo == null)
            {
                return null;
            }

            RoutedCommand temporaryCommand = null;
            if (temporaryCommands.TryGetValue(commandInfo, out temporaryCommand))
            {
                this.framework.UnregisterRoutedCommand(temporaryCommand);
            }

            RoutedCommand newTemporaryCommand = this.framework.RegisterRoutedCommand(commandInfo, Tag);
            temporaryCommands[commandInfo] = newTemporaryCommand;

            return newTemporaryCommand;
        }

        private CommandStates GetCommandStates(CommandInfo commandInfo)
        {
            string context = string.Empty;
            object window = null;
            string submenu = null;

            // The submenu value is not used, while context and window feed the state query.
            this.framework.GetFocusedWindowContext(out context, out window, out submenu);

            return commandInfo.GetCommandState(context, window, Tag);
        }

        private CollectionCommand GetCollectionCommandForCurrentContext(CommandInfo commandInfo)
        {
            string context = "";
            object window = null;
            string submenu = null;

            // Only the context string is used to pick the command.
            this.framework.GetFocusedWindowContext(out context, out window, out submenu);

            return commandInfo.GetCommandForContext(context) as CollectionCommand;
        }

        /// <summary>
        /// Walks backwards, so RemoveAt never shifts an index still to be visited, then drops a
        /// leading and a trailing separator. Example: [Sep, A, Sep, Sep, B, Sep] loses index 3 to
        /// give [Sep, A, Sep, B, Sep], then becomes [A, Sep, B].
        /// </summary>
        private static void TrimSeparators(ItemCollection items)
        {
            for(int i = (items.Count - 1); i > 0 ; i--)
            {
                if ((items[i] is Separator) && (items[i - 1] is Separator))
                {
                    items.RemoveAt(i);
                }
            }

            if ((items.Count > 0) && (items[0] is Separator))
            {
                items.RemoveAt(0);
            }

            if ((items.Count > 0) && (items[items.Count - 1] is Separator))
            {
                items.RemoveAt(items.Count - 1);
            }
        }

        /// <summary>
        /// Forwards the WPF click with this item as the sender.
        /// </summary>
        private void menuItem_Click(object sender, RoutedEventArgs e)
        {
            if (this.Click != null)
            {
                this.Click(this, e);
            }
        }
        #endregion
    }
}
