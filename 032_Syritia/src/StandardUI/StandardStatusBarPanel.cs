namespace Syritia.StandardUI {
    using System;
    using System.Windows.Forms;
    using Syritia.UIFramework.Implementation;
    using Syncfusion.Windows.Forms.Tools;
    using Syritia.UIFramework;
    using System.Drawing;

    /// <summary>
    /// Implements a StatusBarAdvPanel that gets its properties from an SyritiaStatusBarPanel object.
    /// </summary>
    internal class StandardStatusBarPanel : StatusBarAdvPanel {
        private SyritiaStatusBarPanel panel;

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="StandardStatusBarPanel"/> class.
        /// </summary>
        internal StandardStatusBarPanel() {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StandardStatusBarPanel"/> class.
        /// </summary>
        /// <param name="panel">An SyritiaStatubBarPanel this panel represents.</param>
        internal StandardStatusBarPanel( SyritiaStatusBarPanel panel ) {
            this.panel = panel;

            if (panel.Control != null) {
                // The width is pinned to the control's current width; a height of 0 leaves height
                // unconstrained while it fills the panel.
                panel.Control.MinimumSize = new Size(panel.Control.Width, 0);
                panel.Control.MaximumSize = new Size(panel.Control.Width, 0);
                panel.Control.Dock = DockStyle.Fill;
                Controls.Add(panel.Control);

                this.ClientSize = panel.Control.Size;
            } else {
                this.Text = panel.Text;
                this.Icon = panel.Icon;
                this.BackColor = panel.BackColor;
                // Only text-based panels follow later value and color changes; a hosted control
                // updates itself.
                panel.ValueChanged += new EventHandler( panel_ValueChanged );
                panel.BackColorChanged += new EventHandler(panel_BackColorChanged);
                this.SizeToContent = true;

                //SyritiaStatusBarPanel events are only supported for the wpf implementation.
                StandardSyritiaStatusBarPanel standardPanel = panel as StandardSyritiaStatusBarPanel;
                if( standardPanel != null) {
                    // Click forwarding applies only to panels of the standard WPF-backed type.
                    this.Click += new EventHandler( (sender,e) =>{
                        standardPanel.RaiseClickEvent();
                    }
                    );
                }
            }

            Border3DStyle = Border3DStyle.Flat;
        }
        #endregion Constructors

        protected override void Dispose( bool disposing ) {
            if (disposing) {
                if (panel != null) {
                    // Unsubscribing lets the model panel drop its reference to this panel once it
                    // is disposed.
                    panel.ValueChanged -= new EventHandler(panel_ValueChanged);
                    panel.BackColorChanged -= new EventHandler(panel_BackColorChanged);
                }
            }
            base.Dispose( disposing );
        }


        #region Overrides
        /// <summary>
        /// Performs the overridden OnDoubleClick behavior.
        /// </summary>
        /// <param name="e">A EventArgs type that represents event data.</param>
        protected override void OnDoubleClick( EventArgs e ) {
            base.OnDoubleClick( e );
            // The parameterless constructor leaves panel null, so double-clicks are forwarded only
            // when a model panel exists.
            if( panel != null ) {
                panel.PerformDoubleClick( e );
            }
        }
        #endregion Overrides

        #region Event Handlers
        private void panel_ValueChanged( object sender, EventArgs e ) {
            this.Text = panel.Text;
            this.Icon = panel.Icon;
        }

        private void panel_BackColorChanged( object sender, EventArgs e ) {
            this.BackColor = panel.BackColor;
        }
        #endregion
    }
}
