/*
 * A context menu entry that turns itself into a Syncfusion BarItem each time its menu is
 * displayed. It keeps that BarItem until cleanup and forwards the item's Click to its own Click
 * event. One overload builds a new item from the entry's display name, icon and Status. The other
 * clones an item registered in the main bar manager and overrides only what differs from the
 * registered CommandInfo. CleanupAfterDisplay drops subscribers, unhooks and disposes the
 * displayed item.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using Syritia.Components;
using Syritia.UIFramework;
using Syritia.UIFramework.Implementation;
using Syncfusion.Windows.Forms;
using Syncfusion.Windows.Forms.Tools.XPMenus;

// ReSharper disable once CheckNamespace
namespace Syritia.StandardUI
{
    /// <summary>
    /// Implementation of context menu items
    /// </summary>
    class StandardContextMenuItem : SyritiaContextMenuItem, IDisposable
    {
        private readonly StandardUIFramework framework;
        private BarItem barItem;
        private readonly StandardMainFrameBarManager barManager;

        public StandardContextMenuItem(StandardUIFramework framework, StandardMainFrameBarManager barManager)
        {
            this.framework = framework;
            this.barManager = barManager;
        }

        /// <summary>
        /// Sub-item collections share the framework but, unlike the menu itself, get no bar
        /// manager.
        /// </summary>
        public override SyritiaContextMenuItemCollection CreateContextMenuItemCollection()
        {
            return new StandardContextMenuItemCollection(framework);
        }

        public BarItem PrepareForDisplay()
        {
            ICommonResourceService2 resourceService = (ICommonResourceService2) framework.Site.GetService(typeof(ICommonResourceService2));
            // Entries with sub-items become Office2003-styled parent items so the collection can
            // fill them recursively; all others become plain StandardBarItems.
            if (HasSubItems)
            {
                barItem = new StandardParentBarItem(framework);
                (barItem as StandardParentBarItem).Style = VisualStyle.Office2003;
            }
            else
            {
                barItem = new StandardBarItem(framework);
            }
            barItem.CustomTextFont = barManager.Font;
            barItem.Click += barItem_Click;
            // DisplayName is treated as a resource key and localized with the current UI culture.
            barItem.Text = resourceService.GetString(DisplayName, CultureInfo.CurrentUICulture);
            // An empty IconName means the entry shows no image.
            if (IconName.Length != 0)       //parameter IconName appears only if IconName is currently active
            {
                // The single icon goes into a new image list at index 0.
                barItem.ImageList = new ImageList();
                barItem.ImageList.ColorDepth = ColorDepth.Depth32Bit;
                barItem.ImageList.Images.Add(resourceService.GetIcon(IconName));
                barItem.ImageIndex = 0;
            }
            // Status is a flag set, so Checked and Available are tested as separate bits; a Status
            // of Available|Checked gives an enabled, checked item.
            barItem.Checked = (Status & CommandStates.Checked) > 0;
            barItem.Enabled = (Status & CommandStates.Available) > 0;
            return barItem;
        }

        public BarItem PrepareForDisplay(StandardBarItem existingBarItem)
        {
            ICommonResourceService2 resourceService = (ICommonResourceService2) framework.Site.GetService(typeof(ICommonResourceService2));
            // Cloning keeps the registered CommandInfo in Tag, so a click still executes the real
            // command through StandardBarItem.
            barItem = (StandardBarItem) existingBarItem.Clone();
            CommandInfo cmdInfo = barItem.Tag as CommandInfo;
            if (cmdInfo != null)
            {
                // Text and icon are replaced only when this entry's values differ from the
                // command's own DisplayName and IconName.
                if (cmdInfo.DisplayName != DisplayName)
                {
                    barItem.Text = resourceService.GetString(DisplayName, CultureInfo.CurrentUICulture);
                }
                if (cmdInfo.IconName != IconName)
                {
                    if (IconName.Length == 0)       //parameter IconName appears only if IconName is currently active
                    {
                        // An index of -1 clears the icon the clone inherited.
                        barItem.ImageIndex = -1;
                    }
                    else
                    {
                        barItem.ImageList = new ImageList();
                        barItem.ImageList.ColorDepth = ColorDepth.Depth32Bit;
                        barItem.ImageList.Images.Add(resourceService.GetIcon(IconName, true));
                        barItem.ImageIndex = 0;
                    }
                }
                ((StandardBarItem) barItem).CommandParameter = Tag;
            }
            barItem.Enabled = (Status & CommandStates.Available) == CommandStates.Available;
            barItem.Checked = (Status & CommandStates.Checked) == CommandStates.Checked;
            barItem.Click += barItem_Click;
            return barItem;
        }

        /// <summary>
        /// Does nothing if no BarItem was ever prepared.
        /// </summary>
        public void CleanupAfterDisplay()
        {
            if (barItem != null)
            {
                // Clearing the event drops every subscriber, so handlers attached for this display
                // do not stay attached to the entry.
                Click = null;
                barItem.Click -= barItem_Click;
                barItem.Dispose();
            }
        }

        /// <summary>
        /// Raised with this entry as the sender, not the Syncfusion item.
        /// </summary>
        private void barItem_Click(object sender, EventArgs e)
        {
            if (Click != null)
            {
                Click.Invoke(this, e);
            }
        }

        public override event EventHandler Click;

        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes only the last BarItem prepared by this entry.
        /// </summary>
        private void Dispose(bool isDisposing)
        {
            if (isDisposing && barItem != null)
            {
                barItem.Dispose();
            }
        }
    }
}
