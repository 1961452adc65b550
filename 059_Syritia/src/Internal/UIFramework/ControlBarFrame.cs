/*
 * Hosts one configured control bar. On first access of Control, the frame builds the bar's model,
 * then its view, then runs an optional finalizing step. It also tracks whether the bar holds
 * window focus and exposes the bar's visibility through a data item registered with the UI
 * framework. Activity comes from the framework's focused-window context and visibility from the
 * data item's Visibility property; both are re-raised as IsActiveChanged and IsVisibleChanged.
 * Service lookups go to a private ServiceContainer, with the UI framework and the control itself
 * as fallbacks. Dispose detaches both event subscriptions and hands the control and model back to
 * the factories that made them.
 */
namespace Syritia.Internal.UIFramework
{
    #region Using Directives

    using System;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Windows;
    using System.Windows.Forms;
    using System.Windows.Forms.Integration;
    using System.Windows.Input;

    using Syritia.Components;
    using Syritia.Core;
    using Syritia.UIFramework;

    #endregion // Using Directives

    /// <summary>
    /// An internal class that implements IControlBarFrame to host a control bar.
    /// </summary>
    internal class ControlBarFrame : IControlBarFrame
    {
        #region Construction and Cleanup

        /// <summary>
        /// Leaves every field unset, so members that read the configuration, the contexts or the
        /// data item cannot work on an instance made this way.
        /// </summary>
        public ControlBarFrame()
        {
        }

        /// <summary>
        /// Creates the frame of a configured control bar; its control is made on first use. The frame
        /// follows the focus through the framework's contexts and registers its data item by system name.
        /// </summary>
        internal ControlBarFrame(ControlBarConfiguration configuration, IComponentFramework componentFramework, WpfUIFramework uiFramework)
        {
            this.ControlBarConfiguration = configuration;
            this.SystemName = configuration.SystemName;
            this.Caption = configuration.Caption;
            this.componentFramework = componentFramework;
            this.uiFramework = uiFramework;
            this.serviceContainer = new ServiceContainer();
            // The current-control-bar context is looked up and stored here but not read again in
            // this class.
            this.currentControlBarContext = uiFramework.GetContext(Context.CurrentControlBar);
            this.focusedFrameworkWindowContext = uiFramework.GetContext(Context.FocusedFrameworkWindow);
            // Subscribing keeps IsActiveChanged in step with focus moves; Dispose(true) removes
            // this handler, so the context stops holding the frame once the frame is disposed.
            this.focusedFrameworkWindowContext.ValueChanged += this.OnFocusedFrameworkWindowContextChanged;
            this.CreateViewModelDataItem();
        }

        private void CreateViewModelDataItem()
        {
            // The data item is given this frame, so it exists before the frame is fully set up and
            // is tied to the frame for its whole life.
            this.ControlBarDataItem = new ControlBarDataItem(this.ControlBarConfiguration, this.uiFramework, this);

            // Visibility changes reach IsVisibleChanged only through this subscription, not
            // through the IsVisible setter.
            this.ControlBarDataItem.PropertyChanged += this.OnControlBarDataItemPropertyChanged;

            // Registers the data item under the bar's system name, so the UI framework can find
            // the item from that name alone.
            this.uiFramework.ControlBarDataItemByName.Add(this.SystemName, this.ControlBarDataItem);
        }

        #endregion // Construction and Cleanup

        #region Event Handlers

        /// <summary>
        /// Each frame listens to the same shared context, so a focus move from frame A to frame B
        /// makes A raise IsActiveChanged (as OldValue) and B raise it (as NewValue), while every
        /// other frame stays silent.
        /// </summary>
        private void OnFocusedFrameworkWindowContextChanged(object sender, ContextValueChangedEventArgs e)
        {
            // The event carries no new state; handlers read IsActive, which compares against the
            // context's current value.
            if (e.OldValue == this || e.NewValue == this)
            {
                if (this.IsActiveChanged != null)
                {
                    this.IsActiveChanged(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Only the "Visibility" property matters here; any other property name from the data item
        /// is ignored.
        /// </summary>
        private void OnControlBarDataItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Visibility")
            {
                this.OnIsVisibleChanged();
            }
        }

        #endregion // Event Handlers

        #region IControlBarFrame Members

        public string Caption
        {
            get;
            private set;
        }

        public ControlBarConfiguration ControlBarConfiguration
        {
            get;
            private set;
        }

        /// <summary>
        /// Reading Control here can build the control, run the factories and throw their
        /// exceptions. A control that is not a FrameworkElement is not focused at all.
        /// </summary>
        public virtual void Activate()
        {
            FrameworkElement frameworkElement = this.Control as FrameworkElement;

            if (frameworkElement != null)
            {
                if (frameworkElement.IsLoaded)
                {
                    FocusLoadedElement(frameworkElement);
                }
                else
                {
                    // Focus cannot be given before the element is loaded, so it is put off until
                    // the Loaded event, and that handler removes itself afterwards.
                    frameworkElement.Loaded += this.frameworkElement_Loaded;
                }
            }
        }

        /// <summary>
        /// Focuses the element only if neither it nor any descendant already has keyboard focus, so
        /// focus that is already inside the bar is not pulled back to its root.
        /// </summary>
        private static void FocusLoadedElement(FrameworkElement frameworkElement)
        {
            if (!frameworkElement.IsKeyboardFocused && !frameworkElement.IsKeyboardFocusWithin)
            {
                frameworkElement.Focus();
            }

            // A WindowsFormsHost holds Windows Forms content, which WPF focus alone does not
            // enter; TabInto with First moves focus to the first tab stop inside the hosted
            // content.
            WindowsFormsHost windowsFormsHost = frameworkElement as WindowsFormsHost;

            if (windowsFormsHost != null)
            {
                windowsFormsHost.TabInto(new TraversalRequest(FocusNavigationDirection.First));
            }
        }

        private void frameworkElement_Loaded(object sender, RoutedEventArgs e)
        {
            FrameworkElement frameworkElement = sender as FrameworkElement;

            if (frameworkElement != null)
            {
                // Unsubscribing first makes this a one-time handler for the Activate call that
                // attached it.
                frameworkElement.Loaded -= this.frameworkElement_Loaded;
                FocusLoadedElement(frameworkElement);
            }
        }

        public bool IsActive
        {
            get
            {
                // The frame counts as active only while it is itself the value of the focused
                // framework window context.
                return this.focusedFrameworkWindowContext.Value == this;
            }
        }

        public event EventHandler IsActiveChanged;

        internal ControlBarDataItem ControlBarDataItem
        {
            get;
            set;
        }

        public bool IsVisible 
        { 
            get 
            { 
                // Both Hidden and Collapsed read as not visible.
                return this.ControlBarDataItem.Visibility == Visibility.Visible; 
            }
            set
            {
                // Hiding always uses Collapsed, so a hidden bar gives up its layout space rather
                // than leaving a gap.
                this.ControlBarDataItem.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        public event EventHandler IsVisibleChanged;

        protected virtual void OnIsVisibleChanged()
        {
            if (this.IsVisibleChanged != null)
            {
                this.IsVisibleChanged(this, EventArgs.Empty);
            }
        }

        public string SystemName
        {
            get;
            private set;
        }

        /// <summary>
        /// Builds the control on first access and caches it, so the factories run once per frame.
        /// If a factory throws, the control is not cached and the next access starts over.
        /// </summary>
        public object Control
        {
            get
            {
                if (control == null)
                {
                    // create the model first

                    if (!string.IsNullOrEmpty(this.ControlBarConfiguration.ModelFactory))
                    {
                        // The model is optional: a missing factory name, or a component that is
                        // not an IModelFactory, leaves the model null without error, and the view
                        // factory then receives null.
                        var modelFactory = this.componentFramework.GetComponent(this.ControlBarConfiguration.ModelFactory) as IModelFactory;

                        if (modelFactory != null)
                        {
                            this.model = modelFactory.CreateModel(this.ControlBarConfiguration.ModelKey);
                        }
                    }

                    // create the control next

                    if (!string.IsNullOrEmpty(this.ControlBarConfiguration.ViewFactory))
                    {
                        var viewFactory = this.componentFramework.GetComponent(this.ControlBarConfiguration.ViewFactory) as IViewFactory;

                        if (viewFactory != null)
                        {
                            // The view is required. An empty view factory name, a component that
                            // is not an IViewFactory, or a null view each throw a
                            // GeneralSyritiaException.
                            control = viewFactory.CreateView(this.ControlBarConfiguration.ViewKey, this.model) ?? throw new GeneralSyritiaException("View factory returned null for key: " + this.ControlBarConfiguration.ViewKey);
                        }
                        else
                        {
                            throw new GeneralSyritiaException("The component is not a view factory: " + this.ControlBarConfiguration.ViewFactory);
                        }
                    }
                    else
                    {
                        throw new GeneralSyritiaException("No view factory defined for control bar: " + this.SystemName);
                    }

                    // if there is a control bar factory, let it finalize the control bar before the control is shown

                    if (!string.IsNullOrEmpty(this.ControlBarConfiguration.ControlBarFactory))
                    {
                        // The control bar factory is optional when unnamed, but once it is named
                        // it must resolve to an IControlBarFactory or creation throws.
                        var factory = this.componentFramework.GetComponent(this.ControlBarConfiguration.ControlBarFactory) as IControlBarFactory;

                        if (factory != null)
                        {
                            factory.FinalizeControlBarCreation(this, this.control, this.model);
                        }
                        else
                        {
                            throw new GeneralSyritiaException("The component is not a control bar factory: " + this.ControlBarConfiguration.ControlBarFactory);
                        }
                    }

                    FrameworkElement frameworkElement = control as FrameworkElement;

                    if (frameworkElement != null)
                    {
                        // Making the control focusable lets the Focus call in FocusLoadedElement
                        // succeed when the bar is activated.
                        frameworkElement.Focusable = true;
                    }
                }

                return control;
            }
        }

        /// <summary>
        /// The window context is the bar's system name, the same key used to register the data
        /// item.
        /// </summary>
        public string WindowContext
        {
            get
            {
                return this.SystemName;
            }
        }

        #endregion // IControlBarFrame Members

        #region IServiceContainer Members

        /// <summary>
        /// Each IServiceContainer member passes straight through to the private container, so
        /// services registered here are seen only by this frame's GetService.
        /// </summary>
        public void AddService(Type serviceType, ServiceCreatorCallback callback, bool promote)
        {
            this.serviceContainer.AddService(serviceType, callback, promote);
        }

        public void AddService(Type serviceType, ServiceCreatorCallback callback)
        {
            this.serviceContainer.AddService(serviceType, callback);
        }

        public void AddService(Type serviceType, object serviceInstance, bool promote)
        {
            this.serviceContainer.AddService(serviceType, serviceInstance, promote);
        }

        public void AddService(Type serviceType, object serviceInstance)
        {
            this.serviceContainer.AddService(serviceType, serviceInstance);
        }

        public void RemoveService(Type serviceType, bool promote)
        {
            this.serviceContainer.RemoveService(serviceType, promote);
        }

        public void RemoveService(Type serviceType)
        {
            this.serviceContainer.RemoveService(serviceType);
        }

        #endregion // IServiceContainer Members

        #region ISyritiaServiceProvider Members

        /// <summary>
        /// Retrieves the service object for the specified type.
        /// </summary>
        /// <param name="serviceType">The type of service to retrieve.</param>
        /// <returns>
        /// A service object of type serviceType, or null if there is no service object of type serviceType.
        /// </returns>
        public object GetService(Type serviceType)
        {
            if (serviceType == null)
            {
                throw new ArgumentNullException(nameof(serviceType));
            }

            // Requests for IDesignerEventService or IDesignerHost always return null, whatever is
            // registered in the container.
            if (serviceType != typeof(IDesignerEventService) && serviceType != typeof(IDesignerHost))
            {
                // IUIFramework is answered from the frame itself and takes precedence over any
                // registration in the container.
                if (serviceType == typeof(IUIFramework))
                {
                    return this.uiFramework;
                }

                object service = this.serviceContainer.GetService(serviceType);

                // When the container has no match, the control itself is returned if it implements
                // the requested type. Evaluating this.Control here builds the control on the first
                // such miss, so a service query can run the factories and throw.
                if (service == null && serviceType.IsInstanceOfType(this.Control))
                {
                    return this.Control;
                }

                return service;
            }

            return null;
        }

        /// <summary>
        /// Gets the service object of a specified type.
        /// </summary>
        /// <typeparam name="T">An object that specifies the type of service object to get. </typeparam>
        /// <returns>A service object of type T.-or- null if there is no service object of type T.
        /// </returns>
        public virtual T GetService<T>() where T : class
        {
            return this.GetService<T>(false);
        }

        /// <summary>
        /// Gets the service object of a specified type or throws an exception if the service is not found.
        /// </summary>
        /// <typeparam name="T">An object that specifies the type of service object to get. </typeparam>
        /// <param name="throwException">If true and a service of type T is not found, throws ServiceNotFoundException.</param>
        /// <returns>A service object of type T if the object is found, or null if no object is found and throwException is false.</returns>
        public virtual T GetService<T>(bool throwException) where T : class
        {
            // The "as T" cast means a registered object that is not really a T counts as not
            // found.
            T service = this.GetService(typeof(T)) as T;

            if (service == null)
            {
                if (throwException)
                {
                    // The exception names both the requested service type and the concrete frame
                    // type, so a derived frame shows up under its own type name.
                    throw new ServiceNotFoundException(typeof(T).FullName, this.GetType().FullName);
                }
            }

            return service;
        }

        #endregion // ISyritiaServiceProvider Members

        #region ISite Members

        IComponent ISite.Component
        {
            get
            {
                // Reads the field, not the Control property, so the site's component stays null
                // until something has built the control.
                return this.control as IComponent;
            }
        }

        IContainer ISite.Container
        {
            get
            {
                return null;
            }
        }

        bool ISite.DesignMode
        {
            get
            {
                return false;
            }
        }

        string ISite.Name
        {
            get
            {
                return this.SystemName;
            }
            set
            {
                // A bar's site name is its system name, which is fixed at construction.
                throw new NotImplementedException("Cannot change the name of a control bar");
            }
        }

        #endregion // ISite Members

        #region IDisposable Members

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases the unmanaged resources used by the service container and optionally 
        /// releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged 
        /// resources; false to release only unmanaged resources. </param>
        protected virtual void Dispose(bool disposing)
        {
            // With disposing false (the finalizer path) nothing is released; all cleanup here
            // touches managed objects only.
            if (disposing)
            {
                if (this.ControlBarDataItem != null)
                {
                    this.ControlBarDataItem.PropertyChanged -= this.OnControlBarDataItemPropertyChanged;
                }

                if (this.focusedFrameworkWindowContext != null)
                {
                    this.focusedFrameworkWindowContext.ValueChanged -= this.OnFocusedFrameworkWindowContextChanged;
                }

                if (this.serviceContainer != null)
                {
                    this.serviceContainer.Dispose();
                }

                // release the control via its factory

                if (this.control != null && !string.IsNullOrEmpty(this.ControlBarConfiguration.ViewFactory))
                {
                    // The control is returned to the view factory that created it, looked up again
                    // by name from the configuration. If that component is no longer an
                    // IViewFactory, the control is not passed to any factory.
                    var viewFactory = this.componentFramework.GetComponent(this.ControlBarConfiguration.ViewFactory) as IViewFactory;

                    if (viewFactory != null)
                    {
                        viewFactory.DestroyView(this.control);
                    }
                }

                // release the model via its factory

                if (this.model != null && !string.IsNullOrEmpty(this.ControlBarConfiguration.ModelFactory))
                {
                    // The model is released after the view, using the same by-name lookup; a model
                    // that was never created (null) is skipped.
                    var modelFactory = this.componentFramework.GetComponent(this.ControlBarConfiguration.ModelFactory) as IModelFactory;

                    if (modelFactory != null)
                    {
                        modelFactory.DestroyModel(this.model);
                    }
                }
            }
        }

        ~ControlBarFrame()
        {
            this.Dispose(false);
        }

        #endregion // IDisposable Members

        #region Member Data

        /// <summary>
        /// Holds the services added through the IServiceContainer members; it is created in the
        /// configured constructor and disposed in Dispose(true).
        /// </summary>
        private readonly ServiceContainer serviceContainer;
        private readonly WpfUIFramework uiFramework;
        /// <summary>
        /// Lazily built view, set by the Control getter and passed to the view factory's
        /// DestroyView on disposal.
        /// </summary>
        private object control;
        private readonly IContext currentControlBarContext;
        /// <summary>
        /// Shared focus context whose value is the focused frame; it drives both IsActive and
        /// IsActiveChanged.
        /// </summary>
        private readonly IContext focusedFrameworkWindowContext;
        private IComponentFramework componentFramework;
        /// <summary>
        /// Model given to the view and the control bar factory; it stays null when no model factory
        /// resolves.
        /// </summary>
        private object model;

        #endregion // Member Data
    }
}
