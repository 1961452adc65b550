/*
 * Builds and runs the main window of the standard UI from the framework's configuration. The
 * Framework setter must come first, because it creates the docking manager that DockControlBar,
 * EndInit and the workspace methods use. CreateMainFrameBarManager must then run before
 * CreateMenu, CreateToolbars and EndInit, which all work on the bar manager. BeginInit and EndInit
 * bracket the building with a suspended layout, and EndInit starts a 300 ms timer that refreshes
 * the toolbar buttons' enabled and checked states until the form closes. The MDI arrangement
 * methods keep the two mode flags in step with whether the tabbed MDI manager is attached.
 */
namespace Syritia.StandardUI
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Diagnostics;
	using System.Drawing;
	using System.Globalization;
	using System.IO;
	using System.Windows.Forms;
	using Syncfusion.Runtime.Serialization;
	using Syncfusion.Windows.Forms.Tools;
	using Syncfusion.Windows.Forms.Tools.XPMenus;
	using Syritia.Components;
	using Syritia.UIFramework;
	using Syritia.UIFramework.Implementation;
	using static Syritia.Internal.StandardUI.Tracing;

	/// <summary>
	/// The main form of the standard UI: the menu bar and the toolbars (bar manager), the control
	/// bars docked at its sides (docking manager), the MDI area whose editors show as tabs (tabbed
	/// MDI manager), and the status bar.
	/// </summary>
	internal class StandardUIForm : Form
	{
		/// <summary>The user section that keeps the active item of each toolbar drop-down.</summary>
		private const string ToolbarDropDownItemsSection = "Syritia.StandardUI.ToolbarDropDownItems";

		/// <summary>
		/// Handed to the docking manager and the bar manager when they are made, and disposed with
		/// the form in Dispose.
		/// </summary>
		private readonly Container components = new Container();
		private readonly FlowLayoutPanel statusBar = new FlowLayoutPanel();
		private readonly StandardStatusBarPanel statusTextPanel = new StandardStatusBarPanel();
		private readonly StandardTabbedMdiManager tabbedMdiManager = new StandardTabbedMdiManager();
		/// <summary>
		/// A Windows Forms timer, so its ticks run on the UI thread and can set the bar items
		/// directly; it only starts in EndInit.
		/// </summary>
		private readonly Timer commandStateTimer = new Timer();
		private StandardMainFrameBarManager barManager;
		private StandardDockingManager dockingManager;
		private WorkspaceManager workspaceManager;
		private EngineeringStepManager engineeringStepManager;
		private VisualStyleManager visualStyleManager;
		private StandardUIFramework framework;
		private bool isClosed;
		/// <summary>
		/// At most one of the two mode flags is true: both are false at first and after a cascade
		/// or tile, and TabMdiWindows and UnTabMdiWindows each set one and clear the other.
		/// </summary>
		private bool tabbedMdiMode;
		private bool unTabbedMode;
		/// <summary>
		/// Makes LoadWorkspace store the startup layout only once, on its first call.
		/// </summary>
		private bool startupLayoutStored;

		internal StandardUIForm()
		{
			this.Size = new Size(1024, 768);
			this.StartPosition = FormStartPosition.CenterScreen;
			this.statusBar.Dock = DockStyle.Bottom;
			this.statusBar.Height = 24;
			this.statusBar.WrapContents = false;
			this.statusBar.Name = "StatusBar";
			// The text panel is not put on the status bar here; callers get it through
			// BuildInStatusBarPanels and place it themselves.
			this.statusTextPanel.Width = 320;
			this.statusTextPanel.Margin = Padding.Empty;
			this.Controls.Add(this.statusBar);
			this.commandStateTimer.Interval = 300;
			// Each tick polls every toolbar command, so the interval of 300 ms bounds how late a
			// button follows a change of focus or state.
			this.commandStateTimer.Tick += delegate { this.UpdateToolbarCommandStates(); };
			this.visualStyleManager = new VisualStyleManager(this);
		}

		#region Properties

		internal StandardUIFramework Framework
		{
			get
			{
				return this.framework;
			}

			set
			{
				// Each assignment makes a new docking manager, owned by the components container
				// and hosted by this form, so the framework is set before any control bar is
				// docked.
				this.framework = value;
				this.dockingManager = new StandardDockingManager(this.components, value);
				this.dockingManager.HostForm = this;
			}
		}

		internal StandardMainFrameBarManager BarMgr
		{
			get { return this.barManager; }
		}

		internal StandardDockingManager DockingMgr
		{
			get { return this.dockingManager; }
		}

		internal StandardTabbedMdiManager TabbedMDIManager
		{
			get { return this.tabbedMdiManager; }
		}

		/// <summary>Gets the status bar; its controls are the panels shown on it.</summary>
		internal Control StatusBar
		{
			get { return this.statusBar; }
		}

		/// <summary>Gets the panels that the form itself shows on the status bar: the status text.</summary>
		internal StandardStatusBarPanel[] BuildInStatusBarPanels
		{
			// A new array on each call, always holding the single status text panel.
			get { return new StandardStatusBarPanel[] { this.statusTextPanel }; }
		}

		internal WorkspaceManager WorkspaceManager
		{
			// Created on first use; Dispose only disposes it when it was created.
			get { return this.workspaceManager ?? (this.workspaceManager = new WorkspaceManager(this)); }
		}

		internal EngineeringStepManager EngineeringStepManager
		{
			get { return this.engineeringStepManager ?? (this.engineeringStepManager = new EngineeringStepManager(this)); }
		}

		/// <summary>Gets whether the form has closed.</summary>
		internal bool IsClosed
		{
			get { return this.isClosed; }
		}

		/// <summary>Gets whether the editors show as tabs.</summary>
		internal bool TabbedMdiMode
		{
			get { return this.tabbedMdiMode; }
		}

		/// <summary>Gets whether the editors show one at a time, maximized, without tabs.</summary>
		internal bool UnTabbedMode
		{
			get { return this.unTabbedMode; }
		}

		#endregion

		#region Initialization

		internal void BeginInit()
		{
			// Stays suspended until EndInit calls ResumeLayout, so the menus, toolbars and control
			// bars added in between do not each cause a layout pass.
			this.SuspendLayout();
		}

		/// <summary>Applies the layout configuration and starts following the command states.</summary>
		internal void EndInit()
		{
			// A missing layout section falls back to the defaults of a new LayoutConfiguration.
			LayoutConfiguration layout = (LayoutConfiguration)this.framework.ConfigurationService.ReadConfiguration("Syritia.StandardUI.Layout") ?? new LayoutConfiguration();
			this.dockingManager.ShowCaption = layout.ShowControlBarCaptions;
			// The match ignores case, so "vs2010" also switches the style; any other value keeps
			// the current one.
			if (string.Equals(layout.VisualStyle, "VS2010", StringComparison.OrdinalIgnoreCase))
			{
				this.visualStyleManager.ChangeToVS2010Style();
			}

			// The style is applied to both managers in every case, including when no switch to
			// VS2010 took place.
			this.visualStyleManager.UpdateBarManagerVisualStyle();
			this.visualStyleManager.UpdateDockingManagerVisualStyle();
			// Needs the bar manager, so CreateMainFrameBarManager must have run before EndInit.
			foreach (ToolStrip strip in this.barManager.Strips)
			{
				strip.GripStyle = layout.FixedToolbars ? ToolStripGripStyle.Hidden : ToolStripGripStyle.Visible;
			}

			foreach (Control control in this.Controls)
			{
				// Windows Forms adds an MdiClient to the form's controls only when the form is an
				// MDI container, so otherwise this loop changes nothing.
				if (control is MdiClient)
				{
					// An empty colour keeps the MDI area's current background.
					if (!layout.MdiBackgroundColor.IsEmpty)
					{
						control.BackColor = layout.MdiBackgroundColor;
					}

					// The image is loaded only when a file name is set and the file exists; a
					// missing file is passed over without a message.
					if (!string.IsNullOrEmpty(layout.BackgroundImageFileName) && File.Exists(layout.BackgroundImageFileName))
					{
						control.BackgroundImage = Image.FromFile(layout.BackgroundImageFileName);
						control.BackgroundImageLayout = layout.BackgroundImageLayout;
					}
				}
			}

			// An MDI container starts in tabbed mode.
			if (this.IsMdiContainer)
			{
				this.TabMdiWindows();
			}

			this.ResumeLayout();
			// Started last, so the first tick already finds the finished bars.
			this.commandStateTimer.Start();
		}

		internal void CreateMainFrameBarManager()
		{
			this.barManager = new StandardMainFrameBarManager(this.components, this);
		}

		/// <summary>Docks a control bar at the area it was created for, as the configuration says.</summary>
		internal void DockControlBar(Control control, DockStyle dockStyle, StandardUIControlBarConfiguration configuration)
		{
			// Maps the Windows Forms dock style to the docking manager's style; Left and every
			// other value not listed, such as None, become Left.
			DockingStyle style = dockStyle == DockStyle.Top ? DockingStyle.Top
				: dockStyle == DockStyle.Bottom ? DockingStyle.Bottom
				: dockStyle == DockStyle.Right ? DockingStyle.Right
				: dockStyle == DockStyle.Fill ? DockingStyle.Fill : DockingStyle.Left;
			// The size across the docked side: top and bottom bars use the height, the others the
			// width.
			int size = style == DockingStyle.Top || style == DockingStyle.Bottom ? control.Height : control.Width;
			// The size is clamped to 150 to 300 pixels: a width of 80 gives 150, one of 500 gives
			// 300, and 200 stays 200.
			this.dockingManager.DockControl(control, this, style, Math.Min(Math.Max(size, 150), 300));
			if (!string.IsNullOrEmpty(configuration.Caption))
			{
				// The caption is a resource key, resolved through GetString; without a caption the
				// docking manager's default label stays.
				this.dockingManager.SetDockLabel(control, this.GetString(configuration.Caption));
			}

			// Auto-hide and visibility are set only after DockControl, as they apply to a control
			// the manager already holds.
			this.dockingManager.SetAutoHideMode(control, configuration.DefaultAutoHide);
			this.dockingManager.SetDockVisibility(control, configuration.DefaultVisibility);
		}

		#endregion

		#region Menus, toolbars and context menus

		/// <summary>Creates the main menu bar; one bar item per command, shared with the toolbars.</summary>
		internal void CreateMenu(MenuConfiguration menuConfiguration)
		{
			// The IsMainMenu flag also lets UpdateToolbarCommandStates recognise and skip this
			// bar.
			Bar menuBar = new Bar(this.barManager, "MainMenu") { BarStyle = BarStyle.IsMainMenu };
			foreach (SyritiaMenuItem menuItem in menuConfiguration.MenuItems)
			{
				BarItem barItem = this.CreateMenuBarItem(menuItem);
				// Items whose command is not configured come back null and are left out.
				if (barItem != null)
				{
					menuBar.Items.Add(barItem);
				}
			}

			// Inserted at index 0, so the menu bar stays first even when toolbars were added
			// before it.
			this.barManager.Bars.Insert(0, menuBar);
		}

		/// <summary>Creates the toolbars; a collection command shows as a drop-down that remembers the item last chosen.</summary>
		internal void CreateToolbars(ToolbarConfiguration[] toolbarConfigurations)
		{
			// Null when the user section does not exist; every drop-down then starts with an empty
			// active item.
			ToolbarDropDownItemConfiguration[] activeItems = (ToolbarDropDownItemConfiguration[])this.framework.ConfigurationService.ReadConfiguration(ToolbarDropDownItemsSection);
			foreach (ToolbarConfiguration toolbarConfiguration in toolbarConfigurations)
			{
				// Without a display name, the system name serves as the resource key of the
				// toolbar's title.
				Bar bar = new Bar(this.barManager, toolbarConfiguration.SystemName) { Text = this.GetString(toolbarConfiguration.DisplayName ?? toolbarConfiguration.SystemName) };
				foreach (ToolbarButtonConfiguration button in toolbarConfiguration.Buttons)
				{
					if (button.CommandName == "-")
					{
						// Each separator is a new item; separators are not shared through
						// GetCommandBarItem.
						bar.Items.Add(new StandardBarItem(this.framework) { Text = "-" });
						continue;
					}

					CommandInfo commandInfo = this.GetCommandInfo(button.CommandName);
					if (commandInfo == null)
					{
						// Unknown commands were already traced by GetCommandInfo and are dropped
						// from the toolbar.
						continue;
					}

					if (commandInfo.CommandType == CommandType.CollectionProxy || commandInfo.CommandType == CommandType.CollectionParent)
					{
						// Unlike plain commands, each collection command gets its own drop-down
						// item per toolbar, not the shared bar item.
						ToolbarParentBarItem parent = new ToolbarParentBarItem(this.framework);
						this.InitializeBarItem(parent, commandInfo);
						string activeItem = string.Empty;
						if (activeItems != null)
						{
							// The loop does not stop at the first match, so when several entries
							// name the same collection, the last one wins.
							foreach (ToolbarDropDownItemConfiguration item in activeItems)
							{
								if (item.CollectionCommandName == commandInfo.SystemName)
								{
									activeItem = item.ActiveItemCommandName;
								}
							}
						}

						parent.InitializeActiveItem(activeItem);
						bar.Items.Add(parent);
					}
					else
					{
						// The same bar item instance is used by the menu and by every toolbar that
						// shows this command.
						bar.Items.Add(this.GetCommandBarItem(commandInfo));
					}
				}

				this.barManager.Bars.Add(bar);
			}
		}

		internal ISyritiaContextMenu2 CreateContextMenu()
		{
			return new StandardContextMenu(this.framework, this.barManager);
		}

		private BarItem CreateMenuBarItem(SyritiaMenuItem menuItem)
		{
			if (!string.IsNullOrEmpty(menuItem.CommandName))
			{
				CommandInfo commandInfo = this.GetCommandInfo(menuItem.CommandName);
				if (commandInfo == null)
				{
					return null;
				}

				// Only CollectionParent gets a submenu here; a CollectionProxy command in a menu
				// falls through to the shared plain bar item.
				if (commandInfo.CommandType == CommandType.CollectionParent)
				{
					StandardParentBarItem collectionParent = new StandardParentBarItem(this.framework);
					this.InitializeBarItem(collectionParent, commandInfo);
					return collectionParent;
				}

				return this.GetCommandBarItem(commandInfo);
			}

			// A menu item without a command and with the display name "-" becomes a separator.
			if (menuItem.DisplayName == "-")
			{
				return new StandardBarItem(this.framework) { Text = "-" };
			}

			string displayName = menuItem.DisplayName;
			// Only the part before the first '@' is the resource key: "Edit@Main" gives "Edit",
			// and a name without '@' is used whole.
			int at = displayName.IndexOf('@');
			StandardParentBarItem parent = new StandardParentBarItem(this.framework) { Text = this.GetString(at >= 0 ? displayName.Remove(at) : displayName) };
			// Submenus are built recursively, and unknown commands at any depth are left out the
			// same way.
			foreach (SyritiaMenuItem subItem in menuItem.MenuItems)
			{
				BarItem barItem = this.CreateMenuBarItem(subItem);
				if (barItem != null)
				{
					parent.Items.Add(barItem);
				}
			}

			return parent;
		}

		/// <summary>Gets the bar item of a command; it is made once and kept in the bar manager's items.</summary>
		private BarItem GetCommandBarItem(CommandInfo commandInfo)
		{
			// Found by ID, which InitializeBarItem sets to the command's system name.
			BarItem barItem = this.barManager.Items.FindItem(commandInfo.SystemName);
			if (barItem == null)
			{
				barItem = new StandardBarItem(this.framework);
				this.InitializeBarItem(barItem, commandInfo);
				// Added to the bar manager's items so that later calls for the same command get
				// this instance back.
				this.barManager.Items.Add(barItem);
			}

			return barItem;
		}

		/// <summary>
		/// Shows a command on a bar item: its text, tooltip, icon, category and shortcut (the user's
		/// from "Syritia.StandardUI.Shortcuts", else the default one).
		/// </summary>
		private void InitializeBarItem(BarItem barItem, CommandInfo commandInfo)
		{
			// UpdateToolbarCommandStates reads the CommandInfo back from the tag.
			barItem.Tag = commandInfo;
			barItem.ID = commandInfo.SystemName;
			barItem.Text = this.GetString(commandInfo.DisplayName);
			barItem.Visible = commandInfo.CommandType != CommandType.Invisible;
			// Without a category, the first segment of the system name is used: "Edit.Copy" goes
			// to "Edit".
			string category = string.IsNullOrEmpty(commandInfo.Category) ? commandInfo.SystemName.Split('.')[0] : commandInfo.Category;
			// Each category is added once, and the item keeps its index in the bar manager's list.
			if (!this.barManager.Categories.Contains(category))
			{
				this.barManager.Categories.Add(category);
			}

			barItem.CategoryIndex = this.barManager.Categories.IndexOf(category);
			barItem.Shortcut = commandInfo.DefaultShortcut;
			// When the shortcuts section exists, it replaces the defaults entirely: a command it
			// does not list gets no shortcut, and for a command listed twice the last entry wins.
			ShortcutConfiguration[] shortcuts = (ShortcutConfiguration[])this.framework.ConfigurationService.ReadConfiguration("Syritia.StandardUI.Shortcuts");
			if (shortcuts != null)
			{
				barItem.Shortcut = Shortcut.None;
				foreach (ShortcutConfiguration shortcut in shortcuts)
				{
					if (shortcut.CommandName == commandInfo.SystemName)
					{
						barItem.Shortcut = shortcut.Shortcut;
					}
				}
			}

			barItem.Tooltip = this.GetString(commandInfo.ToolTipText);
			// The shortcut text is appended to the tooltip, giving for example "Copy (Ctrl+C)".
			if (barItem.Shortcut != Shortcut.None)
			{
				barItem.Tooltip += string.Format(CultureInfo.CurrentCulture, " ({0})", barItem.ShortcutText);
			}

			Icon icon = commandInfo.Icon;
			if (icon != null)
			{
				// Each item gets its own image list with its icon at index 0.
				barItem.ImageList = new ImageList { ColorDepth = ColorDepth.Depth32Bit };
				barItem.ImageList.Images.Add(icon);
				barItem.ImageIndex = 0;
			}

			if (commandInfo.CommandType == CommandType.DynamicUI)
			{
				// The handler is added on every InitializeBarItem call for the command, and it
				// keeps the bar item's text in step with the command's current display name.
				commandInfo.DisplayNameChanged += delegate
				{
					DynamicUICommand command = commandInfo.Command as DynamicUICommand;
					if (command != null)
					{
						barItem.Text = this.GetString(command.DisplayName);
					}
				};
			}
		}

		/// <summary>Gets a command of the configuration; an unknown one is traced and gives null.</summary>
		private CommandInfo GetCommandInfo(string commandName)
		{
			ISyritiaCommandManager commandManager = (ISyritiaCommandManager)this.framework.Site.GetService(typeof(ISyritiaCommandManager));
			// Checked first, so an unknown name is traced and gives null instead of being passed
			// to GetCommandInfo.
			if (!commandManager.Contains(commandName))
			{
				SyritiaStandardUI.TraceEvent(TraceEventType.Error, 0, "The command '{0}' of the menu or toolbar configuration is not configured.", commandName);
				return null;
			}

			return commandManager.GetCommandInfo(commandName);
		}

		private string GetString(string resourceId)
		{
			ICommonResourceService2 resourceService = (ICommonResourceService2)this.framework.Site.GetService(typeof(ICommonResourceService2));
			// Without a resource service, the key itself is shown as text.
			return resourceService != null ? resourceService.GetString(resourceId, CultureInfo.CurrentUICulture) : resourceId;
		}

		/// <summary>Enables, disables and checks the toolbar buttons as their commands tell for the focused window.</summary>
		private void UpdateToolbarCommandStates()
		{
			// A tick is ignored while the framework or the bar manager is not yet set.
			if (this.framework == null || this.barManager == null)
			{
				return;
			}

			IFrameworkWindow2 window = this.framework.FocusedFrameworkWindow;
			// With no focused window, commands are asked with an empty context and a null control.
			string context = window != null ? window.WindowContext : string.Empty;
			object control = window != null ? window.Control : null;
			foreach (Bar bar in this.barManager.Bars)
			{
				// Only the toolbars are polled; the main menu bar is skipped.
				if ((bar.BarStyle & BarStyle.IsMainMenu) != 0)
				{
					continue;
				}

				foreach (BarItem barItem in bar.Items)
				{
					CommandInfo commandInfo = barItem.Tag as CommandInfo;
					// Separators carry no CommandInfo, and drop-downs are parent items; both are
					// skipped.
					if (commandInfo == null || barItem is ParentBarItem)
					{
						continue;
					}

					try
					{
						// A command not available in the context gets None, which leaves the
						// button disabled and unchecked.
						CommandStates states = commandInfo.IsAvailable(context) ? commandInfo.GetCommandState(context, control) : CommandStates.None;
						barItem.Enabled = (states & CommandStates.Enabled) > 0;
						barItem.Checked = (states & CommandStates.Checked) > 0;
					}
					catch (Exception ex)
					{
						// A failing command disables only its own button and is traced; the loop
						// goes on with the other items.
						barItem.Enabled = false;
						SyritiaStandardUI.TraceEvent(TraceEventType.Error, 0, "The state of the command '{0}': {1}", commandInfo.SystemName, ex.Message);
					}
				}
			}
		}

		#endregion

		#region Status bar

		internal void SetStatusBarText(string text)
		{
			this.statusTextPanel.Text = text;
		}

		#endregion

		#region Workspaces and layout

		/// <summary>Loads the layout of the control bars; false when the storage holds none.</summary>
		internal bool LoadWorkspace(AppStateSerializer serializer)
		{
			// The first call stores the layout the configuration made before any saved state
			// replaces it; later calls skip this.
			if (!this.startupLayoutStored)
			{
				// The layout as the configuration made it, kept for the reset of workspaces.
				this.startupLayoutStored = true;
				this.WorkspaceManager.StoreStartupLayout();
			}

			// A null serializer gives false without loading anything.
			return serializer != null && this.dockingManager.LoadDockState(serializer);
		}

		/// <summary>Stores the layout of the control bars.</summary>
		internal void SaveWorkspace(AppStateSerializer serializer)
		{
			if (serializer != null)
			{
				this.dockingManager.SaveDockState(serializer);
			}
		}

		internal void ShowAllControlBars()
		{
			foreach (Control control in this.dockingManager.ControlsArray)
			{
				this.dockingManager.SetDockVisibility(control, true);
			}
		}

		/// <summary>Keeps the active item of each toolbar drop-down in the user's configuration.</summary>
		internal void SaveUISettings()
		{
			if (this.barManager == null)
			{
				return;
			}

			List<ToolbarDropDownItemConfiguration> activeItems = new List<ToolbarDropDownItemConfiguration>();
			foreach (Bar bar in this.barManager.Bars)
			{
				foreach (BarItem barItem in bar.Items)
				{
					ToolbarParentBarItem dropDown = barItem as ToolbarParentBarItem;
					// Drop-downs with no active item are not written.
					if (dropDown != null && dropDown.ActiveItemCommandName.Length != 0)
					{
						activeItems.Add(new ToolbarDropDownItemConfiguration(dropDown.CollectionCommandName, dropDown.ActiveItemCommandName));
					}
				}
			}

			// The written array replaces the whole section, and is empty when no drop-down has an
			// active item.
			this.framework.ConfigurationService.WriteConfiguration(ToolbarDropDownItemsSection, activeItems.ToArray());
		}

		#endregion

		#region MDI windows

		internal void CascadeMdiWindows()
		{
			this.ArrangeMdiWindows(MdiLayout.Cascade);
		}

		internal void TileMdiWindowsHorizontal()
		{
			this.ArrangeMdiWindows(MdiLayout.TileHorizontal);
		}

		internal void TileMdiWindowsVertical()
		{
			this.ArrangeMdiWindows(MdiLayout.TileVertical);
		}

		/// <summary>Shows the editors as tabs.</summary>
		internal void TabMdiWindows()
		{
			// The children get their minimize and maximize boxes back before the tabbed MDI
			// manager attaches.
			this.SetMdiChildrenSizeable(true);
			this.tabbedMdiManager.AttachToMdiContainer(this);
			this.tabbedMdiMode = true;
			this.unTabbedMode = false;
		}

		/// <summary>Shows one editor at a time, maximized, without tabs.</summary>
		internal void UnTabMdiWindows()
		{
			// After detaching, every child is maximized and loses its minimize and maximize boxes,
			// so only one editor shows at a time.
			this.tabbedMdiManager.DetachFromMdiContainer(this, true);
			this.tabbedMdiMode = false;
			this.unTabbedMode = true;
			this.SetMdiChildrenSizeable(false);
			foreach (Form child in this.MdiChildren)
			{
				child.WindowState = FormWindowState.Maximized;
			}
		}

		private void ArrangeMdiWindows(MdiLayout layout)
		{
			// Cascade and tile leave both modes; setting each child to Normal undoes the
			// maximizing done by UnTabMdiWindows before LayoutMdi arranges them.
			this.tabbedMdiManager.DetachFromMdiContainer(this, true);
			this.tabbedMdiMode = false;
			this.unTabbedMode = false;
			this.SetMdiChildrenSizeable(true);
			foreach (Form child in this.MdiChildren)
			{
				child.WindowState = FormWindowState.Normal;
			}

			this.LayoutMdi(layout);
		}

		private void SetMdiChildrenSizeable(bool sizeable)
		{
			foreach (Form child in this.MdiChildren)
			{
				child.MaximizeBox = sizeable;
				child.MinimizeBox = sizeable;
			}
		}

		#endregion

		protected override void OnClosed(EventArgs e)
		{
			// Set before the base method raises Closed, so handlers already see IsClosed true, and
			// no further tick runs.
			this.isClosed = true;
			this.commandStateTimer.Stop();
			base.OnClosed(e);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The workspace manager is disposed only if it was ever created through its lazy
				// property.
				this.commandStateTimer.Dispose();
				if (this.workspaceManager != null)
				{
					this.workspaceManager.Dispose();
				}

				// Disposing the container also disposes the docking and bar managers made with it.
				this.components.Dispose();
			}

			base.Dispose(disposing);
		}
	}
}
