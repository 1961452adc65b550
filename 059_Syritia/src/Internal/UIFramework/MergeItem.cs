/*
 * Pairs an arbitrary object with a merge order and an optional group of child items, and reports
 * whether the item or anything beneath it carries merge information. A merge order of 0 counts as
 * no order.
 */
using Syritia.UIFramework;

namespace Syritia.Internal.UIFramework
{
    internal class MergeItem
    {
        public MergeItem()
        {
        }

        public MergeItem(int mergeOrder, object mergeObject)
        {
            this.mergeOrder = mergeOrder;
            this.mergeObject = mergeObject;
        }

        private int mergeOrder;
        private object mergeObject;
        private MergeItemGroup itemGroup;

        /// <summary>
        /// Replaces any previous group and returns the new one so the caller can fill it.
        /// </summary>
        public MergeItemGroup CreateItemGroup(string systemName, string displayName)
        {
            return this.itemGroup = new MergeItemGroup(systemName, displayName);
        }

        public int MergeOrder
        {
            get
            {
                return this.mergeOrder;
            }
            set
            {
                this.mergeOrder = value;
            }
        }

        public object MergeObject
        {
            get
            {
                return this.mergeObject;
            }
            set
            {
                this.mergeObject = value;
            }
        }

        public MergeItemGroup ItemGroup
        {
            get
            {
                return this.itemGroup;
            }
        }

        public bool HasItems
        {
            get
            {
                return this.itemGroup != null && this.itemGroup.Items.Count > 0;
            }
        }

        /// <summary>
        /// True when this item has an order or any child in its group does, checked recursively
        /// through nested groups; an item with order 0 whose group holds a child with order 5
        /// returns true.
        /// </summary>
        public bool HasMergeInformation
        {
            get
            {
                return this.mergeOrder != 0 || (this.HasItems && this.ItemGroup.HasMergeInformation);
            }
        }

        public bool HasMergeOrder
        {
            get
            {
                return this.mergeOrder != 0;
            }
        }

        /// <summary>
        /// Compares merge orders only, so both operands must be non-null; only &lt; and &gt; are
        /// defined here.
        /// </summary>
        public static bool operator >(MergeItem left, MergeItem right)
        {
            return left.mergeOrder > right.mergeOrder;
        }

        public static bool operator <(MergeItem left, MergeItem right)
        {
            return left.mergeOrder < right.mergeOrder;
        }
    }
}
