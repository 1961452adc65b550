namespace Syritia.Internal.UIFramework
{
    using System;
    using System.Collections.ObjectModel;
    using System.Globalization;
    using System.Reflection;
    using System.Windows.Input;
    using Syritia.Components;
    using Syritia.UIFramework;
    using Syritia.WpfCommon;

    /// <summary>
    /// Represents the data for all kind of menu items including menu itself.
    /// </summary>
    [Obfuscation(Exclude = true)]
    internal class MenuDataItem : ViewModelBase 
    {
        /// <summary>
        /// The menu item text.
        /// </summary>
        private string text;

        /// <summary>
        /// The menu item tool tip.
        /// </summary>
        private string toolTip;

        /// <summary>
        /// The menu item icon URI
        /// </summary>
        private string iconUri = null;

        /// <summary>
        /// The automation name of the menu item
        /// </summary>
        private string automationId = null;

        /// <summary>
        /// Whether this menu item is a separator or not.
        /// </summary>
        private bool isSeparator;

        /// <summary>
        /// Represents the item is checked or not.
        /// </summary>
        private bool isChecked;

        /// <summary>
        /// The command info for this menu data item.
        /// </summary>
        private CommandInfo commandInfo;
        
        /// <summary>
        /// A routed commandinstance for this menu.
        /// </summary>
        private RoutedUICommand routedUICommand = null;

        /// <summary>
        /// The ICommonResourceService instance.
        /// </summary>
        private ICommonResourceService commonResourceService = null;

        /// <summary>
        /// The menu data items' child data items.
        /// </summary>
        private ObservableCollection<MenuDataItem> items = new ObservableCollection<MenuDataItem>();

        /// <summary>
        /// Initializes a new instance of the <see cref="MenuDataItem" /> class.
        /// </summary>
        /// <param name="systemName">The data item's name</param>
        /// <param name="displayName">The data item's display name</param>
        /// <param name="commonResourceService">An ICommonResourceService instance.</param>
        internal MenuDataItem(string systemName, string displayName, ICommonResourceService commonResourceService)
        {
            if (displayName == null)
            {
                throw new ArgumentNullException("displayName");
            }

            if (commonResourceService == null)
            {
                throw new ArgumentNullException("commonResourceService");
            }

            // A display name of "-" marks a separator, which gets empty text and no automation id.
            if (displayName == "-")
            {
                this.isSeparator = true;
                this.text = string.Empty;
            }
            else
            {
                // The display name is its own fallback, so a missing resource shows the raw name.
                this.text = commonResourceService.GetString(displayName, displayName, CultureInfo.CurrentUICulture);
                // WPF marks access keys with underscores, so ampersand markers are converted; for
                // example "&File" becomes "_File".
                this.text = this.text.Replace('&', '_');
                this.automationId = "AID_MenuItem_" + systemName;
            }

            // Icon URI is set to empty rather than left null.
            this.iconUri = string.Empty;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MenuDataItem"/> class.
        /// </summary>
        /// <param name="commandInfo">The command info.</param>
        public MenuDataItem(CommandInfo commandInfo)        
        {            
            // This constructor sets only the command and automation id; text, tool tip, icon and
            // routed command stay unset, and a null argument throws.
            this.commandInfo = commandInfo;
            this.automationId = "AID_MenuItem_" + commandInfo.OriginalName;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MenuDataItem" /> class.
        /// </summary>
        /// <param name="commandInfo">The command info.</param>
        /// <param name="commonResourceService">An ICommonResourceService instance.</param>
        /// <param name="uiFramework">The UIFramework instsance.</param>
        public MenuDataItem(CommandInfo commandInfo, ICommonResourceService commonResourceService, WpfUIFramework uiFramework)
        {
            if (commandInfo == null)
            {
                throw new ArgumentNullException("commandInfo");
            }

            if (commonResourceService == null)
            {
                throw new ArgumentNullException("commonResourceService");
            }
                 
            if (uiFramework == null)
            {
                throw new ArgumentNullException("uiFramework");
            }

            this.commandInfo = commandInfo;
            this.commonResourceService = commonResourceService;
            this.text = commonResourceService.GetString(commandInfo.DisplayName, commandInfo.DisplayName, CultureInfo.CurrentUICulture);
            this.text = this.text.Replace('&', '_');
           
            if (!string.IsNullOrEmpty(commandInfo.ToolTipText))
            {
                this.toolTip = commonResourceService.GetString(commandInfo.ToolTipText, commandInfo.ToolTipText, CultureInfo.CurrentUICulture);
            }
                       
            this.iconUri = commandInfo.SmallImageUri;
            
            // Separators get no routed command, so Command stays null for them.
            if (commandInfo.CommandType != CommandType.Separator)
            {
                this.routedUICommand = uiFramework.RegisterRoutedCommand(commandInfo, null);
            }

            this.automationId = "AID_MenuItem_" + commandInfo.OriginalName;

            // Listen to the dynamic properties of the command.
            if (this.commandInfo.CommandType == CommandType.Dynamic)
            {
                this.commandInfo.DisplayNameChanged += new EventHandler(this.commandInfo_DisplayNameChanged);
                this.commandInfo.SmallImageUriChanged += new EventHandler(this.commandInfo_SmallImageUriChanged);
                this.commandInfo.ToolTipTextChanged += new EventHandler(this.commandInfo_ToolTipTextChanged);
            }
        }

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Gets or sets the item text.
        /// </summary>
        /// <value>The item text.</value>
        public string Text
        {
            get
            {
                return this.text;
            }

            set
            {
                if (value != this.text)
                {
                    this.text = value;
                    this.OnPropertyChanged("Text");
                }
            }
        }

        /// <summary>
        /// Gets or sets the tool tip text.
        /// </summary>
        /// <value>The tool tip.</value>
        public string ToolTip
        {
            get
            {
                return this.toolTip;
            }

            set
            {
                if (value != this.toolTip)
                {
                    // An empty tool tip is stored as null so no empty tool tip is shown.
                    this.toolTip = string.IsNullOrEmpty(value) ? null : value;
                    this.OnPropertyChanged("ToolTip");
                }
            }
        }

        /// <summary>
        /// Gets whether this menu item is a separator.
        /// </summary>
        /// <value><c>true</c> if is separator; otherwise, <c>false</c>.</value>
        public bool IsSeparator
        {
            get
            {
                return this.isSeparator;
            }
        }

        /// <summary>
        /// Gets or sets the icon URI.
        /// </summary>
        /// <value>The icon URI.</value>
        public string IconUri
        {
            get
            {
                return this.iconUri;
            }

            set
            {
                if (value != this.iconUri)
                {
                    this.iconUri = value;
                    this.OnPropertyChanged("IconUri");
                }
            }
        }

        /// <summary>
        /// Gets the child items of this menu item.
        /// </summary>
        /// <value>The items.</value>
        public ObservableCollection<MenuDataItem> Items
        {
            get
            {
                return this.items;
            }
        }

        /// <summary>
        /// Gets or sets the value indicating whether this item is currently selected.
        /// </summary>
        /// <value>True if selected, false otherwise.</value>
        public bool IsChecked
        {
            get
            {
                return this.isChecked;
            }

            set
            {
                if (value != this.isChecked)
                {
                    this.isChecked = value;
                    this.OnPropertyChanged("IsChecked");
                }
            }
        }

        /// <summary>
        /// Gets the command.
        /// </summary>
        public CommandInfo CommandInfo
        {
            get
            {
                return this.commandInfo;
            }
        }

        /// <summary>
        /// Gets the command to invoke when this item is clicked.
        /// </summary>
        /// <value>The command.</value>
        public RoutedUICommand Command
        {
            get
            {
                return this.routedUICommand;
            }
        }

        /// <summary>
        /// Gets the data item itself.
        /// </summary>
        public MenuDataItem DataItem
        {
            get
            {
                // Exposes the item itself for bindings that need the whole data object.
                return this;
            }
        }

        /// <summary>
        /// Gets the automation ID used by the automation tests.
        /// </summary>
        /// <value>The automation ID.</value>
        public string AutomationId
        {
            get
            {
                return this.automationId;
            }
        }
        #endregion

        /// <summary>
        /// Handles the DisplayNameChanged event of the commandInfo control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void commandInfo_DisplayNameChanged(object sender, EventArgs e)
        {
            var command = (this.commandInfo.Command as DynamicUICommand);
            if (command != null)
            {
                // Unlike the constructor, this lookup passes no fallback and does not convert
                // ampersands.
                Text = this.commonResourceService.GetString(
                    command.DisplayName,
                    CultureInfo.CurrentUICulture);
            }
        }

        /// <summary>
        /// Handles the SmallImageUriChanged event of the commandInfo control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void commandInfo_SmallImageUriChanged(object sender, EventArgs e)
        {
            var command = (this.commandInfo.Command as DynamicUICommand);
            if (command != null)
            {
                IconUri = command.SmallImageUri;
            }
        }

        /// <summary>
        /// Handles the ToolTipTextChanged event of the commandInfo control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void commandInfo_ToolTipTextChanged(object sender, EventArgs e)
        {
            var command = (this.commandInfo.Command as DynamicUICommand);
            if (command != null)
            {
                // A missing tool tip resource yields an empty string, which the setter stores as
                // null.
                ToolTip = this.commonResourceService.GetString(
                    command.ToolTipText,
                    string.Empty,
                    CultureInfo.CurrentUICulture);
            }
        }
    }
}
