namespace Syritia.Internal.UIFramework
{
    using System;
    using System.Collections.ObjectModel;
    using System.Collections.Generic;
    using Syritia.UIFramework;
    using Syritia.WpfCommon;
    using System.Reflection;

    /// <summary>
    /// Provides all the information for the split button control.
    /// </summary>
    [Obfuscation(Exclude = true)]
    internal class ToolBarSplitButtonDataItem : ToolBarButtonDataItem
    {
        /// <summary>
        /// Holds the system name of the sub command last applied to the button, so a rebuilt
        /// collection can be checked against it.
        /// </summary>
        private string currentSubItemSystemName;
        private ObservableCollection<ToolBarSubControlDataItem> subDataItems = new ObservableCollection<ToolBarSubControlDataItem>();
        /// <summary>
        /// Starts at -1 so that the assignment of 0 in the constructor differs from the stored
        /// value and applies the first sub command's properties.
        /// </summary>
        private int currentSubitemIndex = -1;

        /// <summary>
        /// Initializes a new instance of the <see cref="ToolBarSplitButtonDataItem"/> class.
        /// </summary>
        /// <param name="logic">The toolbar logic object.</param>
        /// <param name="configuration">The configuration item.</param>
        internal ToolBarSplitButtonDataItem(
            ToolBarLogic logic,
            ToolbarButtonConfiguration configuration)
            : base(logic, configuration)
        {
            // A split button is only meaningful for a collection command; any other command type
            // is rejected at construction.
            var collectionCommand = CommandInfo.Command as CollectionCommand;
            if (collectionCommand == null)
            {
                throw new InvalidOperationException(
                    "The command in the button configuration is not a collection command");
            }

            // The collection command is kept separately because CommandInfo is later replaced by
            // the currently selected sub command.
            this.CollectionCommandInfo = this.CommandInfo;
            this.CurrentSubitemIndex = 0;
        }

        /// <summary>
        /// Gets the collection command info.
        /// </summary>
        /// <value>The collection command info.</value>
        public CommandInfo CollectionCommandInfo { get; private set;}

        /// <summary>
        /// Gets or sets the index of the current sub item.
        /// </summary>
        /// <value>The index of the current sub item.</value>
        public int CurrentSubitemIndex
        {
            get
            {
                return this.currentSubitemIndex;
            }

            set
            {
                // Setting the same index again does nothing, so a changed collection at an
                // unchanged index needs UpdateSplitButtonProperties called directly.
                if (this.currentSubitemIndex != value)
                {
                    // Assign the given value.
                    this.currentSubitemIndex = value;

                    // Apply the property values of the subcommand to the split-button properties.
                    UpdateSplitButtonProperties();

                    // Notify the property change.
                    this.OnPropertyChanged("CurrentSubitemIndex");
                }
            }
        }

        /// <summary>
        /// Gets the sub control data items.
        /// </summary>
        /// <value>The sub control data items.</value>
        public ObservableCollection<ToolBarSubControlDataItem> SubDataItems
        {
            get
            {
                return this.subDataItems;
            }
        }

        /// <summary>
        /// Updates the split button properties.
        /// </summary>
        private void UpdateSplitButtonProperties()
        {
            var collectionCommand = (this.CollectionCommandInfo.Command as CollectionCommand);
            // An index at or past the end of the sub command list leaves the button showing its
            // previous sub command.
            if (collectionCommand != null && this.CurrentSubitemIndex < collectionCommand.SubCommandInfos.Count)
            {
                // Get the current sub command.
                CommandInfo localCurrentSubCommandInfo = (collectionCommand.SubCommandInfos[this.CurrentSubitemIndex] as CommandInfo);
                if (localCurrentSubCommandInfo != null)
                {
                    // Set the data the button shall be aligned to.
                    this.CommandInfo = localCurrentSubCommandInfo;
                    // The image is replaced only when the sub command has a large image; otherwise
                    // the previous image stays.
                    if (!string.IsNullOrEmpty(this.CommandInfo.LargeImageUri))
                    {
                        this.ImageSource = Logic.GetImageSourceFromUri(new Uri(this.CommandInfo.LargeImageUri));
                    }

                    // Store the used sub item system name.
                    this.currentSubItemSystemName = localCurrentSubCommandInfo.SystemName;
                }
            }
        }

        /// <summary>
        /// Creates the sub data items.
        /// </summary>
        public void CreateSubDataItems()
        {
            // Existing sub items are disposed before the rebuild so repeated calls do not
            // accumulate items.
            this.RemoveSubDataItems();

            foreach (ToolBarSubControlDataItem item in GenerateCollectionCommandDataItems(this.CollectionCommandInfo))
            {
                this.SubDataItems.Add(item);
            }
        }

        /// <summary>
        /// Generate the data items for the command collection.
        /// </summary>
        /// <param name="collectionCommandInfo">The collection command info.</param>
        /// <returns>
        /// The command data items contained within the menu/tool strip item data items.
        /// </returns>
        private IEnumerable<ToolBarSubControlDataItem> GenerateCollectionCommandDataItems(CommandInfo collectionCommandInfo)
        {
            CollectionCommand collectionCommand = collectionCommandInfo.Command as CollectionCommand;
            // Enumeration is deferred, so the sub command list is read when CreateSubDataItems
            // iterates, not when this method is called.
            foreach (CommandInfo subCommandInfo in collectionCommand.SubCommandInfos)
            {
                // Label and separator command types are not considered.
                if (subCommandInfo.CommandType != CommandType.Label && subCommandInfo.CommandType != CommandType.Separator)
                {
                    // Button and dynamic command types are created here.
                    if (subCommandInfo.CommandType == CommandType.Button || subCommandInfo.CommandType == CommandType.Dynamic)
                    {
                        ToolBarSubControlDataItem subItem =
                            new ToolBarSubControlDataItem(this.Logic, subCommandInfo);

                        // Add the tool strip item to the menu/toolbar item.
                        yield return subItem;
                    }
                }
            }
        }

        /// <summary>
        /// Removes the sub data items.
        /// </summary>
        public void RemoveSubDataItems()
        {
            // Dispose all sub items itself.
            foreach (ToolBarSubControlDataItem item in this.SubDataItems)
            {
                item.Dispose();
            }

            this.SubDataItems.Clear();
        }

        /// <summary>
        /// Ensures the current subitem is valid.
        /// </summary>
        public void EnsureCurrentSubitemIsValid()
        {
            // The current sub item counts as valid while any sub command still carries its system
            // name, even if its position moved.
            bool isValid = false;
            CollectionCommand collectionCommand = this.CollectionCommandInfo.Command as CollectionCommand;
            if (collectionCommand != null)
            {
                foreach (CommandInfo commandInfo in collectionCommand.SubCommandInfos)
                {
                    if (commandInfo.SystemName == this.currentSubItemSystemName)
                    {
                        isValid = true;
                        break;
                    }
                }
            }

            // This subcommand has changed. Use the first commandinfo of the collection.
            if (!isValid)
            {
                // Index 0 would not trigger the setter, so the properties are refreshed by hand to
                // pick up the new first sub command.
                if (this.CurrentSubitemIndex == 0)
                {
                    // The index is still valid. Update the properties manually.
                    UpdateSplitButtonProperties();
                }
                else
                {
                    this.CurrentSubitemIndex = 0;
                }
            }
        }

        /// <summary>
        /// Sets the current sub item.
        /// </summary>
        /// <param name="systemName">The current sub item system name.</param>
        public void SetCurrentSubitem(string systemName)
        {
            CollectionCommand collectionCommand = this.CollectionCommandInfo.Command as CollectionCommand;
            if (collectionCommand != null)
            {
                for (int i = 0; i < collectionCommand.SubCommandInfos.Count; i++)
                {
                    CommandInfo commandInfo = collectionCommand.SubCommandInfos[i] as CommandInfo;
                    // An unknown system name leaves the current index unchanged.
                    if (commandInfo != null && commandInfo.SystemName == systemName)
                    {
                        // The current index of the collection command.
                        this.CurrentSubitemIndex = i;

                        // Current sub item has been properly updated.
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Dispose the contents.
        /// </summary>
        /// <param name="disposing">True if disposing, false otherwise.</param>
        protected override void Dispose(bool disposing)
        {
            // The IsDisposed check keeps a second Dispose call from disposing the sub items again.
            if (disposing && !base.IsDisposed)
            {
                this.RemoveSubDataItems();
            }

            base.Dispose(disposing);
        }
    }
}
