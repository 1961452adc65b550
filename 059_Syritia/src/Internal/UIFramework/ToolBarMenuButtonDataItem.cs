namespace Syritia.Internal.UIFramework
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using Syritia.UIFramework;
    using System.Reflection;

    /// <summary>
    /// Data item for a menu toolbar button.
    /// </summary>
    [Obfuscation(Exclude = true)]
    internal class ToolBarMenuButtonDataItem : ToolBarButtonDataItem
    {
        /// <summary>
        /// The sub commands of the menu.
        /// </summary>
        private ObservableCollection<ToolBarSubControlDataItem> subDataItems = new ObservableCollection<ToolBarSubControlDataItem>();

        /// <summary>
        /// Initializes a new instance of the <see cref="ToolBarMenuButtonDataItem"/> class.
        /// </summary>
        /// <param name="logic">The toolbar logic.</param>
        /// <param name="configuration">
        /// The button configuration, containing button specific setting as well as the name of the
        /// command to create the button from.
        /// </param>
        internal ToolBarMenuButtonDataItem(ToolBarLogic logic, ToolbarButtonConfiguration configuration)
            : base(logic, configuration)
        {
            // Only collection commands are valid here; the base constructor has already run, so a
            // wrong configuration fails after the button was set up.
            CollectionCommand collectionCommand = CommandInfo.Command as CollectionCommand;
            if (collectionCommand == null)
            {
                throw new InvalidOperationException("The command in the button configuration is not a collection command");
            }

            // Kept separately from CommandInfo so the menu root stays the same even if CommandInfo
            // is later replaced.
            CollectionCommandInfo = CommandInfo;
        }

        /// <summary>
        /// Gets the root command info for this menu.
        /// </summary>
        public CommandInfo CollectionCommandInfo
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the sub items of the my menu command.
        /// </summary>
        public ObservableCollection<ToolBarSubControlDataItem> SubDataItems
        {
            get
            {
                return subDataItems;
            }
        }

        public bool IsSubDataItemAvailable
        {
            get
            {
                // Stops at the first visible leaf, so nested collections are walked only as far as
                // needed; an empty or all-hidden tree gives false.
                return GenerateCollectionCommandSubInfos(CollectionCommandInfo).FirstOrDefault() != null ? true : false;
            }
        }

        /// <summary>
        /// Creates the sub data items.
        /// </summary>
        public void CreateSubDataItems()
        {
            // Existing items are disposed first, so repeated calls do not leak registered routed
            // commands.
            RemoveSubDataItems();
            foreach (ToolBarSubControlDataItem dataItem in GenerateCollectionCommandDataItems(CollectionCommandInfo))
            {
                SubDataItems.Add(dataItem);
            }
        }

        /// <summary>
        /// Creates the collection command items recursively.
        /// </summary>
        /// <param name="collectionCommandInfo">
        /// The root collection command info.
        /// </param>
        /// <returns>
        /// A collection of generated <see cref="ToolBarSubControlDataItem"/>'s.
        /// </returns>
        private IEnumerable<ToolBarSubControlDataItem> GenerateCollectionCommandDataItems(CommandInfo collectionCommandInfo)
        {
            // Nested collections are flattened into one list; hidden entries and whole hidden
            // subtrees are skipped.
            var collectionCommand = collectionCommandInfo.Command as CollectionCommand;
            foreach (CommandInfo subCommandInfo in collectionCommand.SubCommandInfos)
            {
                // Types other than Normal, Dynamic or Collection produce no item.
                if (subCommandInfo.CommandType != CommandType.Hidden)
                {
                    if (subCommandInfo.CommandType == CommandType.Normal || subCommandInfo.CommandType == CommandType.Dynamic)
                    {
                        var subItem = new ToolBarSubControlDataItem(Logic, subCommandInfo);
                        yield return subItem;
                    }
                    else if (subCommandInfo.CommandType == CommandType.Collection)
                    {
                        foreach (var subSubItem in GenerateCollectionCommandDataItems(subCommandInfo))
                        {
                            yield return subSubItem;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates the collection command items recursively.
        /// </summary>
        /// <param name="collectionCommandInfo">
        /// The root collection command info.
        /// </param>
        /// <returns>
        /// A collection of generated <see cref="CommandInfo"/>'s.
        /// </returns>
        private IEnumerable<CommandInfo> GenerateCollectionCommandSubInfos(CommandInfo collectionCommandInfo)
        {
            // Mirrors GenerateCollectionCommandDataItems but yields command infos without creating
            // items, so no routed commands are registered.
            var collectionCommand = collectionCommandInfo.Command as CollectionCommand;
            foreach (CommandInfo subCommandInfo in collectionCommand.SubCommandInfos)
            {
                if (subCommandInfo.CommandType != CommandType.Hidden)
                {
                    if (subCommandInfo.CommandType == CommandType.Normal || subCommandInfo.CommandType == CommandType.Dynamic)
                    {
                        yield return subCommandInfo;
                    }
                    else if (subCommandInfo.CommandType == CommandType.Collection)
                    {
                        foreach (var subSubCommandInfo in GenerateCollectionCommandSubInfos(subCommandInfo))
                        {
                            yield return subSubCommandInfo;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removes the sub data items.
        /// </summary>
        public void RemoveSubDataItems()
        {
            foreach (ToolBarSubControlDataItem dataItem in SubDataItems)
            {
                // Each sub item unregisters its routed command on dispose.
                dataItem.Dispose();
            }

            SubDataItems.Clear();
        }

        #region Disposing
        protected override void Dispose(bool disposing)
        {
            if (disposing && !IsDisposed)
            {
                // Sub items are released before the base disposes the menu button's own command.
                RemoveSubDataItems();
            }

            base.Dispose(disposing);
        }
        #endregion Disposing
    }
}
