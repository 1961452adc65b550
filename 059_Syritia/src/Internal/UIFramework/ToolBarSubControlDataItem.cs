namespace Syritia.Internal.UIFramework
{
    using System;
    using System.Reflection;
    using Syritia.UIFramework;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.ComponentModel;


    /// <summary>
    /// Data item for sub ui controls.
    /// </summary>
    [Obfuscation(Exclude = true)]
    internal class ToolBarSubControlDataItem : ToolBarCommandDataItem
    {
        /// <summary>
        /// The image source of the button
        /// </summary>
        private ImageSource imageSource;

        /// <summary>
        /// The command for the button.
        /// </summary>
        private RoutedCommand command;

        /// <summary>
        /// Flag if the command item is checked or not.
        /// </summary>
        private bool isChecked;

        /// <summary>
        /// Built from an already resolved command info, so no name lookup happens.
        /// </summary>
        internal ToolBarSubControlDataItem(ToolBarLogic logic, CommandInfo commandInfo)
            : base(logic, commandInfo)
        {
            RegisterDynamicUICommands();

            UpdateImageSource();
            UpdateCommand();

            PropertyChanging += OnBeforeUpdateSubItemProperties;
            PropertyChanged += OnUpdateSubItemProperties;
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
        public RoutedCommand Command
        {
            get
            {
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
        /// Gets a value indicating whether this command is actually checked.
        /// </summary>
        /// <value><c>true</c> if this command is checked,
        /// otherwise <c>false</c>.</value>
        public bool IsChecked
        {
            get
            {
                return isChecked;
            }
            set
            {
                if (value != isChecked)
                {
                    isChecked = value;
                    OnPropertyChanged("IsChecked");
                }
            }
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
        /// Unregisters from CommandInfo events.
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
            if (!string.IsNullOrEmpty(CommandInfo.SmallImageUri))
            {
                // Sub items use the small image, unlike toolbar buttons which use the large one.
                ImageSource = Logic.GetImageSourceFromUri(new Uri(CommandInfo.SmallImageUri));
            }
        }

        /// <summary>
        /// Updates the command of the button.
        /// </summary>
        private void UpdateCommand()
        {
            if (CommandInfo.CommandType != CommandType.Collection)
            {
                // If command was assigned previously unregister it first.
                if (Command != null)
                {
                    Logic.UnregisterRoutedCommand(Command);
                }

                Command = Logic.RegisterRoutedCommand(CommandInfo);

                if (CommandInfo != null && CommandInfo.Command != null)
                {
                    // The checked state is read once here with null arguments and is not refreshed
                    // afterwards except when the command info changes.
                    Syritia.Components.CommandStates state = CommandInfo.Command.GetCommandState(null, null);
                    IsChecked = (state & Syritia.Components.CommandStates.Checked) == Syritia.Components.CommandStates.Checked;
                }
            }
        }
        #endregion update methods

        /// <summary>
        /// Updates the specific button properties
        /// before the command field is updated.
        /// </summary>
        /// <param name="sender">Not used.</param>
        /// <param name="e">The command info property has changed.</param>
        private void OnBeforeUpdateSubItemProperties(object sender, PropertyChangingEventArgs e)
        {
            if (e.PropertyName == "CommandInfo")
            {
                UnregisterDynamicUICommands();
            }
        }

        /// <summary>
        /// Updates the specific button properties
        /// after the command field has been updated.
        /// </summary>
        /// <param name="sender">Not used.</param>
        /// <param name="e">The command info property has changed.</param>
        private void OnUpdateSubItemProperties(object sender, PropertyChangedEventArgs e)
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
            // Skipped when already disposed so the command is not unregistered twice.
            if (disposing && !IsDisposed)
            {
                UnregisterDynamicUICommands();

                if (Command != null)
                {
                    Logic.UnregisterRoutedCommand(Command);
                }
            }

            base.Dispose(disposing);
        }
        #endregion Disposing
    }
}
