namespace Syritia.Internal.UIFramework
{
   using System;
   using System.Collections.Generic;
   using System.Diagnostics;
   using System.Linq;

   /// <summary>
   /// Main class for merging all given <see cref="MergeItemGroup"/>s.
   /// </summary>
   class MergeManager
   {
      #region public

      /// <summary>
      /// Initializes a new instance of the <see cref="MergeManager"/> class.
      /// </summary>
      public MergeManager ()
      {
         itemGroupsToMerge = new List<MergeItemGroup> ();
         mergedItemGroups = new List<MergeItemGroup> ();
      }

      /// <summary>
      /// Adds a new <see cref="MergeItemGroup"/> to the list of groups ought to be merged.
      /// </summary>
      /// <param name="mergeItemGroup">The merge item group to add.</param>
      public void AddMergeItemGroup (MergeItemGroup mergeItemGroup)
      {
         itemGroupsToMerge.Add (mergeItemGroup);
      }

      /// <summary>
      /// Performs the complete <see cref="MergeItemGroup"/> merge process.
      /// </summary>
      public void Merge ()
      {
         mergedItemGroups = MergeAllGroups (itemGroupsToMerge);
      }

      /// <summary>
      /// Gets a <see cref="IEnumerable{T}"/> of all <see cref="MergeItemGroup"/>s afterwards.
      /// </summary>
      public IEnumerable<MergeItemGroup> MergedItems
      {
         [DebuggerStepThrough]
         get { return mergedItemGroups; }
      }

      #endregion

      #region private methods
      /// <summary>
      /// Merges all <see cref="MergeItemGroup"/>s with the same system name to one group each.
      /// </summary>
      /// <param name="groupsToMerge">The group to merge.</param>
      /// <returns>The list of <see cref="MergeItemGroup"/>s.</returns>
      private List<MergeItemGroup> MergeAllGroups (IEnumerable<MergeItemGroup> groupsToMerge)
      {
         var itemGroups = new List<MergeItemGroup> (groupsToMerge);
         var newGroups = new List<MergeItemGroup> ();
         // Each pass takes the system name of the first remaining group, merges every group with
         // that name and removes them all, so the loop ends once each distinct name has been
         // handled once and the output follows first appearance.
         while (itemGroups.Count > 0)
         {
            string systemName = itemGroups[0].SystemName;

            var currentItemGroups = from @group in itemGroups
                                    where @group.SystemName == systemName
                                    select @group;

            var newGroup = MergeGroups (currentItemGroups);
            newGroups.Add (newGroup);

            // Removing by name rather than by index keeps the loop from meeting a name twice;
            // without it the same groups would be merged again on every pass.
            itemGroups.RemoveAll (group => group.SystemName == systemName);
         }

         return newGroups;
      }

      /// <summary>
      /// Merges the given groups to a new one.
      /// </summary>
      /// <param name="groupsToMerge">The list of groups to merge.</param>
      /// <returns>A <see cref="MergeItemGroup"/> containing the result of the merging.</returns>
      private MergeItemGroup MergeGroups (IEnumerable<MergeItemGroup> groupsToMerge)
      {
         // Groups without merge information go first, so their items take the low generated orders
         // (1000, 2000, ...) ahead of items from groups that have merge information.
         var itemGroups = new List<MergeItemGroup> (groupsToMerge.Where (delegate (MergeItemGroup group)
         {
            return group.HasMergeInformation == false;
         }));
         itemGroups.AddRange (groupsToMerge.Where (delegate (MergeItemGroup group)
         {
            return group.HasMergeInformation;
         }));

         // Items without an explicit order are numbered 1000, 2000, 3000 across all groups in list
         // order, which leaves room for explicit orders to fall between them.
         int mergeOrder = 1000;
         foreach (var mergeItemGroup in itemGroups)
         {
            foreach (var mergeItem in mergeItemGroup.Items.Where (item => item.HasMergeOrder == false))
            {
               mergeItem.MergeOrder = mergeOrder;
               mergeOrder += 1000;
            }
         }

         // The first group in the reordered list supplies the names; an empty input would throw
         // here, but MergeAllGroups only calls this with at least one group.
         var newGroup = new MergeItemGroup (itemGroups[0].SystemName, itemGroups[0].DisplayName);
         foreach (var currentGroup in itemGroups)
         {
            newGroup.Items.AddRange (currentGroup.Items);
         }

         // Insertion sort is stable, so items with equal merge order keep the order they were
         // added in.
         Sort (newGroup.Items);

         IEnumerable<MergeItemGroup> subitems = from item in newGroup.Items
                                                where item.HasItems
                                                select item.ItemGroup;

         // Child groups are merged recursively by system name, so nested menus with the same name
         // collapse into one at every level.
         List<MergeItemGroup> mergedSubitems = MergeAllGroups (subitems);

         UpdateMergedSubitems (newGroup, mergedSubitems);

         return newGroup;
      }

      /// <summary>
      /// Updates the merged subitems.
      /// </summary>
      /// <param name="group">The group.</param>
      /// <param name="mergedSubitems">The merged subitems.</param>
      private static void UpdateMergedSubitems (MergeItemGroup group, List<MergeItemGroup> mergedSubitems)
      {
         // For each merged child group, the first item holding a group of that name keeps the
         // merged items and every later such item is removed from the parent.
         foreach (var mergedSubitemGroup in mergedSubitems)
         {
            IEnumerable<MergeItem> itemsWithSubitems = from item in @group.Items
                                                       where item.HasItems && item.ItemGroup.SystemName == mergedSubitemGroup.SystemName
                                                       select item;

            //First relevant item gets the merged items
            itemsWithSubitems.First ().ItemGroup.Items.Replace (mergedSubitemGroup.Items);

            //All other need to be removed
            group.Items.RemoveAll (itemsWithSubitems.Skip (1));
         }
      }

      /// <summary>
      /// Sorts a list of <see cref="MergeItem"/>s using Insertion Sort.
      /// </summary>
      /// <param name="mergeItemList">The list to sort.</param>
      private static void Sort (IList<MergeItem> mergeItemList)
      {
         int j;
         MergeItem key;
         int i;

         for (j = 1; j < mergeItemList.Count; j++)
         {
            key = mergeItemList[j];
            // The comparison is strict, so an equal key stops the shift and stays after its equal
            // predecessor.
            for (i = j; (i > 0) && (mergeItemList[i - 1] > key); i--)
            {
               mergeItemList[i] = mergeItemList[i - 1];
            }

            mergeItemList[i] = key;
         }
      }
      #endregion

      #region private fields
      private List<MergeItemGroup> itemGroupsToMerge;
      private List<MergeItemGroup> mergedItemGroups;
      #endregion
   }
}
