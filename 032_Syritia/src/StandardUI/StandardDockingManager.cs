/*
 * Extends the docking manager with a few behaviours. When a floating window holding a docked
 * control is activated, the framework's current-control-bar and focused-window contexts are set to
 * the frame that owns that control. Around dock visibility changes, it saves the sizes of the
 * docked controls per layout and puts them back afterwards, keyed by the joined control names. It
 * also hides one context menu entry and refuses tabbed docking onto the host form itself.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Syritia.UIFramework;
using Syncfusion.Windows.Forms.Tools;

namespace Syritia.StandardUI
{
    /// <summary>
    /// StandardDockingManager类继承DockingManager类
    /// </summary>
    internal class StandardDockingManager : DockingManager
    {
        #region Fields
        private IUIFramework2 framework;
        /// <summary>
        /// Keys are ids from GetCurrentLayoutId; each value is a Hashtable from control to its
        /// saved Size.
        /// </summary>
        private Hashtable layoutCollection = new Hashtable();
        #endregion

        #region Constructors
        /// <summary>
        /// 初始化StandardDockingManager类的新实例...
        /// </summary>
        /// <param name="container">容器集合</param>
        /// <param name="framework">应用程序的框架</param>
        public StandardDockingManager(IContainer container, IUIFramework2 framework)
            : base(container)
        {
            this.framework = framework;
        }
        #endregion
        #region Protected Methods

        /// <summary>
        /// 创建新DockHost对象实例..
        /// </summary>
        /// <param name="ctrl">控件</param>
        /// <returns></returns>
        protected override DockHost CreateDockHost(Control ctrl)
        {
            DockHost host = base.CreateDockHost(ctrl);
            // Each new host is watched so that its floating window, if it ends up in one, can be
            // hooked once the host is reparented.
            host.ParentChanged += new EventHandler(host_ParentChanged);
            return host;
        }

        private void host_ParentChanged(object sender, EventArgs e)
        {
            FloatingForm floatForm = (sender as DockHost).ParentForm as FloatingForm;
            if (null != floatForm)
            {
                // Removing before adding keeps a single subscription when a host lands in the same
                // floating form more than once.
                floatForm.Activated -= new EventHandler(floatForm_Activated);
                floatForm.Activated += new EventHandler(floatForm_Activated);
            }
        }

        private void floatForm_Activated(object sender, EventArgs e)
        {
            // Takes the form's first DockHost and that host's first child control.
            DockHost host = (sender as FloatingForm).Controls.OfType<DockHost>().FirstOrDefault();
            if ((null != host))
            {
                object controlBar = host.Controls.OfType<Control>().FirstOrDefault();
                if (null != controlBar)
                {
                    // When the child is an element host, its hosted element is the object the
                    // frame stores as its Control, so that element is used for the lookup.
                    var elementHost = (controlBar as SyritiaControlBarElementHost);
                    if (null != elementHost)
                        controlBar = elementHost.Child;

                    // Searches all registered frames for the one whose Control is that object;
                    // First throws InvalidOperationException when none matches.
                    var frame = this.framework.ControlBarFrameDictionary.Values.Where(frm => frm.Control == controlBar).First();
                    var context = this.framework.GetContext("Syritia.UIFramework.CurrentControlBar");
                    var focusContext = this.framework.GetContext("Syritia.UIFramework.FocusedFrameworkWindow");
                    // Both contexts get the same frame, so the floating window counts as both the
                    // current control bar and the focused window.
                    context.Value = frame;
                    focusContext.Value = frame;
                }
            }
        }

        protected override bool OnDockVisibilityChanging(DockVisibilityChangingEventArgs arg)
        {
            // Sizes are saved before visibility changes, under the id of the current set of
            // controls, but only when that id already has an entry.
            var layoutId = this.GetCurrentLayoutId();
            if (this.layoutCollection.Contains(layoutId))
            {
                this.StoreLayoutDefinition(this.GetCurrentLayoutId());
            }
            return base.OnDockVisibilityChanging(arg);
        }

        protected override void OnDockVisibilityChanged(DockVisibilityChangedEventArgs arg)
        {
            // The id is recomputed after the change, and sizes are restored only if that id has a
            // saved entry.
            var layoutId = this.GetCurrentLayoutId();
            if (this.layoutCollection.Contains(layoutId))
            {
                this.RestoreLayout(layoutId);
            }
            base.OnDockVisibilityChanged(arg);
        }

        void StoreLayoutDefinition(string layoutId)
        {
            Hashtable ht = new Hashtable();
            foreach (Control ctrl in this.ControlsArray)
            {
                // Hashtable.Add throws on a duplicate key, so each control may appear only once in
                // ControlsArray.
                ht.Add(ctrl, ctrl.Size);
            }
            this.layoutCollection[layoutId] = ht;
        }

        void RestoreLayout(string layoutId)
        {
            var collection = this.layoutCollection[layoutId] as Hashtable;
            foreach (Control ctrl in collection.Keys)
            {
                this.SetControlSize(ctrl, (Size)collection[ctrl]);
            }
        }

        string GetCurrentLayoutId()
        {
            // Names are joined without a separator, so controls "A" and "B" give "AB". The id
            // therefore depends on order as well as on names.
            var layoutId = "";
            foreach (Control ctrl in this.ControlsArray)
            {
                layoutId += ctrl.Name;
            }
            return layoutId;
        }

        protected override void OnDockContextMenu(DockContextMenuEventArgs arg)
        {
            if (arg == null)
            {
                throw new ArgumentNullException("arg");
            }

            base.OnDockContextMenu(arg);

            if (null != arg.ContextMenu)
            {
                if (null != arg.ContextMenu.ParentBarItem)
                {
                    if (null != arg.ContextMenu.ParentBarItem.Items)
                    {
                        // With more than three items, the item at index 2 is hidden; shorter menus
                        // are left as the base built them.
                        if (arg.ContextMenu.ParentBarItem.Items.Count > 3)
                            arg.ContextMenu.ParentBarItem.Items[2].Visible = false;
                    }
                }
            }
        }

        protected override void OnDockAllow(DockAllowEventArgs arg)
        {
            if (arg == null)
            {
                throw new ArgumentNullException("arg");
            }

            base.OnDockAllow(arg);

            // 防止停靠框架外部
            if (arg.DockStyle == DockingStyle.Tabbed)
            {
                // This runs after the base has decided. Only tabbed docking onto the host form is
                // cancelled; other styles and targets keep the base result.
                if (arg.TargetControl == this.HostForm)
                    arg.Cancel = true;
            }
        }
        #endregion
    }
}
