/*
 * Hosts one editor's view, model and document inside the WPF UI framework, acting as the editor's
 * site and service provider. The constructor stores these parts and subscribes to the
 * focused-window context. CreateViewModelDataItem then wraps the view in an EditorDataItem, whose
 * closing, visibility and property events feed back into this frame, and PostInitialize links the
 * editor control's modified flag to the caption star. Closing goes either through Close, which
 * asks the framework first, or through the data item's Closing and Closed events. Both paths end
 * in CloseEditor, which records the current editor's position, disposes the frame and activates a
 * neighbour.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Syritia.Components;
using Syritia.Core;
using Syritia.Documents;
using Syritia.UIFramework;
using WindowsFormControl = System.Windows.Forms.Control;

namespace Syritia.Internal.UIFramework
{
    internal class EditorFrame : IEditorFrame, IServiceContainer, ISyritiaServiceProvider, ISite, IDisposable
    {
        #region Private objects

        private WpfUIFramework framework;
        private IViewFactory viewFactory;
        private object view;
        private IModelFactory modelFactory;
        private object model;
        private EditorDataItem editorDataItem;
        private readonly ObservableCollection<StatusBarPanelDescription> statusBarPanels = new ObservableCollection<StatusBarPanelDescription>();
        /// <summary>
        /// Holds the services registered on this frame; CleanUp disposes it and sets it to null,
        /// after which GetService finds nothing in it.
        /// </summary>
        private ObservableServiceContainer serviceContainer = new ObservableServiceContainer();

        /// <summary>
        /// Both contexts are read from the framework at construction: the current editor drives
        /// neighbour activation on close, and the focused window drives IsActive and
        /// IsActiveChanged.
        /// </summary>
        private IContext currentEditorContext;
        private IContext focusedFrameworkWindowContext;

        private Syritia.Documents.IUriResolverService uriResolver;

        private string imageUri;
        private bool isModified;
        private string caption;
        private bool isVisible = false;

        private IDocument2 document;
        /// <summary>
        /// Created only when the view is a Windows Forms control, so it can be hosted in WPF;
        /// CleanUp disposes it.
        /// </summary>
        private EditorWindowsFormsHost winFormHost;

        #endregion

        /// <summary>
        /// Raises IsActiveChanged only when focus moves onto or away from this frame, so focus
        /// changes between other windows are ignored.
        /// </summary>
        private void OnFocusedFrameworkWindowContextChanged(object sender, ContextValueChangedEventArgs e)
        {
            if (e.OldValue == this || e.NewValue == this)
            {
                if (IsActiveChanged != null)
                {
                    IsActiveChanged(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Looked up lazily from the framework and cached; while the service is absent the field
        /// stays null and each access asks again.
        /// </summary>
        private Syritia.Documents.IUriResolverService UriResolver
        {
            get
            {
                if (uriResolver == null)
                {
                    uriResolver = framework.GetService<Syritia.Documents.IUriResolverService>();
                }
                return uriResolver;
            }
        }

        /// <summary>
        /// Creates the frame of an editor with its view and model and the factories that made them, and its
        /// document; the frame is shown by <see cref="WpfUIFramework.AttachEditorFrame"/>.
        /// </summary>
        internal EditorFrame(string systemName, IViewFactory viewFactory, object view, IModelFactory modelFactory, object model, IDocument2 document, WpfUIFramework framework)
        {
            this.SystemName = systemName;
            this.viewFactory = viewFactory;
            this.view = view;
            this.modelFactory = modelFactory;
            this.model = model;
            this.document = document;
            this.framework = framework;
            // A new frame starts visible, so Activate and the IsVisible setter treat it as shown
            // until it is hidden.
            this.isVisible = true;
            this.currentEditorContext = framework.GetContext(Context.CurrentEditor);
            this.focusedFrameworkWindowContext = framework.GetContext(Context.FocusedFrameworkWindow);
            // Subscribed here and removed in CleanUp; without the removal the framework context
            // would keep referencing the frame and keep calling its handler.
            this.focusedFrameworkWindowContext.ValueChanged += OnFocusedFrameworkWindowContextChanged;
            this.statusBarPanels.CollectionChanged += OnStatusBarPanelsChanged;
        }

        internal EditorDataItem EditorDataItem
        {
            get
            {
                return editorDataItem;
            }
        }

        /// <summary>
        /// Must run after the editor control is reachable as a service or as the view itself,
        /// otherwise the modified flag is never tracked. The handler is called once directly so
        /// that an already modified control gets its star or solution flag at once. That only takes
        /// effect if CreateViewModelDataItem has already run, because UpdateCaption needs the data
        /// item.
        /// </summary>
        internal void PostInitialize()
        {
            var editorControl = GetService<IEditorControl>();
            if (editorControl != null)
            {
                editorControl.IsModifiedChanged += editorControl_IsModifiedChanged;
                editorControl_IsModifiedChanged(null, EventArgs.Empty);
            }
        }

        #region IEditorFrame Members

        public string SystemName
        {
            get;
            private set;
        }

        public string DocumentType
        {
            get
            {
                // Returns an empty string rather than null when there is no document;
                // WindowContext returns the same value.
                return document != null ? document.DocumentType : string.Empty;
            }
        }

        /// <summary>
        /// Does nothing for a hidden frame or before CreateViewModelDataItem has built the data
        /// item. Otherwise it clears the selection on every other framework data item, selects this
        /// one and focuses the editor control. When the control is not yet loaded, focusing waits
        /// for its Loaded event.
        /// </summary>
        public void Activate()
        {
            if (!isVisible || this.editorDataItem == null)
            {
                return;
            }

            foreach (EditorDataItem editorDataItem in this.framework.EditorDataItems)
            {
                if (editorDataItem != this.editorDataItem)
                {
                    editorDataItem.IsSelected = false;
                }
            }

            this.editorDataItem.IsSelected = true;

            FrameworkElement frameworkElement = this.editorDataItem.EditorControl;
            {
                if (frameworkElement != null)
                {
                    if (frameworkElement.IsLoaded)
                    {
                        FocusLoadedElement(frameworkElement);
                    }
                    else
                    {
                        frameworkElement.Loaded += frameworkElement_Loaded;
                    }
                }
            }
        }

        /// <summary>
        /// Skips Focus when focus is already on the element or inside it, so a focused child
        /// control keeps focus instead of losing it to its container.
        /// </summary>
        private static void FocusLoadedElement(FrameworkElement frameworkElement)
        {
            if (!frameworkElement.IsKeyboardFocused && !frameworkElement.IsKeyboardFocusWithin)
            {
                frameworkElement.Focus();
            }
        }

        private void frameworkElement_Loaded(object sender, RoutedEventArgs e)
        {
            FrameworkElement frameworkElement = sender as FrameworkElement;

            if (frameworkElement != null)
            {
                // Unsubscribes first so the deferred focus runs only once for each Activate call
                // that found the control unloaded.
                frameworkElement.Loaded -= frameworkElement_Loaded;
                FocusLoadedElement(frameworkElement);
            }
        }

        #region IsActive

        public bool IsActive
        {
            get
            {
                // Compared by reference, so the frame counts as active only when it is itself the
                // focused framework window value.
                return focusedFrameworkWindowContext != null && ReferenceEquals(focusedFrameworkWindowContext.Value, this);
            }
        }

        public event EventHandler IsActiveChanged;

        #endregion

        /// <summary>
        /// Asks the framework whether this editor may close. On refusal no event is raised and
        /// false is returned; otherwise the Closing handlers can still cancel.
        /// </summary>
        public bool Close()
        {
            if (!framework.CheckForClosingEditor(this))
            {
                return false;
            }

            return CloseWithoutCheck();
        }

        /// <summary>
        /// Skips the framework check. A fresh CancelEventArgs goes to every Closing handler, and if
        /// any handler sets Cancel the call returns false and the editor stays open; otherwise
        /// CloseEditor raises Closed and disposes the frame.
        /// </summary>
        public bool CloseWithoutCheck()
        {
            CancelEventArgs cea = new CancelEventArgs();
            if (Closing != null)
            {
                Closing(this, cea);
            }
            if (cea.Cancel)
            {
                return false;
            }

            CloseEditor();

            return true;
        }

        public ICollection<StatusBarPanelDescription> StatusBarPanels
        {
            get
            {
                return statusBarPanels;
            }
        }

        public event EventHandler StatusBarPanelsChanged;

        /// <summary>
        /// Raised for every add, remove, replace, move or reset on StatusBarPanels, through the
        /// collection handler hooked up in the constructor.
        /// </summary>
        protected virtual void OnStatusBarPanelsChanged()
        {
            if (StatusBarPanelsChanged != null)
            {
                StatusBarPanelsChanged(this, EventArgs.Empty);
            }
        }

        private void OnStatusBarPanelsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            OnStatusBarPanelsChanged();
        }

        public IDocument2 Document
        {
            get
            {
                return this.document;
            }
            set
            {
                this.document = value;
            }
        }

        public string Caption
        {
            get
            {
                return caption;
            }
            set
            {
                // The field is kept even before the data item exists, and CreateViewModelDataItem
                // passes it into the new item.
                caption = value;

                if (editorDataItem != null)
                {
                    editorDataItem.EditorCaption = value;
                }
            }
        }

        [SuppressMessage(
            "Microsoft.Stylecop.CSharp.MaintainabilityRules",
            "SA1400:AccessModifierMustBeDeclared",
            Justification = "Reviewed. Suppression is OK here.")]
        [SuppressMessage(
            "Microsoft.Design",
            "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "Reviewed. Suppression is OK here.")]
        public string ImageUri
        {
            get
            {
                return imageUri;
            }
            set
            {
                // Stored before the try, so the property keeps the new string even when parsing or
                // loading fails and Image stays as it was.
                imageUri = value;
                try
                {
                    if (!string.IsNullOrEmpty(value))
                    {
                        // Requires an absolute URI; a relative string such as "icon.png" throws
                        // UriFormatException, which is traced and swallowed below.
                        Uri uri = new Uri(value);

                        if (UriResolver != null)
                        {
                            // The stream only proves the resource can be read; the image itself is
                            // built from the URI, and the stream is disposed right after the
                            // check. If no resolver service exists, Image is not changed.
                            using (Stream imageStream = UriResolver.GetReadStream(uri))
                            {
                                if (imageStream != null)
                                {
                                    Image = new BitmapImage(uri);
                                }
                                else
                                {
                                    Trace.TraceError("Could not file icon: " + value);
                                }
                            }
                        }
                    }
                    else
                    {
                        Image = null;
                    }

                    // Pushes the image to an existing data item; before the item exists,
                    // CreateViewModelDataItem reads it from Image.
                    if (editorDataItem != null)
                    {
                        editorDataItem.Image = this.Image as ImageSource;
                    }
                }
                catch (UriFormatException ofe)
                {
                    Trace.TraceError(ofe.Message);
                }
                catch (FileNotFoundException fnfe)
                {
                    Trace.TraceError(fnfe.Message);
                }
            }
        }

        public object Image
        {
            get;
            set;
        }

        public bool IsVisible
        {
            get
            {
                return isVisible;
            }
            set
            {
                // True only for a change from visible to hidden; showing a frame, or hiding an
                // already hidden one, does not trigger the fallback below.
                bool decreaseEditorCount = isVisible && !value;

                isVisible = value;
                if (editorDataItem != null)
                {
                    // IsVisibleChanged is raised through this Visibility property change on the
                    // data item, so it fires only when a data item exists.
                    editorDataItem.Visibility = isVisible ? Visibility.Visible : Visibility.Collapsed;
                }

                // GetVisibleEditorCount already sees this frame as hidden. With two visible
                // editors, hiding one leaves a count of 1 and nothing happens; hiding the second
                // gives 0, so the status bar is relaid and the current control bar frame is
                // activated.
                if (decreaseEditorCount && GetVisibleEditorCount() == 0)
                {
                    this.framework.UpdateStatusBarLayout();
                    IControlBarFrame controlBarFrame = this.framework.CurrentControlBarFrame;
                    if (controlBarFrame != null)
                    {
                        controlBarFrame.Activate();
                    }
                }
            }
        }

        public event EventHandler IsVisibleChanged;

        protected virtual void OnIsVisibleChanged()
        {
            if (IsVisibleChanged != null)
            {
                IsVisibleChanged(this, EventArgs.Empty);
            }
        }

        public event CancelEventHandler Closing;

        public event EventHandler Closed;

        public object Control
        {
            get
            {
                // The view passed to the constructor; after CleanUp it is null.
                return view;
            }
        }

        public string WindowContext
        {
            get
            {
                return DocumentType;
            }
        }

        #endregion

        #region IServiceContainer Members

        /// <summary>
        /// Every registration is forwarded to the inner container, which CleanUp disposes, with the
        /// promote flag passed through as given.
        /// </summary>
        public void AddService(Type serviceType, ServiceCreatorCallback callback, bool promote)
        {
            serviceContainer.AddService(serviceType, callback, promote);
        }

        public void AddService(Type serviceType, ServiceCreatorCallback callback)
        {
            serviceContainer.AddService(serviceType, callback);
        }

        public void AddService(Type serviceType, object serviceInstance, bool promote)
        {
            serviceContainer.AddService(serviceType, serviceInstance, promote);
        }

        public void AddService(Type serviceType, object serviceInstance)
        {
            serviceContainer.AddService(serviceType, serviceInstance);
        }

        public void RemoveService(Type serviceType, bool promote)
        {
            serviceContainer.RemoveService(serviceType, promote);
        }

        public void RemoveService(Type serviceType)
        {
            serviceContainer.RemoveService(serviceType);
        }

        #endregion

        #region IServiceProvider Members

        public object GetService(Type serviceType)
        {
            if (serviceType == null)
            {
                return null;
            }

            // Requests for IServiceProvider get the inner container rather than this frame, so
            // callers see only registered services without the view fallback.
            if (serviceType == typeof(IServiceProvider))
            {
                return serviceContainer;
            }

            object service = null;
            if (serviceContainer != null)
            {
                service = serviceContainer.GetService(serviceType);
            }

            // Falls back to the view when it implements the requested type, so a view that is
            // itself the IEditorControl is found without being registered. After CleanUp both the
            // container and Control are null and the result is null.
            if ((service == null) && serviceType.IsInstanceOfType(Control))
            {
                return Control;
            }

            return service;
        }

        public virtual T GetService<T>() where T : class
        {
            return GetService<T>(false);
        }

        /// <summary>
        /// With throwException set, a missing service throws ServiceNotFoundException naming the
        /// requested type and this frame's type; otherwise null is returned.
        /// </summary>
        public virtual T GetService<T>(bool throwException) where T : class
        {
            T result = GetService(typeof(T)) as T;
            if ((result == null) && throwException)
            {
                throw new ServiceNotFoundException(typeof(T).FullName, GetType().FullName);
            }

            return result;
        }
        #endregion

        #region IComponent Members

        public System.ComponentModel.IComponent Component
        {
            get
            {
                // The site's component is the view, and only when the view implements IComponent;
                // for any other view this getter throws NotSupportedException.
                System.ComponentModel.IComponent comp = Control as System.ComponentModel.IComponent;
                if (comp == null)
                {
                    throw new NotSupportedException("IComponent is not supported by the hosted editor!");
                }

                return comp;
            }
        }

        #endregion

        #region ISite Members

        /// <summary>
        /// As a site the frame belongs to no container, is never in design mode and has an empty
        /// name that cannot be changed.
        /// </summary>
        public IContainer Container
        {
            get
            {
                return null;
            }
        }

        public bool DesignMode
        {
            get
            {
                return false;
            }
        }

        public string Name
        {
            get
            {
                return string.Empty;
            }
            set
            {
                throw new NotImplementedException("Cannot change the name of an editor.");
            }
        }

        #endregion

        private int GetVisibleEditorCount()
        {
            // Counts every framework editor frame whose IsVisible is true, including this frame
            // while it is visible.
            var visibleEditors = framework.EditorFrames.Where(edFrame => edFrame.IsVisible);
            return visibleEditors.Count();
        }

        /// <summary>
        /// Returns the existing item on later calls, so the wrapper and the event subscriptions are
        /// made only once. A WPF view is used as is, a Windows Forms control is wrapped in an
        /// EditorWindowsFormsHost, and any other view leaves the item without an editor control.
        /// </summary>
        internal EditorDataItem CreateViewModelDataItem()
        {
            if (editorDataItem != null)
            {
                return editorDataItem;
            }

            FrameworkElement fe = Control as FrameworkElement;
            if (fe == null)
            {
                WindowsFormControl control = Control as WindowsFormControl;
                if (control != null)
                {
                    winFormHost = new EditorWindowsFormsHost { Child = control };
                    fe = winFormHost;
                }
            }

            bool markAsDedicatedMainDocument = false;
            if (this.Document != null)
            {
                // Documents of type ".sfbd" get the dedicated main document flag; the comparison
                // is exact and case-sensitive.
                if (this.Document.DocumentType.Equals(".sfbd"))
                {
                    markAsDedicatedMainDocument = true;
                }
            }

            editorDataItem = new EditorDataItem(caption, Image as ImageSource, fe, this, markAsDedicatedMainDocument);
            // Read from configuration once, when the item is built.
            editorDataItem.CanBeClosedManually = CanEditorBeClosedManually();

            editorDataItem.PropertyChanged += OnEditorDataItemPropertyChanged;
            editorDataItem.Closing += editorDataItem_Closing;
            editorDataItem.Closed += editorDataItem_Closed;

            return editorDataItem;
        }

        private void OnEditorDataItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Turns the item's Visibility change into IsVisibleChanged; all other property changes
            // are ignored.
            if (e.PropertyName == "Visibility")
            {
                OnIsVisibleChanged();
            }
        }

        /// <summary>
        /// Looks up the editors configuration for an entry whose SystemName matches this frame's,
        /// ignoring case, and uses its CanBeClosedManually value. With no configuration or no
        /// match, the editor can be closed manually.
        /// </summary>
        private bool CanEditorBeClosedManually()
        {
            bool result = true;
            EditorConfiguration[] editors = framework.ConfigurationService.ReadConfiguration("Syritia.UIFramework.Editors") as EditorConfiguration[];
            if (editors != null)
            {
                EditorConfiguration editorConfig = editors.FirstOrDefault(e => string.Equals(e.SystemName, SystemName, StringComparison.OrdinalIgnoreCase));
                if (editorConfig != null)
                {
                    result = editorConfig.CanBeClosedManually;
                }
            }

            return result;
        }

        /// <summary>
        /// Undoes what construction and CreateViewModelDataItem set up, then releases the owned
        /// parts in order: services, this frame's entries in the framework collections, the data
        /// item, the Forms host, the document, and finally the view and model through the factories
        /// that made them. Each owned part is null-checked and its field cleared after release.
        /// </summary>
        private void CleanUp()
        {
            if (this.EditorDataItem != null)
            {
                this.EditorDataItem.PropertyChanged -= OnEditorDataItemPropertyChanged;
            }

            if (focusedFrameworkWindowContext != null)
            {
                focusedFrameworkWindowContext.ValueChanged -= OnFocusedFrameworkWindowContextChanged;
            }

            if (serviceContainer != null)
            {
                serviceContainer.Dispose();
                serviceContainer = null;
            }

            framework.EditorFrameCollection.Remove(this);
            if (editorDataItem != null)
            {
                framework.EditorDataItems.Remove(editorDataItem);

                editorDataItem.Closing -= editorDataItem_Closing;
                editorDataItem.Closed -= editorDataItem_Closed;
                editorDataItem.Dispose();
                editorDataItem = null;
            }

            if (winFormHost != null)
            {
                winFormHost.Dispose();
                winFormHost = null;
            }

            if (document != null)
            {
                document.Release();
                document = null;
            }

            // The view and model are destroyed only through their factories; without a factory the
            // reference is just dropped.
            if (view != null)
            {
                if (viewFactory != null)
                {
                    viewFactory.DestroyView(view);
                }

                view = null;
            }

            if (model != null)
            {
                if (modelFactory != null)
                {
                    modelFactory.DestroyModel(model);
                }

                model = null;
            }
        }

        private void CloseEditor()
        {
            // Closed is raised before disposal, so handlers can still read Document, Control and
            // services.
            if (Closed != null)
            {
                Closed(this, new EventArgs());
            }

            // The current editor's position among visible frames must be taken before Dispose
            // removes this frame from the framework lists. Example: visible frames A, B, C with B
            // current give index 1; if the list is then A, C, ActivateNeighbour picks C, the frame
            // that took B's place.
            int closedFrameIndex = -1;
            if (currentEditorContext.Value != null)
            {
                int i = 0;
                foreach (IEditorFrame frame in this.framework.EditorFrames.Where(editor => editor.IsVisible))
                {
                    if (frame == currentEditorContext.Value)
                    {
                        closedFrameIndex = i;
                        break;
                    }
                    i++;
                }
            }

            Dispose();

            this.framework.UpdateStatusBarLayout();

            ActivateNeighbour(closedFrameIndex);
        }

        /// <summary>
        /// Picks the visible frame at the saved index, or the last visible frame when the index is
        /// -1 or past the end; with A and B left and index 2, B is chosen. The pick is activated
        /// only when the current editor context is empty or holds a hidden frame, so a current
        /// editor that is still visible keeps focus.
        /// </summary>
        private void ActivateNeighbour(int closedEditorIndex)
        {
            List<IEditorFrame> editors = this.framework.EditorFrames.Where(editor => editor.IsVisible).ToList();

            IEditorFrame neighbour = null;
            if (closedEditorIndex >= 0 && closedEditorIndex < editors.Count)
            {
                neighbour = editors[closedEditorIndex];
            }
            else if (editors.Count > 0)
            {
                neighbour = editors[editors.Count - 1];
            }

            IEditorFrame activeFrame = this.currentEditorContext.Value as IEditorFrame;
            bool isActiveFrameNotVisible = (activeFrame == null) || (!activeFrame.IsVisible);
            if (isActiveFrameNotVisible)
            {
                if (neighbour != null)
                {
                    neighbour.Activate();
                }
            }
        }

        /// <summary>
        /// In document-centered save mode the star follows this editor's modified flag. In the
        /// other mode the star is hidden and a modified editor marks the whole solution modified;
        /// this method only ever sets the solution flag, never clears it.
        /// </summary>
        private void UpdateCaption()
        {
            if (this.editorDataItem != null)
            {
                this.editorDataItem.EditorCaption = this.caption;

                if (this.framework.IsDocumentCenteredSaveMode)
                {
                    if (isModified)
                    {
                        this.editorDataItem.IsStarVisible = true;
                    }
                    else
                    {
                        this.editorDataItem.IsStarVisible = false;
                    }
                }
                else
                {
                    // Make sure star symbol is removed in all modes
                    this.editorDataItem.IsStarVisible = false;

                    if (isModified)
                    {
                        this.framework.SolutionModified = true;
                    }
                }
            }
        }

        /// <summary>
        /// Closing path started from the data item: the framework check runs first and a refusal
        /// cancels the close. Otherwise the same event args go to the Closing handlers, so any of
        /// them can still cancel.
        /// </summary>
        private void editorDataItem_Closing(object sender, CancelEventArgs e)
        {
            if (framework.CheckForClosingEditor(this))
            {
                if (Closing != null)
                {
                    Closing(this, e);
                }
            }
            else
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Once the data item has closed, the frame runs the same teardown as CloseWithoutCheck.
        /// </summary>
        private void editorDataItem_Closed(object sender, EventArgs e)
        {
            CloseEditor();
        }

        private void editorControl_IsModifiedChanged(object sender, EventArgs e)
        {
            // The flag is read from the service rather than from the sender, which lets
            // PostInitialize call this handler with a null sender.
            IEditorControl editorControl = this.GetService<IEditorControl>();
            if (editorControl != null)
            {
                this.isModified = editorControl.IsModified;

                UpdateCaption();
            }
        }

        public void Dispose()
        {
            // All release work happens in CleanUp; the finalizer is then suppressed because
            // nothing is left for it to do.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                CleanUp();
            }
        }

        /// <summary>
        /// The finalizer path passes false, so CleanUp, with its unsubscribe and release steps,
        /// runs only through an explicit Dispose.
        /// </summary>
        ~EditorFrame()
        {
            Dispose(false);
        }
    }
}
