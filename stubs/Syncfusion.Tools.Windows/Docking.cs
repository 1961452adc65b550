// Stand-in for the Syncfusion Windows Forms docking manager, written on plain Windows Forms: each
// docked control sits in a host with a caption, the hosts of one side of the form share a panel
// with a splitter, several visible hosts of a side become tabs. Visibility and sizes are kept in an
// AppStateSerializer. No floating and no auto-hide. Only the members that the program calls.
namespace Syncfusion.Windows.Forms.Tools
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using Syncfusion.Runtime.Serialization;
    using Syncfusion.Windows.Forms.Tools.XPMenus;

    /// <summary>Where a control is docked.</summary>
    public enum DockingStyle
    {
        Top,
        Bottom,
        Left,
        Right,
        Fill,
        Tabbed,
        None,
    }

    public delegate void DockActivationChangedEventHandler(object sender, DockActivationChangedEventArgs arg);

    public class DockActivationChangedEventArgs : EventArgs
    {
        public DockActivationChangedEventArgs(Control control)
        {
            this.Control = control;
        }

        public Control Control { get; private set; }
    }

    public class DockVisibilityChangingEventArgs : CancelEventArgs
    {
        public DockVisibilityChangingEventArgs(Control control)
        {
            this.Control = control;
        }

        public Control Control { get; private set; }
    }

    public class DockVisibilityChangedEventArgs : EventArgs
    {
        public DockVisibilityChangedEventArgs(Control control)
        {
            this.Control = control;
        }

        public Control Control { get; private set; }
    }

    public class DockContextMenuEventArgs : EventArgs
    {
        public DockContextMenuEventArgs(Control owner, PopupMenu contextMenu)
        {
            this.Owner = owner;
            this.ContextMenu = contextMenu;
        }

        public Control Owner { get; private set; }

        public PopupMenu ContextMenu { get; private set; }
    }

    public class DockAllowEventArgs : CancelEventArgs
    {
        public DockAllowEventArgs(Control draggedControl, DockingStyle dockStyle, Control targetControl)
        {
            this.DraggedControl = draggedControl;
            this.DockStyle = dockStyle;
            this.TargetControl = targetControl;
        }

        public Control DraggedControl { get; private set; }

        public DockingStyle DockStyle { get; private set; }

        public Control TargetControl { get; private set; }
    }

    /// <summary>The host of one docked control: a caption above the control.</summary>
    public class DockHost : ContainerControl
    {
        private readonly Label caption;

        internal DockHost(DockingManager manager, Control client)
        {
            this.Client = client;
            this.InternalController = new DockHostController(this);
            client.Dock = DockStyle.Fill;
            this.Controls.Add(client);
            this.caption = new Label { Dock = DockStyle.Top, Height = 20, TextAlign = ContentAlignment.MiddleLeft, BackColor = SystemColors.ActiveCaption, ForeColor = SystemColors.ActiveCaptionText };
            Button close = new Button { Text = "x", Dock = DockStyle.Right, Width = 20, FlatStyle = FlatStyle.Flat };
            close.Click += delegate { manager.SetDockVisibility(client, false); };
            this.caption.Controls.Add(close);
            this.caption.MouseUp += delegate(object sender, MouseEventArgs e)
            {
                if (e.Button == MouseButtons.Right)
                {
                    manager.ShowDockContextMenu(client, e.Location, this.caption);
                }
            };
            this.Controls.Add(this.caption);
        }

        /// <summary>Gets the controller, a <see cref="DockHostController"/>.</summary>
        public object InternalController { get; private set; }

        internal Control Client { get; private set; }

        internal DockingStyle Side { get; set; }

        internal int DockSize { get; set; }

        internal bool Shown { get; set; }

        internal TabPage Page { get; set; }

        internal string Label
        {
            get { return this.caption.Text; }
            set { this.caption.Text = value; }
        }

        internal bool ShowCaption
        {
            set { this.caption.Visible = value; }
        }
    }

    /// <summary>Tells where a host stands: alone, or in a tab group (<see cref="ParentController"/>).</summary>
    public class DockHostController
    {
        internal DockHostController(DockHost host)
        {
            this.HostControl = host;
        }

        public object ParentController { get; internal set; }

        public Control HostControl { get; private set; }
    }

    /// <summary>The tab group of the hosts of one side.</summary>
    public class DockTabController
    {
        internal DockTabController(DockTabControl tabControl)
        {
            this.TabControl = tabControl;
        }

        public DockTabControl TabControl { get; private set; }
    }

    public class DockTabControl : TabControl
    {
    }

    public class DockTabPage : TabPage
    {
        public DockHostController dhcClient;
    }

    /// <summary>The form of a floating control; this stand-in docks only.</summary>
    public class FloatingForm : Form
    {
    }

    /// <summary>Docks controls at the sides of its host form.</summary>
    public class DockingManager : Component
    {
        private readonly List<Control> controls = new List<Control>();
        private readonly Hashtable hosts = new Hashtable();
        private readonly Hashtable sides = new Hashtable();
        private bool showCaption = true;

        public DockingManager()
        {
        }

        public DockingManager(IContainer container)
        {
            if (container != null)
            {
                container.Add(this);
            }
        }

        /// <summary>Disposes the docked controls with the manager, those hidden (out of the form) too.</summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                foreach (DockHost host in new ArrayList(this.hosts.Values))
                {
                    host.Dispose();
                }

                this.hosts.Clear();
            }

            base.Dispose(disposing);
        }

        public event DockActivationChangedEventHandler DockControlActivated;

        public event DockActivationChangedEventHandler DockControlDeactivated;

        public event EventHandler<DockVisibilityChangedEventArgs> DockVisibilityChanged;

        public Form HostForm { get; set; }

        public bool ShowCaption
        {
            get
            {
                return this.showCaption;
            }

            set
            {
                this.showCaption = value;
                foreach (DockHost host in this.hosts.Values)
                {
                    host.ShowCaption = value;
                }
            }
        }

        /// <summary>Gets the docked controls, in the order they were docked.</summary>
        public Control[] ControlsArray
        {
            get { return this.controls.ToArray(); }
        }

        /// <summary>
        /// Docks a control at a side of the form, or as a tab beside an already docked control
        /// (<see cref="DockingStyle.Tabbed"/>); size is its width or height.
        /// </summary>
        public void DockControl(Control control, Control parent, DockingStyle style, int size)
        {
            DockAllowEventArgs allow = new DockAllowEventArgs(control, style, parent);
            this.OnDockAllow(allow);
            if (allow.Cancel)
            {
                return;
            }

            if (this.HostForm == null)
            {
                this.HostForm = parent as Form;
            }

            DockHost host = this.CreateDockHost(control);
            host.Label = control.Text;
            host.ShowCaption = this.showCaption;
            host.Side = style == DockingStyle.Tabbed && this.hosts.Contains(parent) ? ((DockHost)this.hosts[parent]).Side : style;
            host.DockSize = size;
            host.Shown = true;
            control.Enter += delegate { this.OnActivationChanged(this.DockControlActivated, control); };
            control.Leave += delegate { this.OnActivationChanged(this.DockControlDeactivated, control); };
            this.hosts[control] = host;
            this.controls.Add(control);
            this.Relayout(host.Side);
        }

        public void SetDockLabel(Control control, string label)
        {
            DockHost host = (DockHost)this.hosts[control];
            host.Label = label;
            if (host.Page != null)
            {
                host.Page.Text = label;
            }
        }

        public bool GetDockVisibility(Control control)
        {
            DockHost host = (DockHost)this.hosts[control];
            return host != null && host.Shown;
        }

        public void SetDockVisibility(Control control, bool visible)
        {
            DockHost host = (DockHost)this.hosts[control];
            if (host == null || host.Shown == visible)
            {
                return;
            }

            if (this.OnDockVisibilityChanging(new DockVisibilityChangingEventArgs(control)))
            {
                return;
            }

            host.Shown = visible;
            this.Relayout(host.Side);
            this.OnDockVisibilityChanged(new DockVisibilityChangedEventArgs(control));
        }

        /// <summary>Tells whether the control is collapsed to its side; this stand-in never does.</summary>
        public bool GetAutoHideMode(Control control)
        {
            return false;
        }

        /// <summary>Auto-hide is not offered: the control stays docked as it is.</summary>
        public void SetAutoHideMode(Control control, bool autoHide)
        {
        }

        /// <summary>Brings the control to the front of its tab group and gives it the focus.</summary>
        public void ActivateControl(Control control)
        {
            DockHost host = (DockHost)this.hosts[control];
            if (host == null || !host.Shown)
            {
                return;
            }

            if (host.Page != null)
            {
                ((TabControl)host.Page.Parent).SelectedTab = host.Page;
            }

            control.Focus();
            this.OnActivationChanged(this.DockControlActivated, control);
        }

        public void SetControlSize(Control control, Size size)
        {
            DockHost host = (DockHost)this.hosts[control];
            if (host == null)
            {
                return;
            }

            host.DockSize = host.Side == DockingStyle.Top || host.Side == DockingStyle.Bottom ? size.Height : size.Width;
            this.Relayout(host.Side);
        }

        /// <summary>Stores the visibility and size of each named control.</summary>
        public void SaveDockState(AppStateSerializer serializer)
        {
            foreach (Control control in this.controls)
            {
                DockHost host = (DockHost)this.hosts[control];
                serializer.SerializeObject("DockingManager." + control.Name + ".Visible", host.Shown);
                serializer.SerializeObject("DockingManager." + control.Name + ".Size", host.DockSize);
            }

            serializer.PersistNow();
        }

        /// <summary>Restores a stored state; false when the serializer holds none.</summary>
        public bool LoadDockState(AppStateSerializer serializer)
        {
            if (serializer == null || serializer.IsEmpty)
            {
                return false;
            }

            foreach (Control control in this.controls)
            {
                object size = serializer.DeserializeObject("DockingManager." + control.Name + ".Size");
                if (size != null)
                {
                    ((DockHost)this.hosts[control]).DockSize = (int)size;
                }

                object visible = serializer.DeserializeObject("DockingManager." + control.Name + ".Visible");
                if (visible != null)
                {
                    this.SetDockVisibility(control, (bool)visible);
                }
            }

            foreach (DockingStyle side in new ArrayList(this.sides.Keys))
            {
                this.Relayout(side);
            }

            return true;
        }

        protected virtual DockHost CreateDockHost(Control ctrl)
        {
            return new DockHost(this, ctrl);
        }

        /// <summary>Raised before a control is shown or hidden; returns true to keep it as it is.</summary>
        protected virtual bool OnDockVisibilityChanging(DockVisibilityChangingEventArgs arg)
        {
            // Only the Cancel value passed in is returned, and no DockVisibilityChanging event is
            // raised in this stub, so nothing outside can cancel a change; Syncfusion's
            // DockingManager raises that event before showing or hiding a control.
            return arg.Cancel;
        }

        protected virtual void OnDockVisibilityChanged(DockVisibilityChangedEventArgs arg)
        {
            if (this.DockVisibilityChanged != null)
            {
                this.DockVisibilityChanged(this, arg);
            }
        }

        /// <summary>Raised before the context menu of a caption is shown.</summary>
        protected virtual void OnDockContextMenu(DockContextMenuEventArgs arg)
        {
        }

        /// <summary>Raised before a control is docked; Cancel keeps it from docking there.</summary>
        protected virtual void OnDockAllow(DockAllowEventArgs arg)
        {
        }

        internal void ShowDockContextMenu(Control control, Point position, Control owner)
        {
            BarItem hide = new BarItem { Text = "Hide" };
            hide.Click += delegate { this.SetDockVisibility(control, false); };
            PopupMenu menu = new PopupMenu { ParentBarItem = new ParentBarItem() };
            menu.ParentBarItem.Items.Add(hide);
            DockContextMenuEventArgs arg = new DockContextMenuEventArgs(control, menu);
            this.OnDockContextMenu(arg);
            menu.Show(owner, position);
        }

        private void OnActivationChanged(DockActivationChangedEventHandler handler, Control control)
        {
            if (handler != null)
            {
                handler(this, new DockActivationChangedEventArgs(control));
            }
        }

        /// <summary>Puts the shown hosts of a side into its panel: one alone, several as tabs.</summary>
        private void Relayout(DockingStyle side)
        {
            SidePanel panel = (SidePanel)this.sides[side];
            if (panel == null)
            {
                panel = new SidePanel(this, side);
                this.sides[side] = panel;
            }

            List<DockHost> shown = new List<DockHost>();
            foreach (Control control in this.controls)
            {
                DockHost host = (DockHost)this.hosts[control];
                if (host.Side == side && host.Shown)
                {
                    shown.Add(host);
                }
                else if (host.Side == side)
                {
                    host.Parent = null;
                    host.Page = null;
                }
            }

            panel.Show(shown);
        }

        /// <summary>The panel and splitter of one side of the host form.</summary>
        private sealed class SidePanel
        {
            private readonly DockingManager manager;
            private readonly DockingStyle side;
            private readonly Panel panel = new Panel();
            private readonly Splitter splitter = new Splitter();
            private readonly DockTabControl tabs = new DockTabControl { Dock = DockStyle.Fill };
            private List<DockHost> shown = new List<DockHost>();
            private bool arranging;

            public SidePanel(DockingManager manager, DockingStyle side)
            {
                this.manager = manager;
                this.side = side;
                DockStyle dock = side == DockingStyle.Top ? DockStyle.Top : side == DockingStyle.Bottom ? DockStyle.Bottom
                    : side == DockingStyle.Left ? DockStyle.Left : side == DockingStyle.Right ? DockStyle.Right : DockStyle.Fill;
                this.panel.Dock = dock;
                this.splitter.Dock = dock;
                Form form = manager.HostForm;
                form.Controls.Add(this.panel);
                this.panel.BringToFront();
                if (dock != DockStyle.Fill)
                {
                    form.Controls.Add(this.splitter);
                    this.splitter.BringToFront();
                }

                foreach (Control control in form.Controls)
                {
                    if (control is MdiClient)
                    {
                        control.BringToFront();
                    }
                }

                this.panel.Resize += delegate { this.StoreSize(); };
            }

            private bool Vertical
            {
                get { return this.side == DockingStyle.Top || this.side == DockingStyle.Bottom; }
            }

            public void Show(List<DockHost> hosts)
            {
                this.arranging = true;
                this.shown = hosts;
                TabPage selected = this.tabs.SelectedTab;
                this.panel.Controls.Clear();
                this.tabs.TabPages.Clear();
                if (hosts.Count == 1)
                {
                    DockHostController controller = (DockHostController)hosts[0].InternalController;
                    controller.ParentController = null;
                    hosts[0].Page = null;
                    hosts[0].Dock = DockStyle.Fill;
                    this.panel.Controls.Add(hosts[0]);
                }
                else if (hosts.Count > 1)
                {
                    DockTabController tabController = new DockTabController(this.tabs);
                    foreach (DockHost host in hosts)
                    {
                        DockHostController controller = (DockHostController)host.InternalController;
                        controller.ParentController = tabController;
                        DockTabPage page = new DockTabPage { Text = host.Label, dhcClient = controller };
                        host.Dock = DockStyle.Fill;
                        page.Controls.Add(host);
                        host.Page = page;
                        this.tabs.TabPages.Add(page);
                    }

                    if (selected != null && selected.Controls.Count > 0 && this.tabs.TabPages.Contains(selected))
                    {
                        this.tabs.SelectedTab = selected;
                    }

                    this.panel.Controls.Add(this.tabs);
                }

                this.panel.Visible = hosts.Count > 0;
                this.splitter.Visible = hosts.Count > 0 && this.panel.Dock != DockStyle.Fill;
                if (hosts.Count > 0)
                {
                    if (this.Vertical)
                    {
                        this.panel.Height = hosts[0].DockSize;
                    }
                    else
                    {
                        this.panel.Width = hosts[0].DockSize;
                    }
                }

                this.arranging = false;
            }

            private void StoreSize()
            {
                if (this.arranging || !this.panel.Visible)
                {
                    return;
                }

                foreach (DockHost host in this.shown)
                {
                    host.DockSize = this.Vertical ? this.panel.Height : this.panel.Width;
                }
            }
        }
    }
}
