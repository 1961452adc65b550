/*
 * Adds bulk add, replace and remove operations to lists of MergeItem, each done one item at a time
 * through the list's own Add, Clear and Remove.
 */
using System.Collections.Generic;
using System.Linq;
using Syritia.UIFramework;

namespace Syritia.Internal.UIFramework
{
    internal static class MergeExtensions
    {
        public static void AddRange(this IList<MergeItem> items, IEnumerable<MergeItem> collection)
        {
            foreach (var mergeItem in collection)
            {
                items.Add(mergeItem);
            }
        }

        public static void Replace(this IList<MergeItem> items, IEnumerable<MergeItem> collection)
        {
            items.Clear();
            items.AddRange(collection);
        }

        public static void RemoveAll(this IList<MergeItem> items, IEnumerable<MergeItem> collection)
        {
            // The source is copied first, so a lazy query over items itself is fully read before
            // any removal. Each entry removes at most one matching item, compared by reference
            // because MergeItem does not override Equals.
            var mergeItems = collection.ToList();
            for (int i = 0; i < mergeItems.Count; i++)
            {
                items.Remove(mergeItems[i]);
            }
        }
    }
}
