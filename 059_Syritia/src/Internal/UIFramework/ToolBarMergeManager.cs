/*
 * Merges toolbar configurations by handing their buttons to a MergeManager and rebuilding toolbars
 * from its result. Each raw toolbar becomes a MergeItemGroup with its system and display name,
 * holding one MergeItem per button keyed by that button's merge order. After the manager merges
 * the groups, each merged group becomes a new ToolbarConfiguration whose repeated commands are
 * removed.
 */
using System;
using System.Collections.Generic;
using Syritia.UIFramework;
using System.Linq;

namespace Syritia.Internal.UIFramework
{
    internal class ToolBarMergeManager
    {
        private ToolbarConfiguration[] rawToolBarConfiguration;
        private MergeManager mergeManager;

        internal ToolBarMergeManager(ToolbarConfiguration[] rawToolBarConfiguration)
        {
            this.rawToolBarConfiguration = rawToolBarConfiguration;
            this.mergeManager = new MergeManager();
        }

        /// <summary>
        /// The steps run in this order because the groups must be added before Merge runs, and
        /// MergedItems is read only after it.
        /// </summary>
        public ToolbarConfiguration[] GetMergedConfiguration()
        {
            CreateMergeableToolBars();

            mergeManager.Merge();

            return CreateMergedToolBarConfigurations();
        }


        private void CreateMergeableToolBars()
        {
            foreach (ToolbarConfiguration t in this.rawToolBarConfiguration)
            {
                MergeItemGroup mergeItemGroup = new MergeItemGroup(t.SystemName, t.DisplayName);
                foreach (ToolbarButtonConfiguration b in t.Buttons)
                {
                    mergeItemGroup.Items.Add(new MergeItem(b.MergeOrder, b));
                }
                mergeManager.AddMergeItemGroup(mergeItemGroup);
            }
        }

        private ToolbarConfiguration[] CreateMergedToolBarConfigurations()
        {
            List<ToolbarConfiguration> mergedToolBarConfigurations = new List<ToolbarConfiguration>();

            foreach (MergeItemGroup mergeItemGroup in mergeManager.MergedItems)
            {
                ToolbarConfiguration toolbarConfiguration = new ToolbarConfiguration();
                toolbarConfiguration.SystemName = mergeItemGroup.SystemName;
                toolbarConfiguration.DisplayName = mergeItemGroup.DisplayName;
                foreach (MergeItem item in mergeItemGroup.Items)
                {
                    // The cast back is valid because CreateMergeableToolBars stores only toolbar
                    // buttons as merge objects.
                    toolbarConfiguration.Buttons.Add((ToolbarButtonConfiguration)item.MergeObject);
                }

                RemoveDublicateButtons(toolbarConfiguration);

                mergedToolBarConfigurations.Add(toolbarConfiguration);
            }

            return mergedToolBarConfigurations.ToArray();
        }

        /// <summary>
        /// Keeps the first button for each command name and removes later ones. Separators, whose
        /// command name is "-", are all kept. The removals are collected first so that Buttons is
        /// not changed while it is being enumerated.
        /// </summary>
        private static void RemoveDublicateButtons(ToolbarConfiguration mergedToolBarConfiguration)
        {
            HashSet<string> buttonNames = new HashSet<string>();
            List<ToolbarButtonConfiguration> toBeRemoved = new List<ToolbarButtonConfiguration>();
            foreach (ToolbarButtonConfiguration button in mergedToolBarConfiguration.Buttons)
            {
                // Don't remove separators.
                if (button.CommandName != "-")
                {
                    if (buttonNames.Contains(button.CommandName))
                    {
                        toBeRemoved.Add(button);
                    }
                    else
                    {
                        buttonNames.Add(button.CommandName);
                    }
                }
            }

            foreach (ToolbarButtonConfiguration duplicateButton in toBeRemoved)
            {
                mergedToolBarConfiguration.Buttons.Remove(duplicateButton);
            }
        }
    }
}
