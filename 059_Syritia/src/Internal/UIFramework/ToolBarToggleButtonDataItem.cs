namespace Syritia.Internal.UIFramework
{
    using System.Reflection;
    using Syritia.UIFramework;
    using System;
    using System.Windows.Input;
    using System.Windows;
    using System.Windows.Media;
    using System.ComponentModel;
    using Syritia.Components;
    using Syritia.WpfCommon;


    /// <summary>
    /// Data item for a command based toggle button.
    /// </summary>
    [Obfuscation(Exclude = true)]
    internal class ToolBarToggleButtonDataItem : ToolBarCommandDataItem
    {
        /// <summary>
        /// The image source of the button
        /// </summary>
        private ImageSource imageSource;

        /// <summary>
        /// Flag if the button is checked or not.
        /// </summary>
        private bool isChecked;

        /// <summary>
        /// The command for the button.
        /// </summary>
        private ICommand command;

        #region cTor

        /// <summary>
        /// Initializes a new instance of the <see cref="ToolBarToggleButtonDataItem"/> class.
        /// </summary>
        /// <param name="logic">The toolbar logic.</param>
        /// <param name="configuration">
        /// The button configuration, containing button specific setting as well as the name of the
        /// command to create the button from.
        /// </param>
        internal ToolBarToggleButtonDataItem(ToolBarLogic logic, ToolbarButtonConfiguration configuration)
            : base(logic, CheckNotNull(configuration))
        {
            // Configuration and SystemName are set after the base constructor, so the SystemName
            // taken from the command info is overwritten by the configured one.
            Configuration = configuration;
            SystemName = configuration.SystemName;

            // CommandInfo is already resolved by the base constructor, so it can be inspected here
            // for a dynamic type.
            RegisterDynamicUICommands();

            UpdateImageSource();
            UpdateCommand();

            // Handlers are attached last, so the setup calls above do not run twice through the
            // change events.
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
            // Runs before the base constructor, which would otherwise throw for a null command
            // name with a less specific parameter name.
            if (configuration == null)
            {
                throw new ArgumentNullException("configuration");
            }

            return configuration.CommandName;
        }

        #endregion
        #region Properties

        /// <summary>
        /// Gets the state, whether the button is checked or not.
        /// </summary>
        public bool IsChecked
        {
            get
            {
                return isChecked;
            }

            set
            {
                if (isChecked != value)
                {
                    isChecked = value;
                    OnPropertyChanged("IsChecked");
                }
            }
        }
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
        /// Gets the command associated to the button.
        /// </summary>
        private ICommand InternalCommand
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the command to be executed when the button is pressed.
        /// </summary>
        public ICommand Command
        {
            get
            {
                // Created once on first access and reused; Dispose clears it so a later access
                // would build a new one.
                if (command == null)
                {
                    command = new RelayCommand(param =>
                    {
                        // Execution forwards to the routed command registered for the current
                        // command info; with none registered the press does nothing.
                        if (InternalCommand != null)
                        {
                            InternalCommand.Execute(param);
                        }
                    },
                    param =>
                    {
                        // Reports not executable when there is no command info, no underlying
                        // command, or the registered command is not a routed UI command.
                        if (CommandInfo != null && CommandInfo.Command != null)
                        {
                            var command = InternalCommand as RoutedUICommand;
                            if (command != null)
                            {
                                bool retValue = command.CanExecute(null, param as IInputElement);
                                // The checked state is refreshed as a side effect of each
                                // CanExecute query, so the toggle follows the command state
                                // whenever WPF requeries.
                                IsChecked = (CommandInfo.Command.CommandState & CommandStates.Checked) == CommandStates.Checked;
                                return retValue;
                            }
                        }

                        return false;
                    });
                }
                return command;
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
            // Only dynamic commands are subscribed; unsubscribing in UnregisterDynamicUICommands
            // is harmless for the other types because removing a handler that was never added does
            // nothing.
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
                // The large image is used for toolbar buttons, though the dynamic update is
                // triggered by the small image URI event.
                ImageSource = Logic.GetImageSourceFromUri(new Uri(CommandInfo.LargeImageUri));
            }
        }

        /// <summary>
        /// Updates the command of the button.
        /// </summary>
        private void UpdateCommand()
        {
            // Collection commands get no routed command; any command registered earlier stays in
            // place.
            if (CommandInfo.CommandType != CommandType.Collection)
            {
                // The previous routed command is unregistered before the new one is registered so
                // the logic does not keep stale registrations.
                if (InternalCommand != null)
                {
                    Logic.UnregisterRoutedCommand(InternalCommand as RoutedCommand);
                }

                InternalCommand = Logic.RegisterRoutedCommand(CommandInfo);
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
                // Runs while the old command info is still stored, so the handlers are removed
                // from the outgoing instance.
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
                // Runs after the new command info is stored, so the handlers attach to the
                // incoming instance.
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
                // The registered routed command is released before the wrapper command is
                // disposed.
                if (InternalCommand != null)
                {
                    Logic.UnregisterRoutedCommand(InternalCommand as RoutedCommand);
                }
                var disposable = command as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                    command = null;
                }
            }
            base.Dispose(disposing);
        }
        #endregion Disposing
    }
}
