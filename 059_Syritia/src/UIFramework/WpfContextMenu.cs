/*
 * Implements the platform context menu on WPF. It builds items bound to the command manager and to
 * the window that had focus when it was created. It then shows them as a
 * System.Windows.Controls.ContextMenu over either a WPF element or a Windows Forms control hosted
 * in a control bar or editor. Show resolves the host element, and CreateContextMenu walks the
 * visual tree from it to find and activate the owning editor, control bar or window.
 * PrepareForDisplay then turns the item collection into WPF controls. When the popup closes,
 * CleanupAfterDisplay releases the per-display wiring and clears the parent's ContextMenu
 * property.
 */
using System;
using Syritia.Components;
using Syritia.UIFramework;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Syritia.Internal.UIFramework;
using System.Windows.Forms.Integration;
using System.Linq;
using System.Windows.Controls.Primitives;
using System.Windows.Forms;
using System.Windows.Automation;

namespace Syritia.UIFramework
{
    public class WpfContextMenu : IContextMenu
    {
        #region Ctor

        /// <summary>
        /// With no focused framework window, the context stays empty and the executer stays null
        /// for every item this menu creates. A window without an ICommandExecuter service falls
        /// back to its Control as executer.
        /// </summary>
        internal WpfContextMenu(WpfUIFramework framework)
        {
            if (framework == null)
            {
                throw new ArgumentNullException("framework");
            }
            this.framework = framework;
            this.commandManager = framework.GetService<ICommandManager>();

            IFrameworkWindow activeFrameworkWindow = framework.FocusedFrameworkWindow;
            if (activeFrameworkWindow != null)
            {
                this.windowContext = activeFrameworkWindow.WindowContext;
                this.commandExecuter = activeFrameworkWindow.GetService<ICommandExecuter>();
                if (this.commandExecuter == null)
                {
                    this.commandExecuter = activeFrameworkWindow.Control;
                }
            }
        }

        #endregion

        #region IContextMenu Members

        public virtual void Show(object parent, double positionX, double positionY)
        {
            // An empty menu returns before parent is checked, so a null parent with no items does
            // not throw.
            if (Items.Count == 0)
            {
                return;
            }

            this.positionX = positionX;
            this.positionY = positionY;

            if (parent == null)
            {
                throw new ArgumentNullException("parent");
            }

            // Anything that is not a FrameworkElement goes through an as cast. An object that is
            // not a WinForms control becomes null, and the WinForms path then throws
            // ArgumentNullException.
            if (parent is FrameworkElement)
            {
                ShowContextMenuForWpfControl(parent as FrameworkElement);
            }
            else
            {
                ShowContextMenuForWinFormsControl(parent as global::System.Windows.Forms.Control);
            }
        }

        internal virtual ContextMenuItemCollection CreateMenuItemCollection()
        {
            return new WpfContextMenuItemCollection();
        }

        internal virtual ContextMenuItem CreateMenuItemInstance()
        {
            return new WpfContextMenuItem(this.Framework);
        }

        #endregion

        private void ShowContextMenuForWpfControl(FrameworkElement parent)
        {
            if (parent == null)
            {
                throw new ArgumentNullException("parent");
            }

            System.Windows.Controls.ContextMenu contextMenu = CreateContextMenu(parent);
            // Null means no owning editor, control bar or window was found, and nothing is shown.
            if (contextMenu != null)
            {
                ContextMenuService.SetPlacement(parent, PlacementMode.RelativePoint);
                contextMenu.PlacementTarget = parent;
                contextMenu.Placement = PlacementMode.RelativePoint;
                contextMenu.HorizontalOffset = this.positionX;
                contextMenu.VerticalOffset = this.positionY;
                contextMenu.UseLayoutRounding = true;
                // Assigning the menu to the parent and then opening it places the popup at the
                // stored offsets. The Closed handler later sets the property back to null.
                parent.ContextMenu = contextMenu;
                parent.ContextMenu.IsOpen = true;
            }
        }

        private void ShowContextMenuForWinFormsControl(global::System.Windows.Forms.Control parent)
        {
            if (parent == null)
            {
                throw new ArgumentNullException("parent");
            }

            // Control bars are searched before editors, and a control hosted in neither shows no
            // menu.
            FrameworkElement innerFrameworkElement = FindWinFormsHostForControlBar(parent);
            if (innerFrameworkElement == null)
            {
                innerFrameworkElement = FindWinFormsHostForEditor(parent);
            }

            if (innerFrameworkElement != null)
            {
                System.Windows.Controls.ContextMenu contextMenu = CreateContextMenu(innerFrameworkElement);
                if (contextMenu != null)
                {
                    ContextMenuService.SetPlacement(innerFrameworkElement, PlacementMode.RelativePoint);
                    contextMenu.PlacementTarget = innerFrameworkElement;
                    contextMenu.Placement = PlacementMode.RelativePoint;
                    contextMenu.HorizontalOffset = this.positionX;
                    contextMenu.VerticalOffset = this.positionY;
                    contextMenu.IsOpen = true;
                }
            }
        }

        private System.Windows.Controls.ContextMenu CreateContextMenu(FrameworkElement parent)
        {
            // Lookup tables from a hosted control to its frame. ToDictionary throws
            // ArgumentException if two frames share the same Control.
            var controlBars = Framework.ControlBarFrames.Values.ToDictionary(cbf => cbf.Control);
            var editors = Framework.EditorFrameCollection.OfType<IEditorFrame>().ToDictionary(ef => ef.Control);
            IEditorFrame activeEditorFrame = null;
            IControlBarFrame activeControlBarFrame = null;
            Window activeWindow = null;

            // Walks up from parent, looking up each host's Child or the element itself as a frame
            // control, and stops at the nearest match or Window. activeWindow is reassigned on
            // every step, so after the loop it is non-null only if the walk stopped at a Window.
            for (DependencyObject current = parent; current != null; current = VisualTreeHelper.GetParent(current))
            {
                var controlBarWindowFormsHost = current as ControlBarWindowsFormsHost;
                var editorWindowFormsHost = current as EditorWindowsFormsHost;
                activeWindow = current as Window;

                if (controlBarWindowFormsHost != null)
                {
                    if (controlBars.TryGetValue(controlBarWindowFormsHost.Child, out activeControlBarFrame))
                    {
                        break;
                    }
                }
                else if (editorWindowFormsHost != null)
                {
                        if (editors.TryGetValue(editorWindowFormsHost.Child, out activeEditorFrame))
                        {
                            break;
                        }
                }
                else
                {
                    if ((activeWindow != null)
                        || editors.TryGetValue(current, out activeEditorFrame)
                        || controlBars.TryGetValue(current, out activeControlBarFrame))
                    {
                        break;
                    }
                }
            }

            // A found frame is activated unless it is already the focused framework window. A
            // Window is activated without that check.
            if ((activeEditorFrame != null) && (activeEditorFrame != Framework.FocusedFrameworkWindow))
            {
                activeEditorFrame.Activate();
            }
            else if ((activeControlBarFrame != null) && (activeControlBarFrame != Framework.FocusedFrameworkWindow))
            {
                activeControlBarFrame.Activate();
            }
            else if (activeWindow != null)
            {
                activeWindow.Activate();
            }

            if ((activeEditorFrame == null) && (activeControlBarFrame == null) && (activeWindow == null))
            {
                return null;
            }

            System.Windows.Controls.ContextMenu uiContextMenu = new System.Windows.Controls.ContextMenu();
            PrepareForDisplay(uiContextMenu);
            // The handler captures parent, so closing this popup detaches it from that element and
            // releases the item wiring.
            uiContextMenu.Closed += delegate { CleanupAfterDisplay(parent); };
            return uiContextMenu;
        }

        private FrameworkElement FindWinFormsHostForEditor(global::System.Windows.Forms.Control hostedWinFormsControl)
        {
            // Returns the first editor host whose WinForms child is, or contains, the target
            // control.
            return Framework
                    .EditorDataItems.Where(item => item.EditorControl is EditorWindowsFormsHost)
                    .Select(host => host.EditorControl)
                    .Cast<EditorWindowsFormsHost>()
                    .FirstOrDefault(e => IsSelfOrChildControl(e.Child, hostedWinFormsControl));
        }

        private FrameworkElement FindWinFormsHostForControlBar(global::System.Windows.Forms.Control hostedWinFormsControl)
        {
            FrameworkElement hostControl = null;
            // A control bar whose Control is not a WinForms control is skipped, because the as
            // cast yields null and IsSelfOrChildControl returns false for it.
            IControlBarFrame controlBar = Framework.ControlBarFrames.Values.FirstOrDefault(cb => IsSelfOrChildControl(cb.Control as global::System.Windows.Forms.Control, hostedWinFormsControl));
            if (controlBar != null)
            {
                ControlBarDataItem controlBarData = this.Framework.GetControlBarDataItem(controlBar.SystemName);
                hostControl = controlBarData.ControlBar;
            }
            return hostControl;
        }

        /// <summary>
        /// A depth-first search of the Controls tree by reference equality.
        /// </summary>
        private bool IsSelfOrChildControl(global::System.Windows.Forms.Control parent, global::System.Windows.Forms.Control control)
        {
            if (parent == null)
            {
                return false;
            }

            if (parent == control)
            {
                return true;
            }

            if (parent.HasChildren)
            {
                foreach (global::System.Windows.Forms.Control child in parent.Controls)
                {
                    if (IsSelfOrChildControl(child, control))
                    {
                        return true;
                    }
                }
            }
            return false;
        }


        #region protected part

        private void PrepareForDisplay(System.Windows.Controls.ContextMenu contextMenu)
        {
            // Only a WpfContextMenuItemCollection is rendered. Any other collection type leaves
            // the popup with no items.
            WpfContextMenuItemCollection collection = Items as WpfContextMenuItemCollection;
            if (collection != null)
            {
                collection.PrepareForDisplay(contextMenu.Items, collection);
            }
        }

        private void CleanupAfterDisplay(FrameworkElement parent)
        {
            WpfContextMenuItemCollection collection = Items as WpfContextMenuItemCollection;
            if (collection != null)
            {
                collection.CleanupAfterDisplay();
            }

            if (parent != null)
            {
                parent.ContextMenu = null;
            }
        }

        protected WpfUIFramework Framework
        {
            get { return framework; }
        }

        #endregion

        #region IContextMenu Members

        public IContextMenuItem CreateMenuItem()
        {
            return CreateMenuItem(null, null);
        }

        public IContextMenuItem CreateMenuItem(object tag)
        {
            return CreateMenuItem(null, tag);
        }

        public IContextMenuItem CreateMenuItem(string commandName)
        {
            return CreateMenuItem(commandName, null);
        }

        public IContextMenuItem CreateMenuItem(string commandName, object tag)
        {
            // CreateMenuItemInstance is virtual, so subclasses choose the item type. A null
            // command name gives an item left for the caller to fill, "-" gives a separator, and
            // any other name is looked up in the command manager.
            ContextMenuItem contextMenuItem = CreateMenuItemInstance();
            contextMenuItem.Tag = tag;
            if (commandName != null)
            {
                if (commandName == "-")
                {
                    contextMenuItem.InitializeSeparator();
                }
                else
                {
                    CommandInfo commandInfo = this.commandManager.GetCommandInfo(commandName);
                    contextMenuItem.Initialize(commandInfo, this.commandExecuter, this.windowContext);
                }
            }
            return contextMenuItem;
        }

        public string SystemName
        {
            get { return systemName; }
        }

        public string Condition
        {
            get { return condition; }
        }

        /// <summary>
        /// Created lazily on first access through the virtual CreateMenuItemCollection, so a
        /// subclass override takes effect.
        /// </summary>
        public IContextMenuItemCollection Items
        {
            get 
            {
                if (this.items == null)
                {
                    this.items = CreateMenuItemCollection();
                }
                return this.items; 
            }
        }

        #endregion

        #region private members

        /// <summary>
        /// Offsets relative to the placement target, stored by Show for the display paths.
        /// </summary>
        private double positionX;
        private double positionY;

        private WpfUIFramework framework;
        /// <summary>
        /// None of these three strings is assigned after its initializer, so SystemName and
        /// Condition read as empty strings.
        /// </summary>
        private string windowContext = "";
        private string systemName = "";
        private string condition = "";
        private ICommandManager commandManager;
        private object commandExecuter;

        private IContextMenuItemCollection items;

        #endregion

    }
}
