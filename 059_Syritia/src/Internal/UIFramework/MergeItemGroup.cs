/*
 * Names a group of merge items and holds them in a collection that callers change directly through
 * Items. Its merge information flag is read by MergeItem.HasMergeInformation, which is what makes
 * that check recursive.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Syritia.UIFramework;

namespace Syritia.Internal.UIFramework
{
    internal class MergeItemGroup
    {
        private string systemName;
        private string displayName;
        private Collection<MergeItem> itemCollection;

        /// <summary>
        /// Leaves both names null, so SystemName is null for a group made this way.
        /// </summary>
        public MergeItemGroup()
        {
            this.itemCollection = new Collection<MergeItem>();
        }

        public MergeItemGroup(string systemName)
        {
            this.systemName = systemName;

            this.itemCollection = new Collection<MergeItem>();
        }

        public MergeItemGroup(string systemName, string displayName)
        {
            this.systemName = systemName;
            this.displayName = displayName;

            this.itemCollection = new Collection<MergeItem>();
        }

        public string SystemName
        {
            get
            {
                // Falls back to the display name when the system name is null or empty; a group
                // made with "" and "File" reports "File".
                return string.IsNullOrEmpty(this.systemName) ? this.displayName : this.systemName;
            }
        }

        public string DisplayName
        {
            get
            {
                return this.displayName;
            }
        }

        public IList<MergeItem> Items
        {
            get
            {
                return this.itemCollection;
            }
        }

        public bool HasMergeInformation
        {
            get
            {
                // True as soon as any one item has merge information; an empty group returns
                // false.
                return itemCollection.Count(item => item.HasMergeInformation) > 0;
            }
        }
    }
}
