// Stand-in for the Syncfusion Windows Forms menus and toolbars (XPMenus), written on plain Windows
// Forms: a bar manager shows its main menu bar as a MenuStrip and its other bars as ToolStrips on
// its form, a parent item as a drop-down whose items are rebuilt each time it opens, a popup menu
// as a ContextMenuStrip. Only the members that the program calls.
namespace Syncfusion.Windows.Forms.Tools.XPMenus
{
    using System;
    using System.Collections;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using Syncfusion.Windows.Forms;

    /// <summary>
    /// A command item of a menu or toolbar. Every ToolStripItem that shows it follows its state.
    /// </summary>
    public class BarItem : Component, ICloneable
    {
        private readonly ArrayList views = new ArrayList();
        private string text = string.Empty;
        private string tooltip = string.Empty;
        private bool enabled = true;
        private bool isChecked;
        private bool visible = true;
        private ImageList imageList;
        private int imageIndex = -1;
        private Shortcut shortcut;

        public BarItem()
        {
            this.CategoryIndex = -1;
        }

        public event EventHandler Click;

        public string ID { get; set; }

        /// <summary>Gets the bar manager that shows the item; set once its bar is shown.</summary>
        public BarManager Manager { get; internal set; }

        public object Tag { get; set; }

        public int CategoryIndex { get; set; }

        public Font CustomTextFont { get; set; }

        public bool ShowMnemonicUnderlinesAlways { get; set; }

        public string Text
        {
            get { return this.text; }
            set { this.text = value ?? string.Empty; this.UpdateViews(); }
        }

        public virtual string Tooltip
        {
            get { return this.tooltip; }
            set { this.tooltip = value ?? string.Empty; this.UpdateViews(); }
        }

        public bool Enabled
        {
            get { return this.enabled; }
            set { this.enabled = value; this.UpdateViews(); }
        }

        public bool Checked
        {
            get { return this.isChecked; }
            set { this.isChecked = value; this.UpdateViews(); }
        }

        public bool Visible
        {
            get { return this.visible; }
            set { this.visible = value; this.UpdateViews(); }
        }

        public virtual ImageList ImageList
        {
            get { return this.imageList; }
            set { this.imageList = value; this.UpdateViews(); }
        }

        public virtual int ImageIndex
        {
            get { return this.imageIndex; }
            set { this.imageIndex = value; this.UpdateViews(); }
        }

        public Shortcut Shortcut
        {
            get { return this.shortcut; }
            set { this.shortcut = value; this.UpdateViews(); }
        }

        /// <summary>Gets the shortcut as the user reads it, for example "Ctrl+S".</summary>
        public string ShortcutText
        {
            get
            {
                return this.shortcut == Shortcut.None ? string.Empty
                    : TypeDescriptor.GetConverter(typeof(Keys)).ConvertToString((Keys)this.shortcut);
            }
        }

        /// <summary>Runs the item as a click of the user does.</summary>
        public void PerformClick()
        {
            this.OnItemClicked(EventArgs.Empty);
        }

        public virtual object Clone()
        {
            BarItem item = new BarItem();
            this.CopyTo(item);
            return item;
        }

        /// <summary>Copies the look and state of this item (not its Tag) onto another.</summary>
        public virtual void CopyTo(BarItem barItem)
        {
            barItem.text = this.text;
            barItem.tooltip = this.tooltip;
            barItem.enabled = this.enabled;
            barItem.isChecked = this.isChecked;
            barItem.visible = this.visible;
            barItem.imageList = this.imageList;
            barItem.imageIndex = this.imageIndex;
            barItem.shortcut = this.shortcut;
            barItem.ID = this.ID;
            barItem.CategoryIndex = this.CategoryIndex;
            barItem.ShowMnemonicUnderlinesAlways = this.ShowMnemonicUnderlinesAlways;
        }

        protected virtual void OnItemClicked(EventArgs args)
        {
            if (this.Click != null)
            {
                this.Click(this, args);
            }
        }

        /// <summary>Creates a ToolStripItem that shows this item in a menu or on a toolbar.</summary>
        internal virtual ToolStripItem CreateView(bool inMenu)
        {
            if (this.text == "-")
            {
                return new ToolStripSeparator();
            }

            ToolStripItem item = inMenu ? new ToolStripMenuItem() : new ToolStripButton();
            item.Click += delegate { this.OnItemClicked(EventArgs.Empty); };
            this.AddView(item);
            return item;
        }

        internal void AddView(ToolStripItem item)
        {
            this.views.Add(item);
            item.Disposed += delegate { this.views.Remove(item); };
            this.UpdateView(item);
        }

        internal void UpdateViews()
        {
            foreach (ToolStripItem item in this.views)
            {
                this.UpdateView(item);
            }
        }

        private void UpdateView(ToolStripItem item)
        {
            item.Text = this.text;
            item.ToolTipText = this.Tooltip;
            item.Enabled = this.enabled;
            item.Available = this.visible;
            ImageList images = this.ImageList;
            int index = this.ImageIndex;
            item.Image = images != null && index >= 0 && index < images.Images.Count ? images.Images[index] : null;
            if (this.CustomTextFont != null)
            {
                item.Font = this.CustomTextFont;
            }

            ToolStripMenuItem menuItem = item as ToolStripMenuItem;
            if (menuItem != null)
            {
                menuItem.Checked = this.isChecked;
                menuItem.ShortcutKeys = (Keys)this.shortcut;
                menuItem.ShowShortcutKeys = this.shortcut != Shortcut.None;
            }

            ToolStripButton button = item as ToolStripButton;
            if (button != null)
            {
                button.Checked = this.isChecked;
                button.DisplayStyle = item.Image != null ? ToolStripItemDisplayStyle.Image : ToolStripItemDisplayStyle.Text;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                foreach (ToolStripItem item in (ArrayList)this.views.Clone())
                {
                    item.Dispose();
                }
            }

            base.Dispose(disposing);
        }
    }

    /// <summary>The look of a parent item on a toolbar.</summary>
    public enum ParentBarItemStyle
    {
        Default,
        Flat,
    }

    /// <summary>
    /// An item with sub-items: a menu, a submenu, or a drop-down button. Its sub-items are shown
    /// anew each time it opens, after <see cref="OnBeforePopup"/>.
    /// </summary>
    public class ParentBarItem : BarItem
    {
        private readonly BarItems items = new BarItems();

        public BarItems Items
        {
            get { return this.items; }
        }

        public ParentBarItemStyle ParentStyle { get; set; }

        public VisualStyle Style { get; set; }

        /// <summary>Called before the sub-items are shown; setting Cancel keeps them closed.</summary>
        public virtual void OnBeforePopup(CancelEventArgs args)
        {
        }

        /// <summary>Called after the sub-items were closed.</summary>
        public virtual void OnPopupClosed(EventArgs args)
        {
        }

        internal override ToolStripItem CreateView(bool inMenu)
        {
            ToolStripDropDownItem item;
            if (inMenu)
            {
                item = new ToolStripMenuItem();
            }
            else
            {
                ToolStripSplitButton button = new ToolStripSplitButton();
                button.ButtonClick += delegate { this.OnItemClicked(EventArgs.Empty); };
                item = button;
            }

            // A drop-down opens only when it has items: a placeholder stands until the first opening.
            item.DropDownItems.Add(new ToolStripSeparator());
            item.DropDownOpening += delegate
            {
                CancelEventArgs args = new CancelEventArgs();
                this.SetManager(this.Manager);
                this.OnBeforePopup(args);
                this.SetManager(this.Manager);
                ShowItems(item.DropDownItems, args.Cancel ? new BarItems() : this.items, true);
            };
            item.DropDownClosed += delegate { this.OnPopupClosed(EventArgs.Empty); };
            this.AddView(item);
            return item;
        }

        /// <summary>Sets the manager of this item and of its sub-items.</summary>
        internal void SetManager(BarManager manager)
        {
            this.Manager = manager;
            foreach (BarItem item in this.items)
            {
                ParentBarItem parent = item as ParentBarItem;
                if (parent != null)
                {
                    parent.SetManager(manager);
                }
                else
                {
                    item.Manager = manager;
                }
            }
        }

        /// <summary>Replaces the shown items by views of the given bar items.</summary>
        internal static void ShowItems(ToolStripItemCollection target, IEnumerable barItems, bool inMenu)
        {
            ToolStripItem[] old = new ToolStripItem[target.Count];
            target.CopyTo(old, 0);
            target.Clear();
            foreach (ToolStripItem item in old)
            {
                item.Dispose();
            }

            foreach (BarItem barItem in barItems)
            {
                target.Add(barItem.CreateView(inMenu));
            }
        }
    }

    /// <summary>A list of bar items.</summary>
    public class BarItems : ArrayList
    {
        public BarItems()
        {
        }

        public BarItems(BarItem[] items)
            : base(items)
        {
        }

        public new BarItem this[int index]
        {
            get { return (BarItem)base[index]; }
            set { base[index] = value; }
        }

        /// <summary>Gets the item of that ID, or null.</summary>
        public BarItem FindItem(string id)
        {
            foreach (BarItem item in this)
            {
                if (item.ID == id)
                {
                    return item;
                }
            }

            return null;
        }
    }

    /// <summary>What a bar is.</summary>
    [Flags]
    public enum BarStyle
    {
        Default = 0,
        IsMainMenu = 1,
    }

    /// <summary>A toolbar, or the main menu bar, of a bar manager.</summary>
    public class Bar
    {
        private readonly BarItems items = new BarItems();

        public Bar(BarManager manager, string barName)
        {
            this.Manager = manager;
            this.BarName = barName;
            this.Text = barName;
            this.Visible = true;
        }

        public BarManager Manager { get; private set; }

        public string BarName { get; private set; }

        public string Text { get; set; }

        public BarStyle BarStyle { get; set; }

        public bool Visible { get; set; }

        public BarItems Items
        {
            get { return this.items; }
        }
    }

    /// <summary>
    /// Keeps the bars and items of a form and shows the bars on it: the main menu bar on top, the
    /// toolbars below it.
    /// </summary>
    public class BarManager : Component
    {
        private readonly BarItems items = new BarItems();
        private readonly ArrayList bars = new ArrayList();
        private readonly StringCollection categories = new StringCollection();
        private readonly ArrayList strips = new ArrayList();
        private VisualStyle style = VisualStyle.Default;
        private ToolStripPanel toolStripPanel;

        public BarManager()
        {
            this.Font = SystemFonts.MenuFont;
        }

        public BarManager(IContainer container, Form form)
            : this()
        {
            if (container != null)
            {
                container.Add(this);
            }

            this.Form = form;
        }

        public Form Form { get; set; }

        public Font Font { get; set; }

        /// <summary>Gets all items of the manager.</summary>
        public BarItems Items
        {
            get { return this.items; }
        }

        /// <summary>Gets the bars (of type <see cref="Bar"/>).</summary>
        public ArrayList Bars
        {
            get { return this.bars; }
        }

        /// <summary>Gets the category names; <see cref="BarItem.CategoryIndex"/> points into them.</summary>
        public StringCollection Categories
        {
            get { return this.categories; }
        }

        public VisualStyle Style
        {
            get
            {
                return this.style;
            }

            set
            {
                this.style = value;
                foreach (ToolStrip strip in this.strips)
                {
                    strip.Renderer = this.CreateRenderer();
                }
            }
        }

        /// <summary>Gets the strips that show the bars, in the order of <see cref="Bars"/>.</summary>
        public ToolStrip[] Strips
        {
            get { return (ToolStrip[])this.strips.ToArray(typeof(ToolStrip)); }
        }

        /// <summary>Shows the bars on the form again, after they changed.</summary>
        public void RecreateBars()
        {
            if (this.Form == null)
            {
                return;
            }

            this.Form.SuspendLayout();
            foreach (ToolStrip strip in this.strips)
            {
                strip.Parent = null;
                strip.Dispose();
            }

            this.strips.Clear();
            if (this.toolStripPanel == null)
            {
                this.toolStripPanel = new ToolStripPanel { Dock = DockStyle.Top };
                this.Form.Controls.Add(this.toolStripPanel);
            }

            this.toolStripPanel.SendToBack();
            foreach (Bar bar in this.bars)
            {
                bool mainMenu = (bar.BarStyle & BarStyle.IsMainMenu) != 0;
                ToolStrip strip = mainMenu ? new MenuStrip() : new ToolStrip();
                strip.Name = bar.BarName;
                strip.Text = bar.Text;
                strip.Visible = bar.Visible;
                strip.Renderer = this.CreateRenderer();
                foreach (BarItem item in bar.Items)
                {
                    ParentBarItem parent = item as ParentBarItem;
                    if (parent != null)
                    {
                        parent.SetManager(this);
                    }
                    else
                    {
                        item.Manager = this;
                    }
                }

                ParentBarItem.ShowItems(strip.Items, bar.Items, mainMenu);
                this.strips.Add(strip);
                if (mainMenu)
                {
                    strip.Dock = DockStyle.Top;
                    this.Form.Controls.Add(strip);
                    strip.SendToBack();
                    this.Form.MainMenuStrip = (MenuStrip)strip;
                }
                else
                {
                    this.toolStripPanel.Join(strip, this.toolStripPanel.Rows.Length);
                }
            }

            this.Form.ResumeLayout();
        }

        private ToolStripRenderer CreateRenderer()
        {
            if (this.style == VisualStyle.Office2007 || this.style == VisualStyle.VS2005 || this.style == VisualStyle.Office2010)
            {
                return new ToolStripProfessionalRenderer(new Office2007ColorTable(Office2007Colors.Default));
            }

            return new ToolStripProfessionalRenderer();
        }

        /// <summary>The colours of the Office 2007 style for the strips.</summary>
        private sealed class Office2007ColorTable : ProfessionalColorTable
        {
            private readonly Office2007Colors colors;

            public Office2007ColorTable(Office2007Colors colors)
            {
                this.colors = colors;
            }

            public override Color ToolStripBorder => this.colors.CommandBarBorderColor;

            public override Color ToolStripGradientBegin => this.colors.CommandBarLightColor;

            public override Color ToolStripGradientMiddle => this.colors.CommandBarLightColor;

            public override Color ToolStripGradientEnd => this.colors.CommandBarDarkColor;

            public override Color ToolStripPanelGradientBegin => this.colors.DockBarBackColor;

            public override Color ToolStripPanelGradientEnd => this.colors.DockBarBackColor;

            public override Color MenuStripGradientBegin => this.colors.DockBarBackColor;

            public override Color MenuStripGradientEnd => this.colors.DockBarBackColor;

            public override Color ImageMarginGradientBegin => this.colors.MenuColumnColor;

            public override Color ImageMarginGradientMiddle => this.colors.MenuColumnColor;

            public override Color ImageMarginGradientEnd => this.colors.MenuColumnColor;

            public override Color MenuItemBorder => this.colors.DropDownBarItemBorderColor;

            public override Color MenuItemSelectedGradientBegin => this.colors.DropDownHighlightLightColor;

            public override Color MenuItemSelectedGradientEnd => this.colors.DropDownHighlightDarkColor;

            public override Color MenuItemPressedGradientBegin => this.colors.DropDownPressedLightColor;

            public override Color MenuItemPressedGradientEnd => this.colors.DropDownPressedDarkColor;

            public override Color ButtonSelectedGradientBegin => this.colors.DropDownHighlightLightColor;

            public override Color ButtonSelectedGradientEnd => this.colors.DropDownHighlightDarkColor;

            public override Color ButtonPressedGradientBegin => this.colors.DropDownPressedLightColor;

            public override Color ButtonPressedGradientEnd => this.colors.DropDownPressedDarkColor;

            public override Color ToolStripDropDownBackground => this.colors.DropDownLightColor;
        }
    }

    /// <summary>Holds back the showing of bars while many change.</summary>
    public class CommandBarManager
    {
        private readonly BarManager manager;
        private int locks;

        public CommandBarManager(BarManager manager)
        {
            this.manager = manager;
        }

        public void LockBars()
        {
            this.locks++;
        }

        /// <summary>Ends a lock; the last one shows the bars as they now are.</summary>
        public void UnLockBars()
        {
            if (this.locks > 0 && --this.locks == 0)
            {
                this.manager.RecreateBars();
            }
        }
    }

    /// <summary>The bar manager of a main form.</summary>
    public class MainFrameBarManager : BarManager
    {
        protected CommandBarManager commandBarManager;

        public MainFrameBarManager()
        {
            this.commandBarManager = new CommandBarManager(this);
        }

        public MainFrameBarManager(IContainer container, Form form)
            : base(container, form)
        {
            this.commandBarManager = new CommandBarManager(this);
        }
    }

    /// <summary>
    /// A context menu of bar items. <see cref="Show"/> returns when the menu has closed for any
    /// reason (an item chosen, Escape, a click elsewhere, the focus lost), after a chosen item has run.
    /// </summary>
    public class PopupMenu : Component, IMessageFilter
    {
        private ContextMenuStrip strip;

        public ParentBarItem ParentBarItem { get; set; }

        public void Show(Control control, Point position)
        {
            bool closed = false;
            using (ContextMenuStrip strip = new ContextMenuStrip())
            {
                ParentBarItem.ShowItems(strip.Items, this.ParentBarItem.Items, true);
                strip.Closed += delegate { closed = true; };
                this.strip = strip;
                Application.AddMessageFilter(this);
                try
                {
                    strip.Show(control, position);
                    while (!closed && !strip.IsDisposed)
                    {
                        Application.DoEvents();
                        System.Threading.Thread.Sleep(10);
                    }
                }
                finally
                {
                    Application.RemoveMessageFilter(this);
                }

                Application.DoEvents();
                ParentBarItem.ShowItems(strip.Items, new BarItems(), true);
            }
        }

        /// <summary>
        /// Does for the menu what the application's message loop does for an open menu and what
        /// Application.DoEvents leaves out on Mono: a key goes to the menu first (Escape closes it,
        /// the arrows and Enter choose), and a mouse button pressed outside the menu and its
        /// submenus closes it as Escape does, which also ends its hold on the keyboard (a menu that
        /// another bar has taken the keyboard from is closed as it is); the click goes on to its
        /// window.
        /// </summary>
        bool IMessageFilter.PreFilterMessage(ref Message m)
        {
            if (m.Msg == 0x100)
            {
                Message key = Message.Create(this.strip.Handle, m.Msg, m.WParam, m.LParam);
                return this.strip.PreProcessMessage(ref key);
            }

            if (m.Msg == 0x201 || m.Msg == 0x204 || m.Msg == 0x207)
            {
                ToolStripDropDown dropDown = Control.FromHandle(m.HWnd) as ToolStripDropDown;
                while (dropDown != null && dropDown != this.strip)
                {
                    dropDown = dropDown.OwnerItem == null ? null : dropDown.OwnerItem.Owner as ToolStripDropDown;
                }

                if (dropDown == null)
                {
                    Message escape = Message.Create(this.strip.Handle, 0x100, (IntPtr)Keys.Escape, IntPtr.Zero);
                    if (!this.strip.PreProcessMessage(ref escape))
                    {
                        this.strip.Close(ToolStripDropDownCloseReason.AppClicked);
                    }
                }
            }

            return false;
        }
    }
}
