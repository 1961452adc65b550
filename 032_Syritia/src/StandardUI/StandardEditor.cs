/*
 * Hosts an editor control in an MDI child form of the main StandardUIForm and keeps that form, the
 * framework's editor contexts and the editor's visibility in step. EndInit finishes factory setup,
 * puts the control's parent form under the main form and shows it. In untabbed mode, the child is
 * maximized when it is shown, activated or becomes active. Hiding detaches the control from its
 * child form and clears the focused window context, and showing reverses those steps. With WPF
 * available, services, icon loading and the IFrameworkWindow2 control are resolved against the
 * ElementHost child.
 */
namespace Syritia.StandardUI {
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Globalization;
    using System.IO;
    using System.Windows.Forms;
    using System.Windows.Forms.Integration;
    using System.Windows.Input;
    using System.Windows.Media.Imaging;
    using Syritia.Components;
    using Syritia.Documents;
    using Syritia.UIFramework;
    using Syritia.UIFramework.Implementation;
    using System.Windows;

    /// <summary>
    /// Implements a form used to host an editor.
    /// </summary>
    public class StandardEditor : EditorFrame, IEditorFrame2 {
        #region Fields

        /// <summary>
        /// Parent framework, cast once in the constructor; that cast throws if another Framework
        /// type is passed.
        /// </summary>
        private readonly StandardUIFramework framework;
        /// <summary>
        /// The control's parent form, captured in EndInit. Later hiding, showing, activation and
        /// closing use it, so they rely on EndInit having run.
        /// </summary>
        private Form mdiChildForm;
        /// <summary>
        /// Last value assigned through IEditorFrame2.IconName, stored even when no icon could be
        /// loaded from it.
        /// </summary>
        private string iconName;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="StandardEditor"/> class.
        /// </summary>
        /// <param name="editorControl">The editor control.</param>
        /// <param name="parent">The framework.</param>
        /// <param name="systemName">The system name of the editor.</param>
        public StandardEditor( string systemName, Control editorControl, Framework parent ) : base( systemName, editorControl, parent ) {
            this.framework = (StandardUIFramework) parent;

            //PreviewMouseDown event is not detected in ElementHost
            if( Syritia.Internal.StandardUI.Wpf.IsAvailable ) {
                // The handler is hooked here and unhooked in editorForm_Closed, so each editor
                // adds and removes one handler.
                this.HookWpfControl( true );
            }
        }

        private void HookWpfControl( bool hook ) {
            FrameworkElement element = (this as IFrameworkWindow2).Control as FrameworkElement;
            if( element != null && hook ) {
                // The same method is used for adding and removing, so the removal below matches
                // this subscription.
                element.PreviewMouseDown += new MouseButtonEventHandler( wpfEditorControl_PreviewMouseDown );
            }
            else if( element != null ) {
                element.PreviewMouseDown -= new MouseButtonEventHandler( wpfEditorControl_PreviewMouseDown );
            }
        }

        #endregion Constructors

        #region Public methods

        /// <summary>
        /// Finishes the initialization of the object.  This maintains the legacy functionality of the editor component.
        /// </summary>
        public override void EndInit() {
            base.EndInit();
            // The factory registered for this editor's document type finishes its own setup before
            // the form is attached; when no factory is found, this step is skipped.
            IEditorFactory2 editorFactory = framework.GetEditorFactoryForDocumentType( DocumentType );
            if( editorFactory != null ) {
                editorFactory.EndInit( this );
            }

            StandardUIForm form = StandardUIFramework.MainForm;

            // Tabbed MDI layout updates are suspended while the child form is reparented and
            // shown, then resumed asynchronously.
            form.TabbedMDIManager.BeginUpdate(false);

            //Add the editor to the mdi form
            mdiChildForm = (Form) Control.Parent;

            // The control's parent is taken to be its Form. This Activated handler is removed
            // again in editorForm_Closed.
            mdiChildForm.Activated += new EventHandler( mdiChildForm_Activated );

            mdiChildForm.MdiParent = StandardUIFramework.MainForm;

            // In untabbed mode without tabbed MDI, the child is fixed maximized and has no
            // minimize or maximize buttons, so an editor fills the client area.
            if ( form.TabbedMdiMode == false && form.UnTabbedMode == true ) {
                mdiChildForm.WindowState = FormWindowState.Maximized;
                mdiChildForm.MaximizeBox = false;
                mdiChildForm.MinimizeBox = false;
            }
            mdiChildForm.Show();
            form.TabbedMDIManager.EndUpdateAsync(false);
        }

        void mdiChildForm_Activated(object sender, EventArgs e) {
            StandardUIForm form = StandardUIFramework.MainForm;
            if ( form.TabbedMdiMode == false && form.UnTabbedMode == true ) {
                // The state change is wrapped in suspend and resume redraw calls on the main form,
                // so the form is not repainted while it changes.
                NativeMethodsHelper.SuspendRedrawWindow( StandardUIFramework.MainForm.Handle );

                mdiChildForm.WindowState = FormWindowState.Maximized;

                NativeMethodsHelper.ResumeRedrawWindow( StandardUIFramework.MainForm.Handle, true );
            }
        }

        /// <summary>
        /// Activates the window in the UI.
        /// </summary>
        public override void Activate() {
            // Hidden editors are skipped, since their control is detached from the child form.
            if( Visible == true ) {
                NativeMethodsHelper.SuspendRedrawWindow( StandardUIFramework.MainForm.Handle );

                base.Activate();

                StandardUIForm form = StandardUIFramework.MainForm;
                if ( form.TabbedMdiMode == false && form.UnTabbedMode == true ) {
                  // In untabbed mode, the child is maximized again after base activation, inside
                  // the same redraw suspension.
                  mdiChildForm.WindowState = FormWindowState.Maximized;
                }

                NativeMethodsHelper.ResumeRedrawWindow( StandardUIFramework.MainForm.Handle, true );
            }
        }
        #endregion Public methods

        #region Public properties
        /// <summary>
        /// Gets/sets a value indicating if the window is visible.
        /// </summary>
        /// <value>true if visible, false otherwise.</value>
        public override bool Visible {
            get {
                return base.Visible;
            }
            set {
                // The setter does nothing when there is no main form. Tabbed MDI and untabbed
                // modes go through ShowHideTabPages, which also detaches the child from the MDI
                // parent; plain MDI windows only toggle the child form's visibility.
                var mainForm = StandardUIFramework.MainForm;
                if (mainForm != null) {
                    if (mainForm.TabbedMdiMode == true || mainForm.UnTabbedMode == true) {
                        ShowHideTabPages(mainForm, value);
                    } else {
                        ShowHideWindows(value);
                    }
                }
            }
        }
        #endregion Public properties

        #region Public methods

        /// <summary>
        /// Closes the editor.
        /// </summary>
        public override void Close() {
            ((IEditorFrame2) this).Close();
        }

        /// <summary>
        /// Returns framework handling for the current editor.
        /// </summary>
        public override void CheckCurrentEditorContext() {
            if( framework.Editors.Count == 0 ) {
                CurrentEditorContext.Value = null;
                return;
            }

            // Clears the current editor context only when no editor at all is visible, for example
            // after the last visible editor is hidden. If any editor is visible, the context is
            // left untouched.
            bool visibleEditorFound = false;
            foreach( EditorFrame editor in framework.Editors ) {
                if( editor.Visible == true ) {
                    visibleEditorFound = true;
                    break;
                }
            }

            if( visibleEditorFound == false ) {
                CurrentEditorContext.Value = null;
            }
        }
        #endregion Event handlers

        #region Protected methods
        
        protected override void editorForm_Closed( object sender, EventArgs e ) {
            //Clean up the event handler
            if( Syritia.Internal.StandardUI.Wpf.IsAvailable ) {
                // The WPF mouse handler and the Activated handler are unhooked before base
                // cleanup, so the closed form stops calling back into this editor.
                this.HookWpfControl( false );
            }
            mdiChildForm.Activated -= new EventHandler( mdiChildForm_Activated );
            base.editorForm_Closed( sender, e );
        }

        /// <summary>
        /// Creates the status bar panel collection.
        /// </summary>
        /// <returns>A SyritiaStatusBarPanelCollection type containing the status bar panels for the editor.</returns>
        protected override SyritiaStatusBarPanelCollection CreateStatusBarPanelCollection() {
            return new StandardStatusBarPanelCollection( framework );
        }

        #endregion Protected methods

        #region Public methods
        /// <summary>
        /// Returns an object that represents a service provided by the editor frame, or null if the editor frame does not provide the specified service.
        /// </summary>
        /// <param name="serviceType">A Type that represents the type of service object to retrieve.</param>
        /// <returns>An object that implements the specified service, or null if the service is not available.</returns>
        public override object GetService( Type serviceType ) {
            if( serviceType == null ) {
                throw new ArgumentNullException( "serviceType" );
            }

            object service = base.GetService( serviceType );
            // Base services take priority. Only when none is found is the hosted WPF child
            // offered, and only if it implements the requested type.
            if( service == null && Syritia.Internal.StandardUI.Wpf.IsAvailable ) {
                return this.GetHostedService( serviceType );
            }
            return service;
        }

        private object GetHostedService( Type serviceType ) {
            ElementHost elementHost = this.Control as ElementHost;
            if( elementHost != null && serviceType.IsInstanceOfType( elementHost.Child ) ) {
                return elementHost.Child;
            }
            return null;
        }
        #endregion

        #region Event Handlers
        private void wpfEditorControl_PreviewMouseDown( object sender, MouseButtonEventArgs e ) {
            // A press in the hosted element gives the ElementHost WinForms focus when it does not
            // already have it.
            if( Control.Focused == false ) {
                Control.Focus();
            }
        }       
        #endregion Event Handlers

        private void ShowHideTabPages(StandardUIForm form, bool visible) {
            // Hiding acts only when the editor is currently visible, and showing only when it is
            // currently hidden, so setting the same value twice does nothing.
            if (base.Visible && visible == false) {
                base.Visible = visible;
                // The control is detached before the child is hidden. When showing, it is
                // reparented only after the child is back under the MDI parent.
                Control.Parent = null;

                mdiChildForm.Hide();
                // Clearing MdiParent takes the hidden child out of the main form's MDI client.
                mdiChildForm.MdiParent = null;

                // Contexts are refreshed after base.Visible is false, so this editor no longer
                // counts as visible in the scan.
                CheckCurrentEditorContext();
                FocusedFrameworkWindowContext.Value = null;
            } else if (base.Visible == false) {
                if (visible == true) {
                    mdiChildForm.MdiParent = form;
                    mdiChildForm.Show();
                    Control.Parent = mdiChildForm;

                    base.Visible = visible;
                }
            }
        }

        private void ShowHideWindows(bool visible) {
            // Same guards as ShowHideTabPages, but the child stays an MDI child and only its
            // Visible flag changes.
            if (base.Visible && visible == false) {
                base.Visible = visible;
                Control.Parent = null;

                mdiChildForm.Visible = visible;

                CheckCurrentEditorContext();
                FocusedFrameworkWindowContext.Value = null;
            } else if (base.Visible == false) {
                if (visible == true) {
                    mdiChildForm.Visible = visible;
                    Control.Parent = mdiChildForm;
                    base.Visible = visible;
                }
            }
        }

        private static BitmapEncoder GetBitmapEncoder( string uriName ) {
            BitmapEncoder retVal = null;

            // The extension is taken from the last dot. For example, "icons/open.PNG" gives
            // ".PNG", which is lower-cased to ".png" and selects a PngBitmapEncoder. A name
            // without a dot, or with an extension not listed below such as ".jpg", yields null.
            int applicationPosition = uriName.LastIndexOf( "." );
            if( applicationPosition == -1 ) {
                return null;
            }

            string applicationName = uriName.Substring( applicationPosition );

            switch( applicationName.ToLower() ) {
                case ".bmp":
                    retVal = new BmpBitmapEncoder();
                    break;
                case ".gif":
                    retVal = new GifBitmapEncoder();
                    break;
                case ".jpeg":
                    retVal = new JpegBitmapEncoder();
                    break;
                case ".png":
                    retVal = new PngBitmapEncoder();
                    break;
                case ".ico":
                    retVal = new PngBitmapEncoder();
                    break;
                case ".tiff":
                    retVal = new TiffBitmapEncoder();
                    break;
                case ".wmp":
                    retVal = new WmpBitmapEncoder();
                    break;
            }

            return retVal;
        }

        internal void SetActiveWindowContext() {
            // Only a visible editor becomes both the current editor and the focused window.
            if (Visible) {
                CurrentEditorContext.Value = this;
                FocusedFrameworkWindowContext.Value = this;
            }
        }

        #region interface IEditorFrame2 implementations
        void IEditorFrame2.EndInit() {
            EndInit();
        }

        string IEditorFrame2.DocumentType {
            get {
                return base.DocumentType;
            }
        }

        void IEditorFrame2.Activate() {
            Activate();
        }

        bool IEditorFrame2.Close() {
            //before closing the window editorForm_Closing must be called on the sub-classed EditorFrame
            // So too while a modal dialog is shown: Mono's ShowDialog disables every other form, and
            // Mono's Form raises no Closing or Closed for the Close of a disabled form.
            if( Visible == false || mdiChildForm.Enabled == false ) {
                CancelEventArgs eventArgs = new CancelEventArgs();
                // The main form is passed as sender. If any Closing handler cancels, the Closed
                // step and base.Close are skipped and false is returned.
                base.editorForm_Closing( StandardUIFramework.MainForm, eventArgs );
                if( eventArgs.Cancel == true ) {
                    return false;
                }

                base.editorForm_Closed( StandardUIFramework.MainForm, EventArgs.Empty );
            }

            // Visible, enabled forms reach this point directly, without the manual Closing and
            // Closed steps above.
            base.Close();

            return true;
        }

        bool IEditorFrame2.CloseWithoutCheck() {
            CancelEventArgs e = new CancelEventArgs();
            // Runs OnClosing and the Closed step whether or not the editor is visible or enabled,
            // then closes; a cancel returns false before anything else happens.
            base.OnClosing( e );
            if( e.Cancel == true ) {
                return false;
            }
            base.editorForm_Closed( StandardUIFramework.MainForm, EventArgs.Empty );
            base.Close();
            return true;
        }

        ISyritiaStatusBarPanelCollection2 IEditorFrame2.StatusBarPanels { get { return (ISyritiaStatusBarPanelCollection2) base.StatusBarPanels; } }

        IDocument2 IEditorFrame2.Document {
            get {
                return (IDocument2) base.Document;
            }
            set {
                base.Document = (IDocument) value;
            }
        }

        string IEditorFrame2.Caption {
            get {
                return base.Caption;
            }
            set {
                base.Caption = value;
            }
        }
        string IEditorFrame2.IconName {
            get { return iconName; }
            set {
                // A null or empty name clears the icon and is stored as given.
                if( String.IsNullOrEmpty( value ) == true ) {
                    this.Icon = null;
                    iconName = value;
                    return;
                }

                if( value.StartsWith( "file:///", StringComparison.OrdinalIgnoreCase ) == false ) {
                    ICommonResourceService2 commonResourceService = this.framework.Site.GetService( typeof( ICommonResourceService2 ) ) as ICommonResourceService2;
                    if( commonResourceService != null ) {
                        Icon icon = commonResourceService.GetIcon( value, CultureInfo.CurrentUICulture );
                        if( icon != null ) {
                            this.Icon = icon;
                            iconName = value;
                            return;
                        }

                    }
                }

                //Attempt to parse the URI to get the Icon
                if( Syritia.Internal.StandardUI.Wpf.IsAvailable ) {
                    // Reached for file URIs and for resource names that were not found. Without
                    // WPF, the icon is left as it was but the name is still stored.
                    this.LoadIcon( value );
                }
                iconName = value;
            }
        }

        private void LoadIcon( string value ) {
            try {
                BitmapEncoder encoder = GetBitmapEncoder( value );
                if (encoder != null) {
                    // The image is decoded from the URI and re-encoded into memory by the encoder
                    // chosen from its extension. It is then read back as a GDI+ Bitmap to obtain
                    // an icon handle.
                    encoder.Frames.Add(BitmapFrame.Create(new Uri(value, UriKind.RelativeOrAbsolute)));

                    using (MemoryStream stream = new MemoryStream()) {
                        encoder.Save(stream);
                        stream.Flush();

                        Bitmap bmp = new Bitmap(stream);
                        this.Icon = Icon.FromHandle(bmp.GetHicon());
                    }
                }
            }
            catch( Exception ex ) {
                // A load or decode failure is traced and leaves the current icon unchanged.
                Trace.TraceError( ex.Message );
            }
        }
        bool IEditorFrame2.Visible { get { return Visible; } set { Visible = value; } }
        void IEditorFrame2.SetEditorContainer( IEditorFrame2 container ) { throw new NotSupportedException(); }

        event CancelEventHandler IEditorFrame2.Closing { add { base.Closing += value; } remove { base.Closing -= value; } }
        event EventHandler IEditorFrame2.Closed { add { base.Closed += value; } remove { base.Closed -= value; } }
        #endregion

        object IFrameworkWindow2.Control {
            get {
                return Syritia.Internal.StandardUI.Wpf.IsAvailable ? this.HostedControl : this.Control;
            }
        }

        private object HostedControl {
            get {
                // Any ElementHost is unwrapped to its child here; other controls are returned as
                // they are.
                ElementHost host = this.Control as ElementHost;
                if( host == null ) {
                    return Control;
                }

                return host.Child;
            }
        }


        string IFrameworkWindow2.WindowContext {
            get {
                return WindowContext;
            }
        }
    }
}
