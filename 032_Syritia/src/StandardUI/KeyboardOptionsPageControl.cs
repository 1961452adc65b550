/*
 * Lets the user review and reassign keyboard shortcuts for the main form's commands inside the
 * options dialog. Initialize wraps each bar item that carries a CommandInfo tag and a category in
 * a CommandListItem. Each wrapper keeps a pending shortcut separate from the bar item's live one.
 * The search box filters these wrappers into the list view, and selecting one shows its
 * description and pending shortcut. Assign, Remove and Reset All change only the pending shortcuts
 * and set the shortcutListChanged or shortcutListReset flag. Apply then copies pending values onto
 * the bar items and either writes the user shortcuts through the configuration service or resets
 * that section.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Syncfusion.Windows.Forms.Tools.XPMenus;

using Syritia.Components;
using Syritia.UIFramework;

namespace Syritia.StandardUI
{
    /// <summary>
    /// Control for keyboard options.
    /// </summary>
    public class KeyboardOptionsPageControl : UserControl, ISyritiaOptionsPage
    {
        private Label commandsLabel;
        private Label descriptionLabel;
        private Label descriptionTextLabel;
        private ListView commandsListBox;
        private ColumnHeader nameColumnHeader;
        /// <summary>
        /// Read-only box showing the selected command's pending shortcut; its ShortcutChanged event
        /// drives whether Remove is enabled.
        /// </summary>
        private ShortcutControl currentShortcutControl;
        /// <summary>
        /// Editable box that captures the key combination the user presses; its ShortcutChanged
        /// event drives whether Assign is enabled.
        /// </summary>
        private ShortcutControl newShortcutControl;
        private Button assignButton;
        private Label currentShortcutLabel;
        private Button removeButton;
        private Label newShortcutLabel;
        private Button resetAllButton;
        private Label searchCommandLabel;
        private TextBox searchCommandTextBox;

        /// <summary>
        /// Source of the bar items; when it is null the command list stays empty and Apply saves
        /// nothing.
        /// </summary>
        private StandardUIForm mainForm;
        /// <summary>
        /// Set by Assign, Remove or a successful Validate that assigns a key; on Apply it causes
        /// the full list of user shortcuts to be written to configuration.
        /// </summary>
        private bool shortcutListChanged;
        /// <summary>
        /// Set by Reset All, which also clears shortcutListChanged; if nothing is assigned
        /// afterwards, Apply resets the stored section instead of writing a list.
        /// </summary>
        private bool shortcutListReset;
        private ICommonResourceService2 resServ;

        /// <summary>
        /// All eligible commands in load order; the list view shows only a filtered subset, so
        /// conflict checks and saving go through this list rather than the control.
        /// </summary>
        private List<CommandListItem> commandList;

        private System.ComponentModel.Container components;

        /// <summary>
        /// Initializes a new instance of the <see cref="KeyboardOptionsPageControl"/> class.
        /// </summary>
        public KeyboardOptionsPageControl()
        {
            InitializeComponent();
        }

        #region InitializeComponent
        #region Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(KeyboardOptionsPageControl));
            this.commandsLabel = new System.Windows.Forms.Label();
            this.descriptionLabel = new System.Windows.Forms.Label();
            this.descriptionTextLabel = new System.Windows.Forms.Label();
            this.commandsListBox = new System.Windows.Forms.ListView();
            this.nameColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.assignButton = new System.Windows.Forms.Button();
            this.currentShortcutLabel = new System.Windows.Forms.Label();
            this.removeButton = new System.Windows.Forms.Button();
            this.newShortcutLabel = new System.Windows.Forms.Label();
            this.resetAllButton = new System.Windows.Forms.Button();
            this.searchCommandLabel = new System.Windows.Forms.Label();
            this.searchCommandTextBox = new System.Windows.Forms.TextBox();
            this.currentShortcutControl = new ShortcutControl();
            this.newShortcutControl = new ShortcutControl();
            this.SuspendLayout();
            // 
            // commandsLabel
            // 
            resources.ApplyResources(this.commandsLabel, "commandsLabel");
            this.commandsLabel.Name = "commandsLabel";
            // 
            // descriptionLabel
            // 
            resources.ApplyResources(this.descriptionLabel, "descriptionLabel");
            this.descriptionLabel.Name = "descriptionLabel";
            // 
            // descriptionTextLabel
            // 
            resources.ApplyResources(this.descriptionTextLabel, "descriptionTextLabel");
            this.descriptionTextLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.descriptionTextLabel.Name = "descriptionTextLabel";
            // 
            // commandsListBox
            // 
            resources.ApplyResources(this.commandsListBox, "commandsListBox");
            this.commandsListBox.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.nameColumnHeader});
            this.commandsListBox.FullRowSelect = true;
            this.commandsListBox.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.commandsListBox.HideSelection = false;
            this.commandsListBox.MultiSelect = false;
            this.commandsListBox.Name = "commandsListBox";
            this.commandsListBox.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.commandsListBox.UseCompatibleStateImageBehavior = false;
            this.commandsListBox.View = System.Windows.Forms.View.Details;
            this.commandsListBox.SelectedIndexChanged += new System.EventHandler(this.commandsListBox_SelectedIndexChanged);
            // 
            // nameColumnHeader
            // 
            resources.ApplyResources(this.nameColumnHeader, "nameColumnHeader");
            // 
            // assignButton
            // 
            resources.ApplyResources(this.assignButton, "assignButton");
            this.assignButton.Name = "assignButton";
            this.assignButton.Click += new System.EventHandler(this.assignButton_Click);
            // 
            // currentShortcutLabel
            // 
            resources.ApplyResources(this.currentShortcutLabel, "currentShortcutLabel");
            this.currentShortcutLabel.Name = "currentShortcutLabel";
            // 
            // removeButton
            // 
            resources.ApplyResources(this.removeButton, "removeButton");
            this.removeButton.Name = "removeButton";
            this.removeButton.Click += new System.EventHandler(this.removeButton_Click);
            // 
            // newShortcutLabel
            // 
            resources.ApplyResources(this.newShortcutLabel, "newShortcutLabel");
            this.newShortcutLabel.Name = "newShortcutLabel";
            // 
            // resetAllButton
            // 
            resources.ApplyResources(this.resetAllButton, "resetAllButton");
            this.resetAllButton.Name = "resetAllButton";
            this.resetAllButton.Click += new System.EventHandler(this.resetAllButton_Click);
            // 
            // searchCommandLabel
            // 
            resources.ApplyResources(this.searchCommandLabel, "searchCommandLabel");
            this.searchCommandLabel.Name = "searchCommandLabel";
            // 
            // searchCommandTextBox
            // 
            resources.ApplyResources(this.searchCommandTextBox, "searchCommandTextBox");
            this.searchCommandTextBox.Name = "searchCommandTextBox";
            this.searchCommandTextBox.TextChanged += new System.EventHandler(this.searchCommandTextBox_TextChanged);
            // 
            // currentShortcutControl
            // 
            resources.ApplyResources(this.currentShortcutControl, "currentShortcutControl");
            this.currentShortcutControl.Name = "currentShortcutControl";
            this.currentShortcutControl.ReadOnly = true;
            this.currentShortcutControl.Shortcut = System.Windows.Forms.Shortcut.None;
            this.currentShortcutControl.ShortcutChanged += new System.EventHandler(this.currentShortcutControl_ShortcutChanged);
            // 
            // newShortcutControl
            // 
            resources.ApplyResources(this.newShortcutControl, "newShortcutControl");
            this.newShortcutControl.Name = "newShortcutControl";
            this.newShortcutControl.Shortcut = System.Windows.Forms.Shortcut.None;
            this.newShortcutControl.ShortcutChanged += new System.EventHandler(this.newShortcutControl_ShortcutChanged);
            // 
            // KeyboardOptionsPageControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.searchCommandTextBox);
            this.Controls.Add(this.searchCommandLabel);
            this.Controls.Add(this.resetAllButton);
            this.Controls.Add(this.currentShortcutControl);
            this.Controls.Add(this.newShortcutControl);
            this.Controls.Add(this.assignButton);
            this.Controls.Add(this.currentShortcutLabel);
            this.Controls.Add(this.removeButton);
            this.Controls.Add(this.newShortcutLabel);
            this.Controls.Add(this.commandsListBox);
            this.Controls.Add(this.descriptionTextLabel);
            this.Controls.Add(this.descriptionLabel);
            this.Controls.Add(this.commandsLabel);
            this.Name = "KeyboardOptionsPageControl";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
        #endregion

        /// <summary>
        /// Releases all resources used by this Control.
        /// </summary>
        /// <param name="disposing">A value indicating whether the resources that are managed 
        /// by the application can be disposed.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                // The resource service is a static shared by all CommandListItem instances and was
                // set in Initialize, so disposing the page drops that shared reference.
                CommandListItem.ResourceService = null;
            }
            base.Dispose(disposing);
        }

        private void loadCommandList()
        {
            // The list is rebuilt from scratch, so calling this again discards pending, unapplied
            // shortcut changes.
            this.commandList = new List<CommandListItem>();

            if (this.mainForm != null)
            {
                var barManager = this.mainForm.BarMgr;
                foreach (BarItem barItem in this.mainForm.BarMgr.Items)
                {
                    // Only commands tagged with CommandInfo that belong to a category are listed;
                    // CategoryIndex is used as an index into barManager.Categories by the
                    // CommandListItem constructor.
                    if (barItem.Tag is CommandInfo && barItem.CategoryIndex >= 0)
                    {
                        this.commandList.Add(new CommandListItem(barItem, barManager));
                    }
                }
            }
        }

        private void updateCommandListControl()
        {
            this.commandsListBox.BeginUpdate();

            // Clearing and refilling the items drops the selection; the first remaining item is
            // reselected further down.
            this.commandsListBox.Items.Clear();

            var filterText = this.searchCommandTextBox.Text;
            IEnumerable<CommandListItem> filteredCommandList;
            // An empty search box shows every command. Otherwise the filter is a case-insensitive
            // substring match on the category-qualified text, so 'copy' matches an item text such
            // as 'Edit.Copy'.
            if (string.IsNullOrEmpty(filterText))
            {
                // No filtering.
                filteredCommandList = this.commandList.AsEnumerable();
            }
            else
            {
                // Filter commands.
                filteredCommandList = this.commandList.Where(
                    item => (item.Text.IndexOf(filterText, System.StringComparison.CurrentCultureIgnoreCase) >= 0)
                    );
            }

            foreach (var item in filteredCommandList)
            {
                this.commandsListBox.Items.Add(item);
            }

            // -2 is the ListView autosize width value, used so the single headerless column fits
            // the control.
            this.commandsListBox.Columns[0].Width = -2;

            if (this.commandsListBox.Items.Count > 0)
            {
                // Selecting the first item raises SelectedIndexChanged, which refreshes the
                // description and both shortcut boxes through updateCurrentCommandSettings.
                this.commandsListBox.Items[0].Selected = true;
            }

            this.commandsListBox.EndUpdate();
        }

        private void saveShortcutList()
        {
            if (this.mainForm != null)
            {
                // The bar items are touched only if some edit or a reset happened since the page
                // was loaded.
                if (this.shortcutListChanged || this.shortcutListReset)
                {
                    // Clear all changed shortcuts.
                    List<CommandListItem> changedItems = this.commandList.Where(
                        ci => ci.BarItem.Shortcut != ci.Shortcut
                        ).ToList();
                    // Every changed bar item is cleared before any is given its new value. A
                    // shortcut moved from command A to command B is therefore never held by both
                    // bar items at once.
                    changedItems.ForEach(ci => ci.BarItem.Shortcut = Shortcut.None);

                    // Apply changed shortcuts.
                    changedItems.ForEach(ci => ci.ApplyShortcut());

                    // shortcutListChanged takes precedence over a reset. After Reset All followed
                    // by an assignment, the whole pending list, defaults included, is written
                    // instead of the section being reset.
                    if (this.shortcutListChanged)
                    {
                        // Create list with user defined shortcuts.
                        var shortcutConfigurationList = new System.Collections.ArrayList();
                        foreach (CommandListItem item in this.commandList)
                        {
                            // Commands whose pending shortcut is None return null and are left
                            // out, so the saved list holds only commands that have a key.
                            ShortcutConfiguration shortcutConfiguration = item.CreateShortcutConfiguration();
                            if (shortcutConfiguration != null)
                            {
                                shortcutConfigurationList.Add(shortcutConfiguration);
                            }
                        }

                        // Save user defined shortcuts.
                        var configurationService = (Syritia.Components.ISyritiaConfigurationService)this.Site.GetService(
                            typeof(Syritia.Components.ISyritiaConfigurationService)
                            );
                        // Without a configuration service the bar items are still updated, but
                        // nothing is persisted.
                        if (configurationService != null)
                        {
                            configurationService.WriteConfiguration(
                                "Syritia.StandardUI.Shortcuts",
                                (ShortcutConfiguration[])shortcutConfigurationList.ToArray(typeof(ShortcutConfiguration))
                                );
                        }
                    }
                    else if (this.shortcutListReset)
                    {
                        // This removes all persisted custom shortcuts, making the application load the 
                        // default shortcuts when it starts up again.
                        var configurationService = (Syritia.Components.ISyritiaConfigurationService)this.Site.GetService(
                            typeof(Syritia.Components.ISyritiaConfigurationService)
                            );
                        if (configurationService != null)
                        {
                            configurationService.ResetUserSection(
                                "Syritia.StandardUI.Shortcuts"
                                );
                        }
                    }
                }
            }
        }

        private void updateCurrentCommandSettings()
        {
            // With no selection only the description is cleared; the two shortcut boxes keep their
            // previous contents.
            if (this.commandsListBox.SelectedItems.Count > 0)
            {
                var item = (CommandListItem)this.commandsListBox.SelectedItems[0];

                if (item.Shortcut != Shortcut.None)
                {
                    this.descriptionTextLabel.Text = item.Description;
                }
                else
                {
                    if (item.BarItem != null)
                    {
                        // For these edit command IDs with no shortcut of their own, the localized
                        // ShortcutPartially text and a fixed key name are appended. For Edit.Copy
                        // the result is '<description> (<ShortcutPartially> Ctrl+C)'. Each named
                        // key is also in the set CanAssignShortcut refuses.
                        if (item.BarItem.ID == "Edit.Cut")
                        {
                            this.descriptionTextLabel.Text = string.Format(
                                "{0} ({1} {2})", item.Description,
                                this.resServ.GetString("ShortcutPartially", CultureInfo.CurrentUICulture), "Ctrl+X"
                                );
                        }
                        else if (item.BarItem.ID == "Edit.Copy")
                        {
                            this.descriptionTextLabel.Text = string.Format(
                                "{0} ({1} {2})", item.Description,
                                this.resServ.GetString("ShortcutPartially", CultureInfo.CurrentUICulture), "Ctrl+C"
                                );
                        }
                        else if (item.BarItem.ID == "Edit.Paste")
                        {
                            this.descriptionTextLabel.Text = string.Format(
                                "{0} ({1} {2})", item.Description,
                                this.resServ.GetString("ShortcutPartially", CultureInfo.CurrentUICulture), "Ctrl+V"
                                );
                        }
                        else if (item.BarItem.ID == "Edit.Delete")
                        {
                            // Here the key name comes from the enum name of Shortcut.Del rather
                            // than from a literal.
                            this.descriptionTextLabel.Text = string.Format(
                                "{0} ({1} {2})", item.Description,
                                this.resServ.GetString("ShortcutPartially", CultureInfo.CurrentUICulture), Shortcut.Del.ToString()
                                );
                        }
                        else if (item.BarItem.ID == "Edit.Undo")
                        {
                            this.descriptionTextLabel.Text = string.Format(
                                "{0} ({1} {2})", item.Description,
                                this.resServ.GetString("ShortcutPartially", CultureInfo.CurrentUICulture), "Ctrl+Z"
                                );
                        }
                        else if (item.BarItem.ID == "Edit.Redo")
                        {
                            this.descriptionTextLabel.Text = string.Format(
                                "{0} ({1} {2})", item.Description,
                                this.resServ.GetString("ShortcutPartially", CultureInfo.CurrentUICulture), "Ctrl+Y"
                                );
                        }
                        else
                        {
                            this.descriptionTextLabel.Text = item.Description;
                        }
                    }
                    else
                    {
                        this.descriptionTextLabel.Text = item.Description;
                    }
                }

                // Setting these raises ShortcutChanged, which enables Remove only when the command
                // has a shortcut and disables Assign until a new key is captured.
                this.currentShortcutControl.Shortcut = item.Shortcut;
                this.newShortcutControl.Shortcut = Shortcut.None;
            }
            else
            {
                this.descriptionTextLabel.Text = string.Empty;
            }
        }

        /// <summary>
        /// Returns false when the key is refused or the user keeps it on another command. If the
        /// user agrees to take it over, the other command's pending shortcut is cleared as a side
        /// effect.
        /// </summary>
        private bool CanAssignShortcut(CommandListItem commandListItem, Shortcut newShortcut)
        {
            bool result = true;

            // These nine combinations are refused outright with a warning, whatever command is
            // selected; the key is rendered for the message by casting the Shortcut to Keys.
            if (newShortcut == Shortcut.CtrlC      ||
                newShortcut == Shortcut.CtrlIns    ||
                newShortcut == Shortcut.CtrlV      ||
                newShortcut == Shortcut.ShiftIns   ||
                newShortcut == Shortcut.CtrlX      ||
                newShortcut == Shortcut.CtrlA      ||
                newShortcut == Shortcut.CtrlZ      ||
                newShortcut == Shortcut.CtrlY      ||
                newShortcut == Shortcut.Del)
            {
                KeysConverter converter = new KeysConverter();
                MessageBox.Show(
                    this, 
                    string.Format(Syritia.Properties.Resources.ShortcutNotAllowed, 
                        converter.ConvertToString((Keys)newShortcut)
                    ), 
                    Syritia.Properties.Resources.Warning, 
                    MessageBoxButtons.OK, 
                    MessageBoxIcon.Warning
                    );
                return false;
            }

            // The search covers all commands, not just the filtered ones shown. The selected item
            // cannot match itself, because CheckShortcut calls this only when the item's shortcut
            // differs from the new one.
            foreach (CommandListItem item in this.commandList)
            {
                if (item.Shortcut == newShortcut)
                {
                    KeysConverter converter = new KeysConverter();
                    // No is the default button, so pressing Enter keeps the other command's
                    // shortcut and refuses the assignment.
                    DialogResult dr = MessageBox.Show(
                        this,
                        string.Format(Syritia.Properties.Resources.ShortcutAlreadyUsed,
                            converter.ConvertToString((Keys)newShortcut),
                            item.Text,
                            commandListItem.Text
                        ),
                        Syritia.Properties.Resources.Warning,
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Warning, 
                        MessageBoxDefaultButton.Button2
                        );

                    if (dr == DialogResult.Yes)
                    {
                        // Yes clears only the other command's pending value; its bar item changes
                        // on Apply.
                        item.Shortcut = Shortcut.None;
                    }
                    else
                    {
                        result = false;
                    }
                    // Only the first command found holding this key is considered.
                    break;
                }
            }

            return result;
        }

        #region ISyritiaOptionsPage Members

        /// <summary>
        /// Initialize Control.
        /// </summary>
        public void Initialize()
        {
            // The main form comes from the framework's static property; if it is null, no commands
            // are loaded.
            this.mainForm = StandardUIFramework.MainForm;
            this.resServ = (ICommonResourceService2)this.Site.GetService(typeof(ICommonResourceService2));
            this.commandsListBox.Site = this.Site;
            // This must be set before the list is filled. Selecting the first item triggers
            // updateCurrentCommandSettings, which reads Description through this static service.
            CommandListItem.ResourceService = this.resServ;
            this.loadCommandList();
            this.updateCommandListControl();
        }

        /// <summary>
        /// Validate user data.
        /// </summary>
        bool ISyritiaOptionsPage.Validate()
        {
            // Validation also commits a key that was typed in the new-shortcut box but not yet
            // assigned. It fails if that key is refused or the user declines to take it from
            // another command.
            return CheckShortcut();
        }

        /// <summary>
        /// Show error message.
        /// </summary>
        public void ShowError()
        {
        }

        /// <summary>
        /// Save user data.
        /// </summary>
        public void Apply()
        {
            this.saveShortcutList();
        }

        /// <summary>
        /// Can the Control display help?
        /// </summary>
        /// <returns>True if help can be displayed.</returns>
        public bool CanHelp()
        {
            return false;
        }

        /// <summary>
        /// Display help.
        /// </summary>
        public void Help()
        {
        }

        #endregion

        private void commandsListBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            this.updateCurrentCommandSettings();
        }

        private void assignButton_Click(object sender, System.EventArgs e)
        {
            // The result is ignored here; a refused key simply stays in the new-shortcut box.
            this.CheckShortcut();
        }

        private bool CheckShortcut()
        {
            bool result = true;

            // Returns true without changes when no key was captured, nothing is selected, or the
            // key equals the command's current pending one.
            if (this.newShortcutControl.Shortcut != Shortcut.None && this.commandsListBox.SelectedItems.Count > 0)
            {
                CommandListItem item = (CommandListItem)this.commandsListBox.SelectedItems[0];

                if (item.Shortcut != this.newShortcutControl.Shortcut)
                {
                    result = this.CanAssignShortcut(item, this.newShortcutControl.Shortcut);
                    if (result)
                    {
                        item.Shortcut = this.newShortcutControl.Shortcut;
                        this.currentShortcutControl.Shortcut = this.newShortcutControl.Shortcut;
                        // Marks the list for writing on Apply; the bar item itself is not changed
                        // yet.
                        this.shortcutListChanged = true;
                    }
                }
            }

            return result;
        }

        private void removeButton_Click(object sender, System.EventArgs e)
        {
            if (this.commandsListBox.SelectedItems.Count == 0)
            {
                return;
            }
            ((CommandListItem)this.commandsListBox.SelectedItems[0]).Shortcut = Shortcut.None;
            this.currentShortcutControl.Shortcut = Shortcut.None;
            // Removing clears only the pending value; like an assignment, it reaches the bar item
            // and configuration on Apply.
            this.shortcutListChanged = true;
        }

        private void resetAllButton_Click(object sender, System.EventArgs e)
        {
            this.shortcutListReset = true;
            // Clearing the change flag makes Apply reset the stored section, unless a later Assign
            // or Remove sets the flag again.
            this.shortcutListChanged = false;

            foreach (CommandListItem item in this.commandList)
            {
                // Each pending shortcut returns to its CommandInfo default; bar items stay
                // unchanged until Apply.
                item.ResetShortcut();
            }

            // Refreshes the shortcut shown for the selected command, which the reset may have
            // changed.
            this.updateCurrentCommandSettings();
        }

        private void currentShortcutControl_ShortcutChanged(object sender, System.EventArgs e)
        {
            // Keeps Remove usable only while the selected command shows a shortcut.
            this.removeButton.Enabled = this.currentShortcutControl.Shortcut != Shortcut.None;
        }

        private void newShortcutControl_ShortcutChanged(object sender, System.EventArgs e)
        {
            // Keeps Assign usable only while a key combination has been captured.
            this.assignButton.Enabled = this.newShortcutControl.Shortcut != Shortcut.None;
        }

        private void searchCommandTextBox_TextChanged(object sender, System.EventArgs e)
        {
            // Each change to the search text rebuilds the list and reselects its first item.
            this.updateCommandListControl();
        }

        /// <summary>
        /// List view row for one command. It wraps the bar item and keeps a pending shortcut that
        /// can differ from the bar item's until ApplyShortcut copies it over.
        /// </summary>
        private class CommandListItem : ListViewItem
        {
            private BarItem barItem;
            private Shortcut shortcut;
            /// <summary>
            /// Static, so one service is shared by every item of every page instance; Initialize
            /// sets it and Dispose clears it.
            /// </summary>
            private static ICommonResourceService2 commonResourceService;

            public CommandListItem(BarItem barItem, StandardMainFrameBarManager barManager)
            {
                this.barItem = barItem;
                // The pending value starts equal to the bar item's live shortcut, so
                // saveShortcutList sees only later edits as changes.
                this.shortcut = barItem.Shortcut;
                // The row text is the category name, a dot and the cleaned command name; this is
                // the text the search box matches against.
                this.Text = string.Format(
                    "{0}.{1}",
                    barManager.Categories[barItem.CategoryIndex],
                    formatCommandName(barItem.Text)
                    );
            }

            /// <summary>
            /// Trailing dots and '&amp;' markers are stripped for display, so 'Save &amp;As...'
            /// becomes 'Save As'.
            /// </summary>
            private static string formatCommandName(string text)
            {
                string result = text.TrimEnd('.');
                // When the removed '&' was the last character, pos + 1 exceeds the new length and
                // IndexOf throws ArgumentOutOfRangeException. The exception is caught and the
                // already-stripped string is returned, so 'Tools&' gives 'Tools'.
                try
                {
                    int pos = result.IndexOf('&', 0);
                    while (pos >= 0)
                    {
                        result = result.Remove(pos, 1);
                        // Searching from pos + 1 skips the character that moved into pos, so a
                        // doubled '&&' keeps one '&': 'A && B' gives 'A & B'.
                        pos = result.IndexOf('&', pos + 1);
                    }
                }
                catch (System.ArgumentOutOfRangeException)
                {
                    // ignore exception
                }

                return result;
            }

            public void ResetShortcut()
            {
                // The default comes from the CommandInfo tag, which loadCommandList requires on
                // every listed item.
                this.shortcut = ((CommandInfo)this.barItem.Tag).DefaultShortcut;
            }

            public void ApplyShortcut()
            {
                this.barItem.Shortcut = this.shortcut;
                // The tooltip is rebuilt from the description, with the shortcut text appended in
                // parentheses when a key is set, so it matches the new key.
                this.barItem.Tooltip = this.Description;

                if (this.barItem.Shortcut != Shortcut.None)
                {
                    this.barItem.Tooltip += string.Format(" ({0})", this.barItem.ShortcutText);
                }
            }

            public ShortcutConfiguration CreateShortcutConfiguration()
            {
                // None yields null, so commands without a key are omitted from the saved
                // configuration; otherwise the entry is keyed by the CommandInfo SystemName.
                if (this.shortcut != Shortcut.None)
                {
                    return new ShortcutConfiguration(
                        ((CommandInfo)this.barItem.Tag).SystemName,
                        this.shortcut
                        );
                }

                return null;
            }

            public string Description
            {
                get
                {
                    // Looks up the CommandInfo tooltip resource with an empty-string fallback;
                    // this needs ResourceService to be set first.
                    return CommandListItem.ResourceService.GetString(
                        ((CommandInfo)this.barItem.Tag).ToolTipText,
                        string.Empty, CultureInfo.CurrentUICulture
                        );
                }
            }

            public BarItem BarItem
            {
                get { return this.barItem; }
            }

            public Shortcut Shortcut
            {
                get { return this.shortcut; }
                set { this.shortcut = value; }
            }

            public static ICommonResourceService2 ResourceService
            {
                get { return commonResourceService; }
                set { commonResourceService = value; }
            }
        }
    }
}
