namespace Syritia.Internal.UIFramework
{
    using System;
    using System.ComponentModel;
    using System.Reflection;
    using System.Threading;
    using Syritia.UIFramework;
    using Syritia.WpfCommon;
    using System.Windows;

    /// <summary>
    /// Abstract base class for toolbar command based data items.
    /// </summary>
    [Obfuscation(Exclude = true)]
    internal abstract class ToolBarCommandDataItem : ToolBarControlDataItem
    {
        /// <summary>
        /// The name of the command.
        /// </summary>
        private string commandName = string.Empty;

        /// <summary>
        /// The retrieved command info.
        /// </summary>
        private CommandInfo commandInfo;

        /// <summary>
        /// The shortcut text.
        /// </summary>
        private string shortcutText = string.Empty;

        /// <summary>
        /// Occurs when property is changing.
        /// </summary>
        private PropertyChangingEventHandler propertyChanging;

        /// <summary>
        /// Initializes a new instance of the <see cref="ToolBarCommandDataItem"/> class.
        /// </summary>
        /// <param name="logic">The toolbar logic.</param>
        /// <param name="commandName">
        /// The name of the command to create the button from.
        /// </param>
        protected ToolBarCommandDataItem(ToolBarLogic logic, string commandName)
        {
            // The name-based constructor resolves the command info through the logic, so both
            // arguments are required before any property is touched.
            if (logic == null)
            {
                throw new ArgumentNullException("logic");
            }

            if (commandName == null)
            {
                throw new ArgumentNullException("commandName");
            }

            Logic = logic;
            CommandName = commandName;

            // Setting CommandInfo here raises PropertyChanged, which fills SystemName,
            // DisplayName, tooltip and shortcut text before the derived constructor body runs.
            UpdateCommandInfo();
        }

        /// <summary>
        /// Takes an already resolved command info, so no lookup by name is done; the command name
        /// is taken from its SystemName.
        /// </summary>
        protected ToolBarCommandDataItem(ToolBarLogic logic, CommandInfo commandInfo)
        {
            if (logic == null)
            {
                throw new ArgumentNullException("logic");
            }

            if (commandInfo == null)
            {
                throw new ArgumentNullException("commandInfo");
            }

            Logic = logic;
            CommandName = commandInfo.SystemName;
            // CommandName is set first so that the name-equality check inside
            // UpdateCommandProperties finds no change and raises no second CommandName
            // notification.
            CommandInfo = commandInfo;
        }

        /// <summary>
        /// Gets or sets the toolbar logic.
        /// </summary>
        protected ToolBarLogic Logic
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the command name.
        /// </summary>
        public string CommandName
        {
            get
            {
                return commandName;
            }

            protected set
            {
                if (commandName != value)
                {
                    commandName = value;
                    OnPropertyChanged("CommandName");
                }
            }
        }

        /// <summary>
        /// Gets or sets the command info.
        /// </summary>
        public virtual CommandInfo CommandInfo
        {
            get
            {
                return commandInfo;
            }

            protected set
            {
                // Reference comparison: assigning the same instance again raises neither
                // PropertyChanging nor PropertyChanged.
                if (commandInfo != value)
                {
                    // PropertyChanging is raised while the old value is still stored, so listeners
                    // can detach from the outgoing command info.
                    OnPropertyChanging("CommandInfo");
                    commandInfo = value;
                    OnPropertyChanged("CommandInfo");
                }
            }
        }

        /// <summary>
        /// Gets the shortcut text.
        /// </summary>
        public string ShortcutText
        {
            get
            {
                return shortcutText;
            }

            protected set
            {
                if (shortcutText != value)
                {
                    shortcutText = value;
                    OnPropertyChanged("ShortcutText");
                }
            }
        }

        #region UpdateXYZProperties

        /// <summary>
        /// Update the object properties.
        /// </summary>
        protected void UpdateCommandInfo()
        {
            // Reassigning runs the full PropertyChanging and PropertyChanged cycle only when the
            // logic returns a different instance.
            CommandInfo = Logic.GetCommandInfo(CommandName);
        }

        /// <summary>
        /// Occurs when a property is changing.
        /// </summary>
        public event PropertyChangingEventHandler PropertyChanging
        {
            // Lock-free add: the combined delegate is only stored if no other thread replaced the
            // field meanwhile; otherwise the loop retries with the newer value.
            add
            {
                PropertyChangingEventHandler oldHandler;
                PropertyChangingEventHandler currentHandler = propertyChanging;
                do
                {
                    oldHandler = currentHandler;
                    PropertyChangingEventHandler newHandler = (PropertyChangingEventHandler)Delegate.Combine(oldHandler, value);
                    currentHandler = Interlocked.CompareExchange(ref propertyChanging, newHandler, oldHandler);
                }
                while (currentHandler != oldHandler);
            }
            // Same compare-and-swap retry as add, so concurrent removals cannot lose a
            // subscription.
            remove
            {
                PropertyChangingEventHandler oldHandler;
                PropertyChangingEventHandler currentHandler = propertyChanging;
                do
                {
                    oldHandler = currentHandler;
                    PropertyChangingEventHandler newHandler = (PropertyChangingEventHandler)Delegate.Remove(oldHandler, value);
                    currentHandler = Interlocked.CompareExchange(ref propertyChanging, newHandler, oldHandler);
                }
                while (currentHandler != oldHandler);
            }
        }

        /// <summary>
        /// Raises the <see cref="PropertyChanging"/> event.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected virtual void OnPropertyChanging(string propertyName)
        {
            // Copied to a local so a handler removed on another thread between the null check and
            // the call cannot cause a null invocation.
            PropertyChangingEventHandler handler = propertyChanging;

            if (handler != null)
            {
                PropertyChangingEventArgs e = new PropertyChangingEventArgs(propertyName);
                handler(this, e);
            }
        }

        /// <summary>
        /// Raises the PropertyChanged event and calls update methods.
        /// </summary>
        /// <param name="propertyName">The name of the property changed.</param>
        protected override void OnPropertyChanged(string propertyName)
        {
            // Base listeners are notified before the derived properties are refreshed.
            base.OnPropertyChanged(propertyName);

            // Only a new command info triggers the refresh; CommandInfo must not be null at this
            // point or the update methods throw.
            if (propertyName == "CommandInfo")
            {
                UpdateControlProperties();
                UpdateCommandProperties();
            }
        }

        /// <summary>
        /// Updates the control properties.
        /// </summary>
        protected void UpdateControlProperties()
        {
            SystemName = CommandInfo.SystemName;
            UpdateDisplayName();
            UpdateTooltipText();
        }

        /// <summary>
        /// Updates the display of the tool tip text.
        /// </summary>
        protected void UpdateTooltipText()
        {
            // An empty tooltip key leaves the previous tooltip text unchanged rather than clearing
            // it.
            if (!String.IsNullOrEmpty(CommandInfo.ToolTipText))
            {
                TooltipText = Logic.GetCommonResourceString(CommandInfo.ToolTipText);
            }
        }

        /// <summary>
        /// Updates the display name.
        /// </summary>
        protected void UpdateDisplayName()
        {
            DisplayName = Logic.GetCommonResourceString(CommandInfo.DisplayName);
        }

        /// <summary>
        /// Updates the properties.
        /// </summary>
        protected void UpdateCommandProperties()
        {
            // Reads the field directly; it holds the same value as the CommandInfo property.
            CommandName = commandInfo.SystemName;
            var keyGesture = ExtendedKeyGestureConverter.Convert(CommandInfo.DefaultShortcut);
            // When the default shortcut gives no gesture, the previous shortcut text stays as it
            // was.
            if (keyGesture != null)
            {
                ShortcutText = keyGesture.DisplayString;
            }
        }
     #endregion UpdateXYZProperties
    }
}
