/*
 * Fills a Syncfusion parent item from context menu entries and removes, after display, the
 * temporary items that this caused. Entries that name a command reuse the item registered under
 * that name in the main form's bar manager. Plain commands and separators are cloned through the
 * entry. A collection command is expanded into one new StandardBarItem per sub-command; these are
 * also registered in the bar manager and remembered for cleanup. A registered parent item is added
 * as it is. Entries without a command name build their own item and recurse into their
 * sub-entries. Each level is then tidied so no separators are doubled, leading or trailing.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Syritia.Components;
using Syritia.UIFramework;
using Syritia.UIFramework.Implementation;
using Syncfusion.Windows.Forms.Tools.XPMenus;

// ReSharper disable once CheckNamespace
namespace Syritia.StandardUI
{
    /// <summary>
    /// A class that holds the childs of StandardContextMenuItem
    /// </summary>
    class StandardContextMenuItemCollection : SyritiaContextMenuItemCollection, IDisposable
    {
        private readonly StandardUIFramework framework;
        private ArrayList temporaryCollectionCommandBarItemList;
        private ImageList temporaryCollectionCommandBarItemImageList;
        private MainFrameBarManager barManager;

        public StandardContextMenuItemCollection(StandardUIFramework framework)
        {
            this.framework = framework;
            // The bar manager is taken from the static main form, so every collection uses the
            // same one.
            barManager = StandardUIFramework.MainForm.BarMgr;
            temporaryCollectionCommandBarItemList = new ArrayList();
            // One shared 32-bit image list holds the icons of all expanded sub-commands for a
            // display.
            temporaryCollectionCommandBarItemImageList = new ImageList();
            temporaryCollectionCommandBarItemImageList.ColorDepth = ColorDepth.Depth32Bit;
        }

        public void PrepareForDisplay(ParentBarItem parentBarItem, StandardContextMenuItemCollection items)   //recursive
        {
            foreach (StandardContextMenuItem item in items)
            {
                BarItem barItem;
                // An empty CommandName marks an entry defined only by the menu itself, handled in
                // the else branch.
                if (item.CommandName.Length != 0)
                {
                    // The registered item is found by the command name used as its ID.
                    barItem = barManager.Items.FindItem(item.CommandName);
                    CommandInfo cmdInfo = barItem.Tag as CommandInfo;
                    if (barItem is StandardBarItem)
                    {
                        // Text "-" marks a separator, which is cloned without looking at its
                        // CommandInfo.
                        if (barItem.Text != "-")
                        {
                            if (cmdInfo != null)
                            {
                                // Invisible commands are shown in context menus like ordinary
                                // ones.
                                if (cmdInfo.CommandType == CommandType.Command || cmdInfo.CommandType == CommandType.Invisible)
                                {
                                    barItem = item.PrepareForDisplay(barItem as StandardBarItem);
                                    parentBarItem.Items.Add(barItem);
                                }
                                else if (cmdInfo.CommandType == CommandType.CollectionCommand)  //menu bar
                                {
                                    CollectionCommand collectionCommand = cmdInfo.Command as CollectionCommand;
                                    // When the registered command is not itself a collection
                                    // command, the command for the focused window's context is
                                    // resolved and used if it is one.
                                    if (collectionCommand == null) //for example for commands concerning dates
                                    {
                                        IFrameworkWindow2 frameworkWindow = framework.FocusedFrameworkWindow;
                                        var context = string.Empty;
                                        if (frameworkWindow != null)
                                        {
                                            context = frameworkWindow.WindowContext;
                                        }
                                        collectionCommand = cmdInfo.GetCommandForContext(context) as CollectionCommand;   //command ActiveSchedule
                                    }
                                    // A null collection command adds nothing to the menu.
                                    replaceCollectionProxyCommand(collectionCommand, parentBarItem);
                                }
                            }
                        }
                        else
                        {
                            barItem = item.PrepareForDisplay(barItem as StandardBarItem);
                            parentBarItem.Items.Add(barItem);
                        }
                    }
                    else if (barItem is ParentBarItem)
                    {
                        // The bar manager's own parent item is added rather than a copy, and it is
                        // forced to be enabled.
                        barItem.Enabled = true;
                        parentBarItem.Items.Add(barItem);
                    }
                }
                else
                {
                    barItem = item.PrepareForDisplay();
                    if (barItem is ParentBarItem)
                    {
                        // Sub-entries fill the new parent item through the same method, one level
                        // deeper.
                        PrepareForDisplay(barItem as ParentBarItem, item.SubItems as StandardContextMenuItemCollection);
                    }
                    parentBarItem.Items.Add(barItem);
                }
            }
            // Runs once per level, after all of that level's items have been added.
            checkSeparators(parentBarItem.Items);
        }

        public void CleanupAfterDisplay()
        {
            foreach (BarItem barItem in temporaryCollectionCommandBarItemList)
            {
                // Removes the sub-command items that were registered in the shared bar manager for
                // this display.
                barManager.Items.Remove(barItem);
            }
            temporaryCollectionCommandBarItemList = null;
            temporaryCollectionCommandBarItemImageList = null;
            // Each top-level entry then unhooks and disposes the bar item it prepared.
            foreach (StandardContextMenuItem item in List)
            {
                item.CleanupAfterDisplay();
            }
        }

        private void replaceCollectionProxyCommand(CollectionCommand collectionCommand, ParentBarItem parentBarItem)
        {
            if (collectionCommand == null)
            {
                return;
            }
            ICommonResourceService2 resourceService = (ICommonResourceService2) framework.Site.GetService(typeof(ICommonResourceService2));
            foreach (CommandInfo cmdInfo in collectionCommand.SubCommandInfos)
            {
                // Every sub-command, separators included, gets a new item that is registered in
                // the bar manager.
                StandardBarItem newBarItem = new StandardBarItem(framework);
                barManager.Items.Add(newBarItem);
                newBarItem.Text = cmdInfo.DisplayName;
                // A "-" display name gives a bare separator with no tag, icon or state.
                if (newBarItem.Text != "-")
                {
                    newBarItem.Text = cmdInfo.DisplayName;
                    newBarItem.Tooltip = cmdInfo.ToolTipText;
                    // The CommandInfo in Tag is what StandardBarItem executes when the item is
                    // clicked.
                    newBarItem.Tag = cmdInfo;
                    //--
                    newBarItem.ID = cmdInfo.SystemName;
                    //--
                    if (cmdInfo.Icon != null)
                    {
                        temporaryCollectionCommandBarItemImageList.Images.Add(cmdInfo.Icon);
                        newBarItem.ImageList = temporaryCollectionCommandBarItemImageList;
                        // The icon was just appended, so its index is Count - 1; the third icon
                        // added lands at index 2.
                        newBarItem.ImageIndex = temporaryCollectionCommandBarItemImageList.Images.Count - 1;
                    }
                    var context = string.Empty;
                    object obj = null;
                    IFrameworkWindow2 frameworkWindow = framework.FocusedFrameworkWindow;
                    if (frameworkWindow != null)
                    {
                        context = frameworkWindow.WindowContext;
                        obj = frameworkWindow.Control;
                    }
                    // The state is read with the focused window's context and control, or with an
                    // empty context and null when no window has focus.
                    CommandStates commandStates = cmdInfo.GetCommandState(context, obj);
                    newBarItem.Enabled = (commandStates & CommandStates.Available) == CommandStates.Available;
                    newBarItem.Checked = (commandStates & CommandStates.Checked) == CommandStates.Checked;
                }
                parentBarItem.Items.Add(newBarItem);
                // Remembered so CleanupAfterDisplay can remove it from the bar manager.
                temporaryCollectionCommandBarItemList.Add(newBarItem);
            }
        }

        private static void checkSeparators(BarItems items)
        {
            // The loop walks backwards so RemoveAt does not shift indexes still to be checked. For
            // "-", "-", "-", A it removes index 2 and then index 1, leaving "-", A.
            for (var i = items.Count - 1; i > 0; i--)        //remved second separator after three posibilities: New - Open - Open with... and separator afetr new item
            {
                if (items[i].Text == "-" && items[i - 1].Text == "-")
                {
                    items.RemoveAt(i);
                }
            }
            // A leading separator is dropped, so "-", A becomes A.
            if (items.Count > 0 && items[0].Text == "-")
            {
                items.RemoveAt(0);
            }
            // A trailing separator is dropped the same way; the Count checks keep an empty list
            // safe.
            if (items.Count > 0 && items[items.Count - 1].Text == "-")
            {
                items.RemoveAt(items.Count - 1);
            }
        }

        /// <summary>
        /// Disposes the temporary image list
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        private void Dispose(bool isDisposing)
        {
            // The image list is disposed only while the field still holds it; CleanupAfterDisplay
            // sets the field to null.
            if (isDisposing && temporaryCollectionCommandBarItemImageList != null)
            {
                temporaryCollectionCommandBarItemImageList.Dispose();
            }
        }
    }
}
