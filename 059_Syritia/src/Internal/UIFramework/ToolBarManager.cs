/*
 * Builds WPF toolbars from the UI framework's toolbar data items, shows the right subset for each
 * workspace, and keeps per-control user choices such as the selected subitem of a split button.
 * CreateToolBarsFromConfiguration first merges stored user settings into memory. It then builds
 * one ToolBar per data item, caches it by system name and records which control names exist.
 * ShowWorkspaceToolBars later puts the cached toolbars into the tray, ordered by merge order.
 * Drop-down menus are filled when they open and emptied when they close, and a click records the
 * chosen subitem in memory. SaveToolbarControlUserConfigurations writes those settings back,
 * keeping only names recorded during creation.
 */
namespace Syritia.Internal.UIFramework
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Linq;
	using System.Windows;
	using System.Windows.Automation;
	using System.Windows.Controls;
	using System.Windows.Data;
	using System.Windows.Input;
	using System.Windows.Threading;
	using Syritia.Components;
	using Syritia.UIFramework;
	using Syritia.WpfCommon;

	/// <summary>
	/// Owns the toolbars of one main window; the configuration service and the lookups read from it
	/// are resolved on first use and then cached in the fields below.
	/// </summary>
	internal class ToolBarManager
	{
		#region Private Members

		/// <summary>
		/// Stays null until the ConfigurationService property first gets a non-null service from
		/// the component framework.
		/// </summary>
		private ISyritiaConfigurationService configurationService = null;

		/// <summary>
		/// Maps a toolbar system name to its image edge length; built once on the first read of
		/// ToolBarImageSizes, and stays null until then.
		/// </summary>
		private IDictionary<string, int> toolBarImageSizes = null;
		/// <summary>
		/// Groups toolbar availability entries by workspace system name; built once on the first
		/// read of ToolBarAvailability.
		/// </summary>
		private ILookup<string, ToolbarAvailabilityConfiguration> toolBarAvailability = null;
		/// <summary>
		/// Keyed by the system name of the toolbar data item; emptied and refilled by each
		/// CreateToolBarsFromConfiguration call.
		/// </summary>
		private IDictionary<string, ToolBar> toolBars = new Dictionary<string, ToolBar>();

		/// <summary>
		/// Maps a control system name to its value pairs, for example "A" -&gt; {
		/// "SelectedCommandName" -&gt; "B" }; loaded from configuration, changed by menu clicks,
		/// and written out on save.
		/// </summary>
		private Dictionary<string, Dictionary<string, string>> userConfiguration = new Dictionary<string, Dictionary<string, string>>();
		/// <summary>
		/// Names of the controls that were actually created, used as the filter when saving;
		/// entries are only ever added, so they build up over repeated
		/// CreateToolBarsFromConfiguration calls.
		/// </summary>
		private HashSet<string> toolBarControlSystemNames = new HashSet<string>();

		/// <summary>
		/// One converter instance is shared by every tooltip MultiBinding this manager creates.
		/// </summary>
		private TooltipConverter tooltipConverter = new TooltipConverter();

		#endregion

		#region Construction

		/// <summary>
		/// Throws ArgumentNullException when no main window is given, because every public method
		/// reads the tray and data items through it.
		/// </summary>
		internal ToolBarManager(ToolBarMainWindow mainWindow)
		{
			if (mainWindow == null)
			{
				throw new ArgumentNullException("mainWindow");
			}

			this.MainWindow = mainWindow;
		}

		#endregion

		#region Properties

		private ToolBarMainWindow MainWindow { get; set; }

		#endregion

		#region Public API

		/// <summary>
		/// Builds and caches the toolbars but does not put them in the tray; that is left to
		/// ShowWorkspaceToolBars. User settings are loaded before any control is built so that
		/// split buttons can restore their saved subitem while they are created.
		/// </summary>
		public void CreateToolBarsFromConfiguration()
		{
			ObservableCollection<ToolBarDataItem> toolBarDataItems = this.MainWindow.UIFramework.ToolBarDataItems;
			ToolBarTray toolBarTray = this.MainWindow.ToolBarTray;
			// Locking the tray stops the user from dragging toolbars between bands, so the band
			// order set in ShowWorkspaceToolBars stays as configured.
			toolBarTray.IsLocked = true;

			this.toolBars.Clear();

			// Load toolbar control user configurations
			LoadToolbarControlUserConfigurations();

			foreach (ToolBarDataItem toolBarDataItem in toolBarDataItems)
			{
				ToolBar toolBar = new ToolBar();
				toolBar.Tag = toolBarDataItem;
				AutomationProperties.SetAutomationId(toolBar, "AID_ToolBar_" + toolBarDataItem.SystemName);

				// Whenever a toolbar takes keyboard focus, focus is sent straight back to the main
				// window, so keyboard input stays with the window rather than the toolbar.
				toolBar.GotKeyboardFocus += new KeyboardFocusChangedEventHandler((sender, e) => { this.MainWindow.Focus(); });

				// Create a control for each toolbar item type
				foreach (ToolBarControlDataItem toolBarControlDataItem in toolBarDataItem.Controls)
				{
					// Only the first type test that matches builds a control. An item that matches
					// none of these types adds no control, but it can still have its name recorded
					// below.
					if (toolBarControlDataItem is ToolBarSplitButtonDataItem)
					{
						// Split buttons (DropDownButton)
						CreateToolBarSplitButton(toolBar, toolBarDataItem, toolBarControlDataItem as ToolBarSplitButtonDataItem);
					}
					else if (toolBarControlDataItem is ToolBarMenuButtonDataItem)
					{
						// Menu buttons (ToolBarMenuButton)
						CreateToolBarMenuButton(toolBar, toolBarDataItem, toolBarControlDataItem as ToolBarMenuButtonDataItem);
					}
					else if (toolBarControlDataItem is ToolBarToggleButtonDataItem)
					{
						// Toggle buttons (CheckBox)
						CreateToolBarToggleButton(toolBar, toolBarDataItem, toolBarControlDataItem as ToolBarToggleButtonDataItem);
					}
					else if (toolBarControlDataItem is ToolBarButtonDataItem)
					{
						// Normal buttons (Button)
						CreateToolBarButton(toolBar, toolBarDataItem, toolBarControlDataItem as ToolBarButtonDataItem);
					}
					else if (toolBarControlDataItem is ToolBarSeparatorDataItem)
					{
						// Separators
						CreateToolBarSeparator(toolBar);
					}

					// Add command original name to toolBarControlSystemNames
					if (toolBarControlDataItem is ToolBarSplitButtonDataItem)
					{
						// Split buttons are recorded under the OriginalName of their collection
						// command, which is the same key used to load and save their selected
						// subitem, not under the item's own SystemName.
						ToolBarSplitButtonDataItem splitButtonDataItem = toolBarControlDataItem as ToolBarSplitButtonDataItem;
						CollectionCommand cmd = splitButtonDataItem.CollectionCommandInfo.Command as CollectionCommand;
						if (!string.IsNullOrEmpty(cmd.OriginalName))
						{
							this.toolBarControlSystemNames.Add(cmd.OriginalName);
						}
					}
					// This case handles all other item types except separators
					else if (!string.IsNullOrEmpty(toolBarControlDataItem.SystemName) && toolBarControlDataItem.SystemName != "-")
					{
						// The name "-" is left out because it marks separators, which have no
						// settings of their own.
						this.toolBarControlSystemNames.Add(toolBarControlDataItem.SystemName);
					}
				}

				// If two data items share a system name, the later toolbar replaces the earlier
				// one in the cache.
				this.toolBars[toolBarDataItem.SystemName] = toolBar;
			}
		}

		/// <summary>
		/// The tray is always emptied first, so a workspace with no availability entries ends up
		/// with no toolbars at all.
		/// </summary>
		public void ShowWorkspaceToolBars(string workspaceName)
		{
			ToolBarTray toolBarTray = this.MainWindow.ToolBarTray;

			// Remove all exist ToolBars
			toolBarTray.ToolBars.Clear();

			// Workspace doesn't have any toolbars
			if (!this.ToolBarAvailability.Contains(workspaceName))
			{
				return;
			}

			// Sort availability in order of 'mergeOrder'
			IEnumerable<ToolbarAvailabilityConfiguration> sortedAvailabilities =
				from availability in this.ToolBarAvailability[workspaceName]
				orderby availability.MergeOrder ascending
				select availability;

			// Add ToolBars to control
			int bandIndex = 0;
			// Band indexes follow ascending merge order. For example, entries with merge orders 3
			// and 1 get bands 1 and 0. A name that has no cached toolbar is skipped and does not
			// use up a band index.
			foreach (ToolbarAvailabilityConfiguration availability in sortedAvailabilities)
			{
				ToolBar toolBar;

				if (this.toolBars.TryGetValue(availability.SystemName, out toolBar) && toolBar != null)
				{
					toolBar.BandIndex = bandIndex;
					toolBarTray.ToolBars.Add(toolBar);

					// Ensure split buttons display valid commands
					EnsureValidSplitButtons(toolBar);

					++bandIndex;
				}
			}
		}

		// Ensures that the current subitem for a splitbutton is valid.
		// This function should be called when a splitbutton is about to be
		// displayed. This is necessary because the subitems in a collection
		// command can change without our awareness. Furthermore, the
		// configuration may store selections that are no longer valid.
		private static void EnsureValidSplitButtons(ToolBar toolBar)
		{
			if (toolBar == null)
			{
				throw new ArgumentNullException("toolBar");
			}

			// Only items that are ToolBarSplitButton and whose Tag holds a split button data item
			// are checked; CreateToolBarSplitButton sets that Tag.
			foreach (object item in toolBar.Items)
			{
				ToolBarSplitButton splitButton = item as ToolBarSplitButton;
				if (splitButton != null)
				{
					ToolBarSplitButtonDataItem splitButtonDataItem = splitButton.Tag as ToolBarSplitButtonDataItem;
					if (splitButtonDataItem != null)
					{
						splitButtonDataItem.EnsureCurrentSubitemIsValid();
					}
				}
			}
		}

		// Save user configuration of the toolbar
		public void SaveToolbarControlUserConfigurations()
		{
			// Nothing is written when no configuration service is available.
			if (this.ConfigurationService != null)
			{
				List<ToolbarControlUserConfiguration> configurations = new List<ToolbarControlUserConfiguration>();
				// Settings for controls that were not created in this session are dropped. For
				// example, a loaded entry for a command that is no longer on any toolbar is not
				// written back.
				foreach (KeyValuePair<string, Dictionary<string, string>> controlPair in userConfiguration)
				{
					// Check if system name is included in toolbar control system names
					if (!this.toolBarControlSystemNames.Contains(controlPair.Key))
					{
						continue;
					}

					foreach (KeyValuePair<string, string> valuePair in controlPair.Value)
					{
						ToolbarControlUserConfiguration configuration = new ToolbarControlUserConfiguration();
						configuration.SystemName = controlPair.Key;
						configuration.ValueName = valuePair.Key;
						configuration.Value = valuePair.Value;

						configurations.Add(configuration);
					}
				}

				// Writes one flat entry per pair of control and value name, under the same key
				// that LoadToolbarControlUserConfigurations reads.
				this.ConfigurationService.WriteConfiguration("Syritia.ToolbarControlUserConfiguration", configurations.ToArray());
			}
		}

		#endregion

		#region Private Properties

		/// <summary>
		/// Built lazily from the toolbar configuration array. When one system name appears more
		/// than once, the first entry's ImageSize is kept: sizes 24 and then 32 for the same
		/// toolbar give 24.
		/// </summary>
		private IDictionary<string, int> ToolBarImageSizes
		{
			get
			{
				if (this.toolBarImageSizes == null && this.ConfigurationService != null)
				{
					this.toolBarImageSizes = new Dictionary<string, int>();

					// The "as" cast gives null when the stored value is missing or is not a
					// ToolbarConfiguration array, and the dictionary then stays empty.
					ToolbarConfiguration[] configuration = this.ConfigurationService.ReadConfiguration("Syritia.UIFramework.Toolbar") as ToolbarConfiguration[];
					if (configuration != null)
					{
						foreach (ToolbarConfiguration t in configuration)
						{
							if (!toolBarImageSizes.ContainsKey(t.SystemName))
							{
								this.toolBarImageSizes[t.SystemName] = t.ImageSize;
							}
						}
					}
				}

				return this.toolBarImageSizes;
			}
		}

		/// <summary>
		/// When a service exists but has no availability array stored, an empty lookup is built, so
		/// Contains returns false and a workspace just shows no toolbars.
		/// </summary>
		private ILookup<string, ToolbarAvailabilityConfiguration> ToolBarAvailability
		{
			get
			{
				if (this.toolBarAvailability == null && this.ConfigurationService != null)
				{
					// GetAll
					ToolbarAvailabilityConfiguration[] configurations = this.ConfigurationService.ReadConfiguration("Syritia.UIFramework.ToolbarAvailability") as ToolbarAvailabilityConfiguration[];

					// Create availability-lookup. If no availability configurations exist, lookup will be empty
					if (configurations != null)
					{
						this.toolBarAvailability = configurations.ToLookup(conf => conf.WorkspaceSystemName);
					}
					else
					{
						this.toolBarAvailability = new List<ToolbarAvailabilityConfiguration>().ToLookup(conf => conf.WorkspaceSystemName);
					}
				}

				return this.toolBarAvailability;
			}
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Split button: the image size comes from the owning toolbar's configured size and falls
		/// back to 16. The command and tooltip are bound to the data item, and the saved subitem
		/// choice is applied before the button is added.
		/// </summary>
		private void CreateToolBarSplitButton(ToolBar toolBar, ToolBarDataItem toolBarDataItem, ToolBarSplitButtonDataItem splitButtonDataItem)
		{
			string automationId = "AID_ToolBarButton_" + splitButtonDataItem.CollectionCommandInfo.OriginalName;

			// Image
			Binding imageBinding = new Binding("ImageSource");
			imageBinding.Source = splitButtonDataItem;
			Image image = new Image();
			image.SetBinding(Image.SourceProperty, imageBinding);

			// Image size
			int size = 0;
			if (!this.ToolBarImageSizes.TryGetValue(toolBarDataItem.SystemName, out size))
			{
				size = 16;
			}

			image.Width = size;
			image.Height = size;
			AutomationProperties.SetAutomationId(image, automationId + "_Image");

			// DropDownButton
			ToolBarSplitButton toolBarSplitButton = new ToolBarSplitButton();
			toolBarSplitButton.Content = image;
			toolBarSplitButton.DataContext = splitButtonDataItem;
			// Tag holds the data item so that EnsureValidSplitButtons and the open, close and
			// click handlers can get it back from the control.
			toolBarSplitButton.Tag = splitButtonDataItem;
			// The drop-down has no items until it is opened; OnDropDownButtonOpened fills it and
			// OnDropDownButtonClosed empties it.
			toolBarSplitButton.Opened += new RoutedEventHandler(this.OnDropDownButtonOpened);
			toolBarSplitButton.Closed += new RoutedEventHandler(this.OnDropDownButtonClosed);

			Binding commandBinding = new Binding("Command");
			commandBinding.Source = splitButtonDataItem;
			toolBarSplitButton.SetBinding(ToolBarSplitButton.CommandProperty, commandBinding);
			AutomationProperties.SetAutomationId(toolBarSplitButton, automationId);

			// Load configuration of split button
			// Load selected subitem
			string selectedCommandName = string.Empty;
			// The saved choice is looked up by the collection command's OriginalName under the
			// value name "SelectedCommandName".
			CollectionCommand collectionCommand = splitButtonDataItem.CollectionCommandInfo.Command as CollectionCommand;
			if (collectionCommand != null && !string.IsNullOrEmpty(collectionCommand.OriginalName))
			{
				Dictionary<string, string> valuePairs = null;
				this.userConfiguration.TryGetValue(collectionCommand.OriginalName, out valuePairs);

				if (valuePairs != null)
				{
					// When the value is missing, TryGetValue sets selectedCommandName to null, and
					// the IsNullOrEmpty test below then skips SetCurrentSubitem.
					valuePairs.TryGetValue("SelectedCommandName", out selectedCommandName);
				}
			}

			if (!string.IsNullOrEmpty(selectedCommandName))
			{
				splitButtonDataItem.SetCurrentSubitem(selectedCommandName);
			}

			// ToolTip
			Binding tooltipTextBinding = new Binding("TooltipText");
			tooltipTextBinding.Source = splitButtonDataItem;
			Binding shortcutTextBinding = new Binding("ShortcutText");
			shortcutTextBinding.Source = splitButtonDataItem;

			// The tooltip joins TooltipText and ShortcutText through TooltipConverter, so it
			// updates whenever either property changes.
			MultiBinding toolTipTextBinding = new MultiBinding();
			toolTipTextBinding.Bindings.Add(tooltipTextBinding);
			toolTipTextBinding.Bindings.Add(shortcutTextBinding);
			toolTipTextBinding.Converter = tooltipConverter;
			toolBarSplitButton.SetBinding(FrameworkElement.ToolTipProperty, toolTipTextBinding);

			toolBar.Items.Add(toolBarSplitButton);
		}

		/// <summary>
		/// Menu button: unlike the split button it gets no command binding and no saved settings,
		/// and its tooltip is the plain TooltipText without a shortcut.
		/// </summary>
		private void CreateToolBarMenuButton(ToolBar toolBar, ToolBarDataItem toolBarDataItem, ToolBarMenuButtonDataItem menuButtonDataItem)
		{
			string automationId = "AID_ToolBarButton_" + menuButtonDataItem.CollectionCommandInfo.OriginalName;

			// Image
			Binding imageBinding = new Binding("ImageSource");
			imageBinding.Source = menuButtonDataItem;
			Image image = new Image();
			image.SetBinding(Image.SourceProperty, imageBinding);

			// Image size
			int size = 0;
			if (!this.ToolBarImageSizes.TryGetValue(toolBarDataItem.SystemName, out size))
			{
				size = 16;
			}

			image.Width = size;
			image.Height = size;
			AutomationProperties.SetAutomationId(image, automationId + "_Image");

			// MenuButton
			ToolBarMenuButton toolBarMenuButton = new ToolBarMenuButton();
			toolBarMenuButton.Content = image;
			toolBarMenuButton.DataContext = menuButtonDataItem;
			toolBarMenuButton.Tag = menuButtonDataItem;
			// The button can open only while its data item reports that sub data items are
			// available.
			toolBarMenuButton.CanOpenDelegate = () =>
				{
					return menuButtonDataItem != null && menuButtonDataItem.IsSubDataItemAvailable;
				};
			toolBarMenuButton.Opened += new RoutedEventHandler(this.OnDropDownButtonOpened);
			toolBarMenuButton.Closed += new RoutedEventHandler(this.OnDropDownButtonClosed);
			AutomationProperties.SetAutomationId(toolBarMenuButton, automationId);

			// ToolTip
			Binding fixedTooltipTextBinding = new Binding("TooltipText");
			fixedTooltipTextBinding.Source = menuButtonDataItem;
			toolBarMenuButton.SetBinding(FrameworkElement.ToolTipProperty, fixedTooltipTextBinding);

			toolBar.Items.Add(toolBarMenuButton);
		}

		/// <summary>
		/// Builds fresh menu items each time a drop-down opens. It asks the data item to create its
		/// sub data items, then adds one ToolBarMenuItem for each, in order.
		/// </summary>
		private void OnDropDownButtonOpened(object sender, RoutedEventArgs e)
		{
			ObservableCollection<ToolBarSubControlDataItem> subDataItems = null;

			IToolBarDropDownButton toolBarDropDownButton = sender as IToolBarDropDownButton;

			ToolBarSplitButton toolBarSplitButton = toolBarDropDownButton as ToolBarSplitButton;
			if (toolBarSplitButton != null)
			{
				// Split button (DropDownButton)

				// Split button - Get subitems
				ToolBarSplitButtonDataItem splitButtonDataItem = toolBarSplitButton.Tag as ToolBarSplitButtonDataItem;
				// CreateSubDataItems must run before SubDataItems is read, because the collection
				// is filled on demand and is removed again when the menu closes.
				splitButtonDataItem.CreateSubDataItems();
				subDataItems = splitButtonDataItem.SubDataItems;
			}
			else
			{
				// Menu button (MenuButton)
				ToolBarMenuButton toolBarMenuButton = toolBarDropDownButton as ToolBarMenuButton;
				if (toolBarMenuButton != null)
				{
					ToolBarMenuButtonDataItem menuButtonDataItem = toolBarMenuButton.Tag as ToolBarMenuButtonDataItem;
					menuButtonDataItem.CreateSubDataItems();
					subDataItems = menuButtonDataItem.SubDataItems;
				}
			}

			// Show sub items
			int index = 0;
			// The running index records each item's position in SubDataItems; OnMenuItemClick uses
			// it as the subitem index.
			foreach (ToolBarSubControlDataItem subDataItem in subDataItems)
			{
				string automationId = "AID_ToolBarMenuItem_" + subDataItem.CommandInfo.OriginalName;

				// Image
				Image image = null;
				if (subDataItem.ImageSource != null)
				{
					Binding imageBinding = new Binding("ImageSource");
					imageBinding.Source = subDataItem;
					image = new Image();
					image.SetBinding(Image.SourceProperty, imageBinding);
					// Menu icons are always 16 by 16, whatever the toolbar's image size. Items
					// without an ImageSource get no Image, so no empty icon space is shown.
					image.Width = 16;
					image.Height = 16;
					AutomationProperties.SetAutomationId(image, automationId + "_Image");
				}

				ToolBarMenuItem menuItem = new ToolBarMenuItem();
				menuItem.DataContext = subDataItem;
				menuItem.Header = subDataItem.DisplayName;
				menuItem.Icon = image;

				Binding commandBinding = new Binding("Command");
				commandBinding.Source = subDataItem;
				menuItem.SetBinding(MenuItem.CommandProperty, commandBinding);

				Binding tooltipTextBinding = new Binding("TooltipText");
				tooltipTextBinding.Source = subDataItem;
				Binding shortcutTextBinding = new Binding("ShortcutText");
				shortcutTextBinding.Source = subDataItem;
				MultiBinding toolTipTextBinding = new MultiBinding();
				toolTipTextBinding.Bindings.Add(tooltipTextBinding);
				toolTipTextBinding.Bindings.Add(shortcutTextBinding);
				toolTipTextBinding.Converter = tooltipConverter;
				menuItem.SetBinding(FrameworkElement.ToolTipProperty, toolTipTextBinding);

				Binding IsCheckedBinding = new Binding("IsChecked");
				IsCheckedBinding.Source = subDataItem;
				menuItem.SetBinding(MenuItem.IsCheckedProperty, IsCheckedBinding);

				// CommandTarget is bound to the PlacementTarget of the ancestor ContextMenu, so
				// routed commands start from the element the menu was opened against rather than
				// from the menu item.
				Binding targetBinding = new Binding("PlacementTarget");
				targetBinding.RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor);
				targetBinding.RelativeSource.AncestorType = typeof(ContextMenu);
				menuItem.SetBinding(MenuItem.CommandTargetProperty, targetBinding);

				AutomationProperties.SetAutomationId(menuItem, automationId);

				// Set 'index' to 'Tag' for identifying the sub item
				menuItem.Tag = Tuple.Create<IToolBarDropDownButton, int>(toolBarDropDownButton, index);
				menuItem.Click += new RoutedEventHandler(this.OnMenuItemClick);
				toolBarDropDownButton.Items.Add(menuItem);

				++index;
			}
		}

		/// <summary>
		/// Mirrors OnDropDownButtonOpened: the data item removes its sub data items and the menu
		/// items are cleared, so the next open rebuilds everything from current data.
		/// </summary>
		private void OnDropDownButtonClosed(object sender, RoutedEventArgs e)
		{
			IToolBarDropDownButton toolBarDropDownButton = sender as IToolBarDropDownButton;
			ToolBarSplitButton toolBarSplitButton = toolBarDropDownButton as ToolBarSplitButton;

			if (toolBarSplitButton != null)
			{
				// Split button (DropDownButton)

				// Split button - Remove subitems
				ToolBarSplitButtonDataItem splitButtonDataItem = toolBarSplitButton.Tag as ToolBarSplitButtonDataItem;
				splitButtonDataItem.RemoveSubDataItems();
			}
			else
			{
				// Menu button (MenuButton)
				ToolBarMenuButton toolBarMenuButton = toolBarDropDownButton as ToolBarMenuButton;
				if (toolBarMenuButton != null)
				{
					ToolBarMenuButtonDataItem menuButtonDataItem = toolBarMenuButton.Tag as ToolBarMenuButtonDataItem;
					menuButtonDataItem.RemoveSubDataItems();
				}
			}

			// Remove all sub items
			toolBarDropDownButton.Items.Clear();
		}

		/// <summary>
		/// For a split button, a click makes the chosen index current and stores that sub command's
		/// SystemName in memory under "SelectedCommandName". It is persisted only when
		/// SaveToolbarControlUserConfigurations runs. The handler is removed from the clicked item,
		/// which is discarded on close anyway.
		/// </summary>
		private void OnMenuItemClick(object sender, RoutedEventArgs e)
		{
			ToolBarMenuItem toolBarMenuItem = sender as ToolBarMenuItem;
			if (toolBarMenuItem != null)
			{
				toolBarMenuItem.Click -= new RoutedEventHandler(this.OnMenuItemClick);

				Tuple<IToolBarDropDownButton, int> tag = toolBarMenuItem.Tag as Tuple<IToolBarDropDownButton, int>;
				ToolBarSplitButtonDataItem splitButtonDataItem = tag.Item1.Tag as ToolBarSplitButtonDataItem;

				// Split button (DropDownButton)
				if (splitButtonDataItem != null)
				{
					// Save current subitem
					splitButtonDataItem.CurrentSubitemIndex = tag.Item2;

					// Save changed setting to configuration
					CollectionCommand collectionCommand = splitButtonDataItem.CollectionCommandInfo.Command as CollectionCommand;
					if (collectionCommand != null && !string.IsNullOrEmpty(collectionCommand.OriginalName))
					{
						// The subitem index is used directly as a position in SubCommandInfos, so
						// the sub data item order is taken to match the sub command order.
						CommandInfo commandInfo = collectionCommand.SubCommandInfos[splitButtonDataItem.CurrentSubitemIndex] as CommandInfo;
						if (commandInfo != null)
						{
							SaveToolbarControlUserConfiguration(collectionCommand.OriginalName, "SelectedCommandName", commandInfo.SystemName);
						}
					}
				}

				// Closing the drop-down is queued on the dispatcher, so it happens after the
				// current click has been handled.
				Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() => { tag.Item1.IsOpen = false; }));
			}
		}

		/// <summary>
		/// Toggle button: the same sizing and tooltip pattern as a normal button, plus an IsChecked
		/// binding to the data item. The button itself is passed as the command parameter.
		/// </summary>
		private void CreateToolBarToggleButton(ToolBar toolBar, ToolBarDataItem toolBarDataItem, ToolBarToggleButtonDataItem toggleButtonDataItem)
		{
			string automationId = "AID_ToolBarButton_" + toggleButtonDataItem.CommandInfo.OriginalName;

			// Image
			Image image = new Image();
			Binding imageBinding = new Binding("ImageSource");
			imageBinding.Source = toggleButtonDataItem;
			image.SetBinding(Image.SourceProperty, imageBinding);
			AutomationProperties.SetAutomationId(image, automationId + "_Image");

			// Image size
			int size = 0;
			if (!this.ToolBarImageSizes.TryGetValue(toolBarDataItem.SystemName, out size))
			{
				size = 16;
			}

			image.Width = size;
			image.Height = size;

			// ToggleButton
			ToolBarToggleButton toolBarToggleButton = new ToolBarToggleButton();
			toolBarToggleButton.Content = image;
			toolBarToggleButton.DataContext = toggleButtonDataItem;

			Binding commandBinding = new Binding("Command");
			commandBinding.Source = toggleButtonDataItem;
			toolBarToggleButton.SetBinding(ToolBarToggleButton.CommandProperty, commandBinding);
			toolBarToggleButton.CommandParameter = toolBarToggleButton;

			Binding IsCheckedBinding = new Binding("IsChecked");
			IsCheckedBinding.Source = toggleButtonDataItem;
			toolBarToggleButton.SetBinding(ToolBarToggleButton.IsCheckedProperty, IsCheckedBinding);
			AutomationProperties.SetAutomationId(toolBarToggleButton, automationId);

			// ToolTip
			Binding tooltipTextBinding = new Binding("TooltipText");
			tooltipTextBinding.Source = toggleButtonDataItem;
			Binding shortcutTextBinding = new Binding("ShortcutText");
			shortcutTextBinding.Source = toggleButtonDataItem;
			MultiBinding toolTipTextBinding = new MultiBinding();
			toolTipTextBinding.Bindings.Add(tooltipTextBinding);
			toolTipTextBinding.Bindings.Add(shortcutTextBinding);
			toolTipTextBinding.Converter = tooltipConverter;
			toolBarToggleButton.SetBinding(FrameworkElement.ToolTipProperty, toolTipTextBinding);

			toolBar.Items.Add(toolBarToggleButton);
		}

		/// <summary>
		/// Normal button: the image is sized from the owning toolbar's configured size, or 16 by
		/// default, and the command and combined tooltip are bound to the data item.
		/// </summary>
		private void CreateToolBarButton(ToolBar toolBar, ToolBarDataItem toolBarDataItem, ToolBarButtonDataItem buttonDataItem)
		{
			string automationId = "AID_ToolBarButton_" + buttonDataItem.CommandInfo.OriginalName;

			// Image
			Image image = new Image();
			Binding imageBinding = new Binding("ImageSource");
			imageBinding.Source = buttonDataItem;
			image.SetBinding(Image.SourceProperty, imageBinding);
			AutomationProperties.SetAutomationId(image, automationId + "_Image");

			// Image size
			int size = 0;
			if (!this.ToolBarImageSizes.TryGetValue(toolBarDataItem.SystemName, out size))
			{
				size = 16;
			}

			image.Width = size;
			image.Height = size;

			// Control
			ToolBarButton toolBarButton = new ToolBarButton();
			toolBarButton.Content = image;
			toolBarButton.DataContext = buttonDataItem;

			Binding commandBinding = new Binding("Command");
			commandBinding.Source = buttonDataItem;
			toolBarButton.SetBinding(ToolBarButton.CommandProperty, commandBinding);
			AutomationProperties.SetAutomationId(toolBarButton, automationId);

			// ToolTip
			Binding tooltipTextBinding = new Binding("TooltipText");
			tooltipTextBinding.Source = buttonDataItem;
			Binding shortcutTextBinding = new Binding("ShortcutText");
			shortcutTextBinding.Source = buttonDataItem;
			MultiBinding toolTipTextBinding = new MultiBinding();
			toolTipTextBinding.Bindings.Add(tooltipTextBinding);
			toolTipTextBinding.Bindings.Add(shortcutTextBinding);
			toolTipTextBinding.Converter = tooltipConverter;
			toolBarButton.SetBinding(FrameworkElement.ToolTipProperty, toolTipTextBinding);

			toolBar.Items.Add(toolBarButton);
		}

		private static void CreateToolBarSeparator(ToolBar toolBar)
		{
			Separator separator = new Separator();
			// A 5-unit margin on every side spaces the separator away from its neighbouring
			// buttons.
			separator.Margin = new Thickness(5);

			toolBar.Items.Add(separator);
		}

		/// <summary>
		/// Merges stored entries into userConfiguration without clearing it first. When an entry
		/// repeats the same control and value name, the later one wins: ("A","X","1") followed by
		/// ("A","X","2") leaves "2".
		/// </summary>
		private void LoadToolbarControlUserConfigurations()
		{
			if (this.ConfigurationService != null)
			{
				ToolbarControlUserConfiguration[] configurations = this.ConfigurationService.ReadConfiguration("Syritia.ToolbarControlUserConfiguration") as ToolbarControlUserConfiguration[];
				if (configurations != null)
				{
					// Rearrange configurations to dictionary
					foreach (ToolbarControlUserConfiguration configuration in configurations)
					{
						Dictionary<string, string> valuePairs = null;
						if (!userConfiguration.TryGetValue(configuration.SystemName, out valuePairs))
						{
							valuePairs = new Dictionary<string, string>();
							userConfiguration[configuration.SystemName] = valuePairs;
						}

						valuePairs[configuration.ValueName] = configuration.Value;
					}
				}
			}
		}

		/// <summary>
		/// Changes only the in-memory settings; an empty control name is ignored, and an existing
		/// value for the same value name is overwritten.
		/// </summary>
		private void SaveToolbarControlUserConfiguration(string controlSystemName, string valueName, string value)
		{
			if (string.IsNullOrEmpty(controlSystemName))
			{
				return;
			}

			Dictionary<string, string> valueParis = null;
			if (!userConfiguration.TryGetValue(controlSystemName, out valueParis))
			{
				valueParis = new Dictionary<string, string>();
				userConfiguration[controlSystemName] = valueParis;
			}

			valueParis[valueName] = value;
		}

		/// <summary>
		/// Resolved from the component framework on first use; if that returns null, the next
		/// access tries again.
		/// </summary>
		private ISyritiaConfigurationService ConfigurationService
		{
			get
			{
				if (configurationService == null)
				{
					configurationService = ToolBarMainWindow.ComponentFramework.GetService<ISyritiaConfigurationService>();
				}

				return configurationService;
			}
		}
		#endregion

		/// <summary>
		/// With a non-empty shortcut, the tooltip becomes "text (shortcut)": "Save" and "Ctrl+S"
		/// give "Save (Ctrl+S)". Otherwise the first value is returned unchanged, and null is
		/// returned only when there are no values.
		/// </summary>
		private class TooltipConverter : System.Windows.Data.IMultiValueConverter
		{
			public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
			{
				if (values != null && values.Length > 1 && values[0] is string && values[1] is string)
				{
					string shortcutText = values[1] as string;
					if (!string.IsNullOrEmpty(shortcutText))
					{
						return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} ({1})", values[0], shortcutText);
					}
				}

				return values != null && values.Length > 0 ? values[0] : null;
			}

			/// <summary>
			/// Tooltip bindings only flow one way, from data item to control, so converting back is
			/// not supported.
			/// </summary>
			public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
			{
				throw new NotSupportedException();
			}
		}
	}
}
