/*
 * Wraps a control placed in the main form's Syncfusion docking manager and adds it to the parent
 * form once initialization has finished. Activation and visibility both go through that docking
 * manager. When WPF is available, a mouse press in the hosted element raises OnActivated, as does
 * the docking manager's activation event for this control. Reading or setting visibility also
 * checks or selects the dock tab page that holds this control. Activate, Visible and the
 * activation hookup first look up the StandardUIFramework service and do nothing when it is
 * absent.
 */
namespace Syritia.StandardUI {
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Windows.Forms;
    using System.Windows.Forms.Integration;
    using System.Windows.Input;
    using Syritia.UIFramework;
    using Syritia.UIFramework.Implementation;
    using System.Windows;
    using Syncfusion.Windows.Forms.Tools;
    using System.Windows.Interop;

    /// <summary>
    /// A class that extends the functionality of the ControlBarFrame class.
    /// </summary>
    internal class StandardControlBar : ControlBarFrame, IControlBarFrame2 {
        /// <summary>
        /// Form that receives the control in EndInit; it is kept from the constructor because the
        /// control is only added after base initialization has run.
        /// </summary>
        private Form parentForm;
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="StandardControlBar"/> class.
        /// </summary>
        /// <param name="parentForm">The System.Windows.Form used to host the given control.</param>
        /// <param name="parent">The parent framework.</param>
        /// <param name="systemName">The system name of the control bar.</param>
        /// <param name="control">A System.Windows.Forms.Control contained in this control bar.</param>
        internal StandardControlBar(Form parentForm, StandardUIFramework parent, string systemName, Control control, DockStyle dockStyle) : base(parent, control, systemName, dockStyle) {
            this.parentForm = parentForm;
            // The dock style passed to the base frame is also set on the control itself.
            control.Dock = dockStyle;

            //PreviewMouseDown event is not detected in ElementHost
            if( Syritia.Internal.StandardUI.Wpf.IsAvailable ) {
                // This runs in the constructor, so IFrameworkWindow2.Control must already resolve
                // to the hosted element at this point.
                this.HookWpfControl();
            }
        }

        private void HookWpfControl() {
            // The explicit interface is used so that, with WPF available, a
            // SyritiaControlBarElementHost yields its child element; a plain WinForms control is
            // not a FrameworkElement and gets no hook.
            FrameworkElement element = (this as IFrameworkWindow2).Control as FrameworkElement;
            if (element != null) {
                element.PreviewMouseDown += new MouseButtonEventHandler( wpfControlBarControl_PreviewMouseDown );
            }
        }

        public override void EndInit() {
            base.EndInit();
            // The control joins the parent form's Controls collection only after base.EndInit has
            // completed.
            parentForm.Controls.Add(Control);
        }

        #endregion Constructors


        #region Public methods

        /// <summary>
        /// Activates the window in the UI.
        /// </summary>
        public override void Activate() {
            // Without the StandardUIFramework service there is no docking manager to use, so
            // activation is skipped.
            StandardUIFramework framework = GetService( typeof( IUIFramework2 ) ) as StandardUIFramework;
            if( framework == null ) {
                return;
            }

            DockingManager dockingManager = StandardUIFramework.MainForm.DockingMgr;
            dockingManager.GetDockVisibility( Control );
            // The WinForms control, not the hosted WPF child, is what the docking manager knows
            // and activates.
            dockingManager.ActivateControl( Control );
        }

        #endregion Public methods

        #region Public properties

        /// <summary>
        /// Gets/sets a value that indicates if the window is visible.
        /// </summary>
        public bool Visible {
            // Returns false when no framework service is found; otherwise the docking manager's
            // answer is narrowed by the tab check below.
            get {
                StandardUIFramework framework = GetService( typeof( IUIFramework2 ) ) as StandardUIFramework;
                if( framework == null ) {
                    return false;
                }

                DockingManager dockingManager = StandardUIFramework.MainForm.DockingMgr;
                bool isVisible = dockingManager.GetDockVisibility( Control );
                if( isVisible ) {
                    //The visibility of the control bar will return true even when the tab in the dock host isn't selected
                    DockHostController dhc = Control.Parent as DockHost != null ? ( Control.Parent as DockHost ).InternalController as DockHostController : null;
                    // When the host sits in a tab group, the bar counts as visible only if the
                    // selected tab page's host holds this control as its first child. For example,
                    // two bars tabbed together are both dock-visible, but only the one on the
                    // selected tab returns true here.
                    if( dhc.ParentController is DockTabController && ( ( dhc.ParentController as DockTabController ).TabControl.SelectedTab as DockTabPage ).dhcClient.HostControl.Controls[0] != Control ) {
                        isVisible = false;
                    }
                }

                return isVisible;
            }
            set {
                StandardUIFramework framework = GetService( typeof( IUIFramework2 ) ) as StandardUIFramework;
                if( framework == null ) {
                    return;
                }

                // Showing first turns auto-hide off, so a bar collapsed to the edge is pinned open
                // instead of staying a hidden flyout.
                if( value == true ) {
                    DockingManager dockingManager = StandardUIFramework.MainForm.DockingMgr;
                    if( dockingManager.GetAutoHideMode( Control ) == true ) {
                        dockingManager.SetAutoHideMode( Control, false );
                    }

                    dockingManager.SetDockVisibility( Control, true );

                    //The tab appearing in the dock tab control might not be selected
                    DockHostController dhc = Control.Parent as DockHost != null ? ( Control.Parent as DockHost ).InternalController as DockHostController : null;
                    // After the bar is made visible, the tab page whose host's first child is this
                    // control is selected; the scan stops at the first match.
                    if( dhc.ParentController is DockTabController ) {
                        DockTabControl dtc = ( dhc.ParentController as DockTabController ).TabControl;
                        foreach( DockTabPage tabPage in dtc.TabPages ) {
                            if( tabPage.dhcClient.HostControl.Controls[0] == Control ) {
                                dtc.SelectedTab = tabPage;
                                break;
                            }
                        }
                    }
                }
                else {
                    // Hiding only clears dock visibility; auto-hide mode and tab selection are
                    // left unchanged.
                    StandardUIFramework.MainForm.DockingMgr.SetDockVisibility( Control, false );
                }
            }
        }

        #endregion Public properties

        #region Protected methods
        /// <summary>
        /// Called when the control implementation has completed startup.
        /// </summary>
        protected override void StartupCompletedInterop() {
            // Base startup runs before the hosted child is sited and initialized.
            base.StartupCompletedInterop();
            if( Syritia.Internal.StandardUI.Wpf.IsAvailable ) {
                this.StartupCompletedElementHost();
            }
        }

        private void StartupCompletedElementHost() {
            ElementHost elementHost = this.Control as ElementHost;
            if(elementHost != null) {
                IComponent childComponent = elementHost.Child as IComponent;
                if (childComponent != null) {
                    // Assigning this frame as the child's site lets the child reach services
                    // through the frame.
                    childComponent.Site = this;
                }

                //The UI likely needs values from the DataContext.  It is now set, so call to the control
                IControlBarControl controlBarControl = elementHost.Child as IControlBarControl;
                if (controlBarControl != null) {
                    // Initialize runs after siting, so the control can already query services
                    // through its Site.
                    controlBarControl.Initialize();
                }
            }
        }

        /// <summary>
        /// Initialize the event handler to be used in detecting when the control had been activated.
        /// </summary>
        protected override void InitActivationEventHandler() {
            StandardUIFramework framework = GetService( typeof( IUIFramework2 ) ) as StandardUIFramework;
            if( framework != null ) {
                // The docking manager is shared by all docked controls, so these events fire for
                // other controls too; the handler filters by control.
                StandardUIFramework.MainForm.DockingMgr.DockControlActivated +=new DockActivationChangedEventHandler(DockingMgr_DockControlActivated);
                StandardUIFramework.MainForm.DockingMgr.DockControlDeactivated += new DockActivationChangedEventHandler( DockingMgr_DockControlDeactivated );    
            }

            base.InitActivationEventHandler();
        }
        #endregion Protected methods
        #region Interface implementations

        #region IFrameworkWindow2 Members

        object IFrameworkWindow2.Control {
            get {
                // With WPF available, callers get the hosted WPF child when there is one;
                // otherwise they get the WinForms control itself.
                return Syritia.Internal.StandardUI.Wpf.IsAvailable ? this.HostedControl : this.Control;
            }
        }

        private object HostedControl {
            get {
                // Only SyritiaControlBarElementHost is unwrapped; any other control, including
                // other ElementHost types, is returned as is.
                SyritiaControlBarElementHost appearanceControlElementHost = this.Control as SyritiaControlBarElementHost;
                if( appearanceControlElementHost != null ) {
                    return appearanceControlElementHost.Child;
                }
                else {
                    return this.Control;
                }
            }
        }        

        #endregion IFrameworkWindow2 Members
        #endregion Interface implementations

        #region Event handlers
        private void DockingMgr_DockControlActivated( object sender, DockActivationChangedEventArgs arg ) {
            // Events that arrive after the main form has closed are ignored. Because the docking
            // manager is shared, only events for this bar's control raise OnActivated.
            if( StandardUIFramework.MainForm.IsClosed == false ) {
                if (arg.Control == Control) {
                    OnActivated();
                }
            }
        }

        private void DockingMgr_DockControlDeactivated( object sender, DockActivationChangedEventArgs arg ) {
        }

        private void wpfControlBarControl_PreviewMouseDown( object sender, MouseButtonEventArgs e ) {
            // Any press inside the hosted WPF element counts as activation, including presses on
            // nested elements, because Preview events tunnel down from the root.
            OnActivated();
        }
        #endregion
    }
}
