/*
 * A context menu that shows its model items in a Syncfusion PopupMenu whose root is an
 * Office2003-styled ParentBarItem. Show first resolves the parent to a WinForms Control. If the
 * parent is not a Control, the control bar frame or editor whose Control equals the parent
 * supplies one. It then fills the popup from Items, shows it and runs cleanup straight after. The
 * factory methods produce the Standard item and collection types that the preparation and cleanup
 * casts expect. Dispose releases the popup menu.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using Syritia.UIFramework;
using Syritia.UIFramework.Implementation;
using Syncfusion.Windows.Forms;
using Syncfusion.Windows.Forms.Tools.XPMenus;

// ReSharper disable once CheckNamespace

namespace Syritia.StandardUI
{
    /// <summary>
    /// Implementation of context menu using SF.BarItems and PopupMenu
    /// </summary>
    class StandardContextMenu : SyritiaContextMenu, IDisposable
    {
        private readonly PopupMenu popupMenu;
        private readonly StandardMainFrameBarManager barManager;

        public StandardContextMenu(StandardUIFramework framework, StandardMainFrameBarManager barManager) : base(framework)
        {
            this.barManager = barManager;
            popupMenu = new PopupMenu
                        {
                            ParentBarItem = new ParentBarItem
                                            {
                                                Style = VisualStyle.Office2003
                                            }
                        };
            
        }

        /// <summary>
        /// Will be called by controls: tree, tiles,
        /// e.g. in TreeNodeFrame:
        /// framework.ShowContextMenu(TreeView, startLocation.X, startLocation.Y, contextMenuCollection);
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="positionX"></param>
        /// <param name="positionY"></param>
        public override void Show(object parent, double positionX, double positionY)
        {
            Control controlParent = parent as Control;
            if (controlParent == null)
            {
                // Command Merge Layout Editor:

                IUIFramework2 framework2 = Framework.Site.GetService(typeof(IUIFramework2)) as IUIFramework2;
                // The UI framework service is looked up from the site and searched by reference
                // equality of each frame's Control with the parent. Control bars are checked
                // before editors.
                IControlBarFrame2 controlBarFrame = framework2.ControlBarFrameDictionary.Values
                                                                .FirstOrDefault(frame => frame.Control == parent);
                if (controlBarFrame != null)
                {
                    controlParent = ((ControlBarFrame) controlBarFrame).Control;
                }
                else
                {
                    IEditorFrame2 editorFrame = framework2.Editors.FirstOrDefault(editor => editor.Control == parent);
                    if (editorFrame != null)
                    {
                        controlParent = ((EditorFrame) editorFrame).Control;
                    }
                }
            }
            // If no WinForms control could be resolved, nothing is prepared or shown.
            if (controlParent != null)
            {
                prepareForDisplay();
                // The double coordinates are truncated to whole pixels, so 10.9 becomes 10.
                popupMenu.Show(controlParent, new Point((int) positionX, (int) positionY));
                // Runs as soon as Show returns and removes the temporary bar items that were built
                // for this display.
                cleanupAfterDisplay();
            }
        }


        //--------------------------------------------------------------------
        // Implementation
        //--------------------------------------------------------------------

        public override SyritiaContextMenuItem CreateMenuItemInstance()
        {
            // Each item gets the bar manager so its Syncfusion item can use the manager's font.
            return new StandardContextMenuItem(Framework as StandardUIFramework, barManager);
        }

        public override SyritiaContextMenuItemCollection CreateMenuItemCollection()
        {
            return new StandardContextMenuItemCollection(Framework as StandardUIFramework);
        }

        // ----

        //called before menu's Show
        private void prepareForDisplay()   //recursive
        {
            // The cast assumes Items is a StandardContextMenuItemCollection. The collection then
            // fills the popup's root ParentBarItem from itself, recursing into sub-items.
            StandardContextMenuItemCollection col = Items as StandardContextMenuItemCollection;
            col.PrepareForDisplay(popupMenu.ParentBarItem, col);
        }

        //called immediatly after menu's Show
        private void cleanupAfterDisplay()
        {
            (Items as StandardContextMenuItemCollection).CleanupAfterDisplay();
        }

        /// <summary>
        /// Disposes the popup menu
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        private void Dispose(bool isDisposing)
        {
            if (isDisposing)
            {
                // Only the popup menu is disposed here; the items and collections are not.
                popupMenu.Dispose();
            }
        }
    }
}
