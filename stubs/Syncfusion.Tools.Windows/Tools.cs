// Stand-in for Syncfusion Windows Forms tool controls, written on plain Windows Forms: the tabbed
// MDI manager (a tab strip over the MDI area, one tab per child window, children maximized), the
// status bar panel, and the group bar (a stack of headers, the selected one showing its client).
// Only the members that the program calls.
namespace Syncfusion.Windows.Forms.Tools
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using Syncfusion.Windows.Forms;

    /// <summary>Shows the child windows of an MDI form as tabs.</summary>
    public class TabbedMDIManager : Component
    {
        private Form form;
        private TabControl tabs;
        private int updates;
        private bool filling;

        /// <summary>Gets whether the manager shows the children of a form.</summary>
        public bool IsAttached
        {
            get { return this.form != null; }
        }

        /// <summary>Gets the tab groups; this stand-in has one while a child is open.</summary>
        public Control[] TabGroupHosts
        {
            get { return this.form != null && this.form.MdiChildren.Length > 0 ? new Control[] { this.tabs } : new Control[0]; }
        }

        public void AttachToMdiContainer(Form mdiContainer)
        {
            if (this.form != null)
            {
                return;
            }

            this.form = mdiContainer;
            this.tabs = new TabControl { Dock = DockStyle.Top, Height = 24 };
            this.tabs.SelectedIndexChanged += this.Tabs_SelectedIndexChanged;
            // The focus goes on to the active child: Mono's TabControl takes it on every change of its
            // tab, and Mono raises no Deactivate, and then no Activated, for children while it is there.
            this.tabs.GotFocus += delegate { this.form.ActiveControl = this.form.ActiveMdiChild; };
            this.form.Controls.Add(this.tabs);
            this.tabs.BringToFront();
            foreach (Control control in this.form.Controls)
            {
                if (control is MdiClient)
                {
                    control.BringToFront();
                }
            }

            this.form.MdiChildActivate += this.Form_MdiChildActivate;
            this.RefreshTabs();
        }

        public void DetachFromMdiContainer(Form mdiContainer, bool invokeLayout)
        {
            if (this.form == null || this.form != mdiContainer)
            {
                return;
            }

            this.form.MdiChildActivate -= this.Form_MdiChildActivate;
            this.form.Controls.Remove(this.tabs);
            this.tabs.Dispose();
            this.tabs = null;
            foreach (Form child in this.form.MdiChildren)
            {
                child.WindowState = FormWindowState.Normal;
            }

            this.form = null;
            if (invokeLayout)
            {
                mdiContainer.PerformLayout();
            }
        }

        /// <summary>Holds back the tabs while children are added.</summary>
        public void BeginUpdate(bool invalidate)
        {
            this.updates++;
        }

        /// <summary>Ends an update; the tabs follow the children once the pending messages ran.</summary>
        public void EndUpdateAsync(bool invalidate)
        {
            if (this.updates > 0)
            {
                this.updates--;
            }

            if (this.updates == 0 && this.form != null && this.form.IsHandleCreated)
            {
                this.form.BeginInvoke(new MethodInvoker(this.RefreshTabs));
            }
        }

        /// <summary>Puts all children into one tab group; this stand-in has only one.</summary>
        public void MakeSingleTabGroup()
        {
            this.RefreshTabs();
        }

        /// <summary>Moves the child of that tab into a group; with one group it is shown there.</summary>
        protected virtual bool MoveDocumentTo(string tabName, int groupIndex)
        {
            foreach (TabPage page in this.tabs.TabPages)
            {
                if (page.Text == tabName && groupIndex == 0)
                {
                    this.tabs.SelectedTab = page;
                    return true;
                }
            }

            return false;
        }

        private void Form_MdiChildActivate(object sender, EventArgs e)
        {
            if (this.updates == 0)
            {
                this.RefreshTabs();
            }
        }

        private void RefreshTabs()
        {
            if (this.form == null || this.filling)
            {
                return;
            }

            this.filling = true;
            this.tabs.TabPages.Clear();
            foreach (Form child in this.form.MdiChildren)
            {
                if (child.Visible)
                {
                    this.tabs.TabPages.Add(new TabPage(child.Text) { Tag = child });
                    child.Disposed -= this.Child_Disposed;
                    child.Disposed += this.Child_Disposed;
                }
            }

            Form active = this.form.ActiveMdiChild;
            foreach (TabPage page in this.tabs.TabPages)
            {
                if (page.Tag == active)
                {
                    this.tabs.SelectedTab = page;
                    active.WindowState = FormWindowState.Maximized;
                }
            }

            this.tabs.Visible = this.tabs.TabPages.Count > 0;
            this.filling = false;
        }

        /// <summary>A child's tab goes once the child is disposed: every close ends so, and the program also disposes a child without one.</summary>
        private void Child_Disposed(object sender, EventArgs e)
        {
            if (this.form != null && this.form.IsHandleCreated)
            {
                this.form.BeginInvoke(new MethodInvoker(this.RefreshTabs));
            }
        }

        private void Tabs_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.filling || this.tabs.SelectedTab == null)
            {
                return;
            }

            Form child = (Form)this.tabs.SelectedTab.Tag;
            // Activated first: Mono draws a child maximized while another one is active at its normal size.
            child.Activate();
            child.WindowState = FormWindowState.Maximized;
        }
    }

    /// <summary>A panel of a status bar: an icon and a text, or a hosted control.</summary>
    public class StatusBarAdvPanel : Control
    {
        private Icon icon;
        private bool sizeToContent;
        private Border3DStyle border3DStyle = Border3DStyle.Etched;

        public StatusBarAdvPanel()
        {
            this.Height = 22;
            this.Width = 100;
            this.SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
        }

        public Icon Icon
        {
            get { return this.icon; }
            set { this.icon = value; this.FitToContent(); this.Invalidate(); }
        }

        /// <summary>Gets or sets whether the width follows the icon and text.</summary>
        public bool SizeToContent
        {
            get { return this.sizeToContent; }
            set { this.sizeToContent = value; this.FitToContent(); }
        }

        public Border3DStyle Border3DStyle
        {
            get { return this.border3DStyle; }
            set { this.border3DStyle = value; this.Invalidate(); }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            this.FitToContent();
            this.Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            ControlPaint.DrawBorder3D(e.Graphics, this.ClientRectangle, this.border3DStyle);
            int x = 3;
            if (this.icon != null)
            {
                e.Graphics.DrawIcon(this.icon, new Rectangle(x, (this.Height - 16) / 2, 16, 16));
                x += 18;
            }

            TextRenderer.DrawText(e.Graphics, this.Text, this.Font, new Rectangle(x, 0, this.Width - x, this.Height), this.ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.Left);
        }

        private void FitToContent()
        {
            if (this.sizeToContent && this.Controls.Count == 0)
            {
                this.Width = TextRenderer.MeasureText(this.Text, this.Font).Width + (this.icon != null ? 26 : 8);
            }
        }
    }

    /// <summary>How a group bar aligns the texts of its headers.</summary>
    public enum TextAlignment
    {
        Left,
        Center,
        Right,
    }

    public delegate void GroupBarItemSelectionChangingEventHandler(object sender, GroupBarItemSelectionChangingEventArgs e);

    public class GroupBarItemSelectionChangingEventArgs : CancelEventArgs
    {
        public GroupBarItemSelectionChangingEventArgs(int oldSelected, int newSelected)
        {
            this.OldSelected = oldSelected;
            this.NewSelected = newSelected;
        }

        public int OldSelected { get; private set; }

        public int NewSelected { get; private set; }
    }

    /// <summary>One group of a group bar: its header text and icon, and the control it shows.</summary>
    public class GroupBarItem : Component
    {
        public string Text { get; set; }

        public Icon Icon { get; set; }

        public Control Client { get; set; }
    }

    /// <summary>The groups of a group bar.</summary>
    public class GroupBarItemCollection : CollectionBase
    {
        private readonly GroupBar owner;

        internal GroupBarItemCollection(GroupBar owner)
        {
            this.owner = owner;
        }

        public GroupBarItem this[int index]
        {
            get { return (GroupBarItem)this.List[index]; }
        }

        public void AddRange(GroupBarItem[] items)
        {
            foreach (GroupBarItem item in items)
            {
                this.List.Add(item);
            }
        }

        protected override void OnClearComplete()
        {
            this.owner.Arrange();
        }

        protected override void OnInsertComplete(int index, object value)
        {
            this.owner.Arrange();
        }
    }

    /// <summary>
    /// A stack of group headers; the selected group shows its client below its header, the
    /// headers of the later groups stand at the bottom.
    /// </summary>
    public class GroupBar : Control, ISupportInitialize
    {
        private readonly GroupBarItemCollection items;
        private int selectedItem = -1;

        public GroupBar()
        {
            this.items = new GroupBarItemCollection(this);
        }

        public event GroupBarItemSelectionChangingEventHandler GroupBarItemSelectionChanging;

        public event EventHandler GroupBarItemSelected;

        public GroupBarItemCollection GroupBarItems
        {
            get { return this.items; }
        }

        public BorderStyle BorderStyle { get; set; }

        public TextAlignment TextAlign { get; set; }

        public bool ThemesEnabled { get; set; }

        public bool AnimatedSelection { get; set; }

        public Size PopupClientSize { get; set; }

        public VisualStyle VisualStyle { get; set; }

        public int SelectedItem
        {
            get
            {
                return this.selectedItem;
            }

            set
            {
                if (value == this.selectedItem)
                {
                    return;
                }

                GroupBarItemSelectionChangingEventArgs args = new GroupBarItemSelectionChangingEventArgs(this.selectedItem, value);
                if (this.GroupBarItemSelectionChanging != null)
                {
                    this.GroupBarItemSelectionChanging(this, args);
                }

                if (args.Cancel)
                {
                    return;
                }

                this.selectedItem = value;
                this.Arrange();
                if (value >= 0 && this.GroupBarItemSelected != null)
                {
                    this.GroupBarItemSelected(this, EventArgs.Empty);
                }
            }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        /// <summary>Shows the headers and the client of the selected group.</summary>
        internal void Arrange()
        {
            this.SuspendLayout();
            this.Controls.Clear();
            int selected = this.selectedItem < this.items.Count ? this.selectedItem : -1;
            for (int i = this.items.Count - 1; i >= 0; i--)
            {
                int index = i;
                GroupBarItem item = this.items[i];
                Button header = new Button { Text = item.Text, Height = 24, FlatStyle = FlatStyle.Flat, Dock = i <= selected ? DockStyle.Top : DockStyle.Bottom };
                header.TextAlign = this.TextAlign == TextAlignment.Left ? ContentAlignment.MiddleLeft : this.TextAlign == TextAlignment.Right ? ContentAlignment.MiddleRight : ContentAlignment.MiddleCenter;
                header.Click += delegate { this.SelectedItem = index; };
                this.Controls.Add(header);
            }

            if (selected >= 0 && this.items[selected].Client != null)
            {
                Control client = this.items[selected].Client;
                client.Dock = DockStyle.Fill;
                this.Controls.Add(client);
                client.BringToFront();
            }

            this.ResumeLayout();
        }
    }
}
