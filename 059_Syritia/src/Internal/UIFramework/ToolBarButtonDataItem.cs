namespace Syritia.Internal.UIFramework
{
    using System;
    using System.Reflection;
    using Syritia.UIFramework;
    using System.Windows.Input;
    using System.ComponentModel;
    using System.Windows.Media;
    using Syritia.WpfCommon;


    /// <summary>
    /// Data item for a command based button.
    /// </summary>
    [Obfuscation(Exclude = true)]
    internal class ToolBarButtonDataItem : ToolBarCommandDataItem
    {
        /// <summary>
        /// The image source of the button
        /// </summary>
        private ImageSource imageSource;

        /// <summary>
        /// The command for the button.
        /// </summary>
        private ICommand command;

        /// <summary>
        /// Initializes a new instance of the <see cref="ToolBarButtonDataItem"/> class.
        /// </summary>
        /// <param name="logic">The toolbar logic.</param>
        /// <param name="configuration">
        /// The button configuration, containing button specific setting as well as the name of the
        /// command to create the button from.
        /// </param>
        internal ToolBarButtonDataItem(ToolBarLogic logic, ToolbarButtonConfiguration configuration)
            : base(logic, CheckNotNull(configuration))
        {
            // Overrides the SystemName taken from the command info with the configured name.
            Configuration = configuration;
            SystemName = configuration.SystemName;

            // CommandInfo was resolved by name in the base constructor; a name the logic cannot
            // resolve makes these calls fail if it returns null.
            RegisterDynamicUICommands();

            UpdateImageSource();
            UpdateCommand();

            // Attached after the initial setup so the constructor does not trigger the handlers.
            PropertyChanging += OnBeforeUpdateButtonProperties;
            PropertyChanged += OnUpdateButtonProperties;
        }

        /// <summary>
        /// Checks that the configuration is not <see langword="null"/>.
        /// </summary>
        /// <param name="configuration">The configuration to check.</param>
        /// <returns>The command name in the configuration.</returns>
        private static string CheckNotNull(ToolbarButtonConfiguration configuration)
        {
            if (configuration == null)
            {
                throw new ArgumentNullException("configuration");
            }

            return configuration.CommandName;
        }

        #region Properties
        /// <summary>
        /// Gets the image source of the button.
        /// </summary>
        public ImageSource ImageSource
        {
            get
            {
                return imageSource;
            }

            set
            {
                if (imageSource != value)
                {
                    imageSource = value;
                    OnPropertyChanged("ImageSource");
                }
            }
        }

        /// <summary>
        /// Gets the command to be executed when the button is pressed.
        /// </summary>
        public ICommand Command
        {
            get
            {
                // Holds the routed command registered for the command info; stays null for
                // collection commands.
                return command;
            }

            protected set
            {
                if (command != value)
                {
                    command = value;
                    OnPropertyChanged("Command");
                }
            }
        }

        /// <summary>
        /// Gets the button configuration.
        /// </summary>
        public ToolbarButtonConfiguration Configuration
        {
            get;
            private set;
        }

        /// <summary>
        /// <para>This method checks whether the CommandInfo command is 
        /// dynamic. If this is the case the command registers in the 
        /// update events (displayTextChanged, ImageUriChanged, 
        /// TooltipTextChanged) 
        /// </para>
        /// <para>If the CommandInfo command is not dynmaic no update
        /// method will be called </para>
        /// </summary>
        private void RegisterDynamicUICommands()
        {
            if (CommandInfo.CommandType == CommandType.Dynamic)
            {
                CommandInfo.DisplayNameChanged += OnCommandInfoDisplayNameChanged;
                CommandInfo.SmallImageUriChanged += OnCommandInfoSmallImageUriChanged;
                CommandInfo.ToolTipTextChanged += OnCommandInfoToolTipTextChanged;
            }
        }

        /// <summary>
        /// Unregisters from CommandInfo events
        /// </summary>
        private void UnregisterDynamicUICommands()
        {
            CommandInfo.DisplayNameChanged -= OnCommandInfoDisplayNameChanged;
            CommandInfo.SmallImageUriChanged -= OnCommandInfoSmallImageUriChanged;
            CommandInfo.ToolTipTextChanged -= OnCommandInfoToolTipTextChanged;
        }

        private void OnCommandInfoDisplayNameChanged(object sender, EventArgs e)
        {
            UpdateDisplayName();
        }

        private void OnCommandInfoSmallImageUriChanged(object sender, EventArgs e)
        {
            UpdateImageSource();
        }

        private void OnCommandInfoToolTipTextChanged(object sender, EventArgs e)
        {
            UpdateTooltipText();
        }
        #endregion Properties
        #region button update methods

        /// <summary>
        /// Updates the image source of the button.
        /// </summary>
        private void UpdateImageSource()
        {
            if (!string.IsNullOrEmpty(CommandInfo.LargeImageUri))
            {
                ImageSource = Logic.GetImageSourceFromUri(new Uri(CommandInfo.LargeImageUri));
            }
        }

        /// <summary>
        /// Updates the command of the button.
        /// </summary>
        private void UpdateCommand()
        {
            if (CommandInfo.CommandType != CommandType.Collection)
            {
                // The previous registration is released before the replacement is registered.
                if (Command != null)
                {
                    Logic.UnregisterRoutedCommand(Command as RoutedCommand);
                }

                // Setting Command raises a change notification so bound buttons pick up the new
                // command.
                Command = Logic.RegisterRoutedCommand(CommandInfo);
            }
        }
        #endregion update methods

        /// <summary>
        /// Updates the specific button properties
        /// before the command field is updated.
        /// </summary>
        /// <param name="sender">Not used.</param>
        /// <param name="e">The command info property has changed.</param>
        private void OnBeforeUpdateButtonProperties(object sender, PropertyChangingEventArgs e)
        {
            if (e.PropertyName == "CommandInfo")
            {
                // Detaches from the outgoing command info before it is replaced.
                UnregisterDynamicUICommands();
            }
        }

        /// <summary>
        /// Updates the specific button properties
        /// after the command field has been updated.
        /// </summary>
        /// <param name="sender">Not used.</param>
        /// <param name="e">The command info property has changed.</param>
        private void OnUpdateButtonProperties(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "CommandInfo")
            {
                RegisterDynamicUICommands();

                UpdateImageSource();
                UpdateCommand();
            }
        }

        #region Disposing
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The disposed check keeps a second Dispose from unregistering the command again.
                if (!IsDisposed)
                {
                    if (Command != null)
                    {
                        Logic.UnregisterRoutedCommand(Command as RoutedCommand);
                    }
                }
            }
            base.Dispose(disposing);
        }
        #endregion Disposing
    }
}
