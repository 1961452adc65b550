namespace Syritia.Components
{
    using System;
    using System.Globalization;

    /// <summary>
    /// Lazily retrieves a service of type <typeparamref name="T"/> from an `ISyritiaServiceProvider`.
    /// </summary>
    /// <typeparam name="T">The type of the service.</typeparam>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class SyritiaLazy<T>
        where T : class
    {
        // The object (i.e. framework, application) that provides services
        private ISyritiaServiceProvider serviceProvider;
        /// <summary>
        /// Runs at most once, with the resolved service, because the service is fetched only while
        /// the field is still null.
        /// </summary>
        private Action<T> callback;

        /// <summary>
        /// Stays null until the provider returns a service and is never replaced after that.
        /// </summary>
        private T service;
        private IObservableServiceContainer serviceContainer;
        private bool throwException;

        /// <summary>
        /// Initializes a new instance of the <see cref="SyritiaLazy&lt;T&gt;"/> class.
        /// </summary>
        /// <param name="serviceProvider">The service provider from which the wrapped service type is retrieved.</param>
        public SyritiaLazy(ISyritiaServiceProvider serviceProvider)
            : this(serviceProvider, null, false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SyritiaLazy&lt;T&gt;"/> class.
        /// </summary>
        /// <param name="serviceProvider">The service provider from which the wrapped service type is retrieved.</param>
        /// <param name="callback">An action delegate that will call the callback method after the service is available. This is
        /// methods lets client code choose when to retrieve the service.</param>
        public SyritiaLazy(ISyritiaServiceProvider serviceProvider, Action<T> callback)
            : this(serviceProvider, callback, false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SyritiaLazy&lt;T&gt;"/> class.
        /// </summary>
        /// <param name="serviceProvider">The service provider from which the wrapped service type is retrieved.</param>
        /// <param name="callback">An action delegate that will call the callback method after the service is available. This is
        /// methods lets client code choose when to retrieve the service.</param>
        /// <param name="throwException">A value indicating whether a `GeneralSyritiaException` should be thrown if the service type is not
        /// available.</param>
        public SyritiaLazy(ISyritiaServiceProvider serviceProvider, Action<T> callback, bool throwException)
        {
            if (serviceProvider == null)
            {
                throw new ArgumentNullException("serviceProvider");
            }

            this.serviceProvider = serviceProvider;
            this.callback = callback;
            this.throwException = throwException;

            // The container tells whether T is registered yet and announces later additions, so
            // this type cannot work without one.
            this.serviceContainer = this.serviceProvider.GetService<IObservableServiceContainer>();
            if (this.serviceContainer != null)
            {
                if (this.serviceContainer.HasService(typeof(T)))
                {
                    // T is already registered, so the service is fetched now, and the callback can
                    // run before this constructor returns.
                    this.TryGetService();
                }
                else
                {
                    // T is not registered yet, so the lookup waits for the container to announce
                    // it.
                    this.serviceContainer.ServiceAdded += new EventHandler<ServiceContainerEventArgs>(this.OnServiceAdded);
                }
            }
            else
            {
                throw new GeneralSyritiaException("The service provider must provide an observable service container.");
            }
        }

        /// <summary>
        /// Gets the wrapped object instance.
        /// </summary>
        /// <value>The wrapped object instance.</value>
        public T Service
        {
            get
            {
                // Each read retries the lookup while the service is still null.
                this.TryGetService();
                return this.service;
            }
        }

        private void OnServiceAdded(object sender, ServiceContainerEventArgs e)
        {
            if (e.ServiceType == typeof(T))
            {
                if (this.serviceContainer != null)
                {
                    // Removing a new delegate works because delegates compare equal by target and
                    // method. The handler is detached before the lookup, so later additions of T
                    // do not trigger it again.
                    this.serviceContainer.ServiceAdded -= new EventHandler<ServiceContainerEventArgs>(this.OnServiceAdded);
                }

                this.TryGetService();
            }
        }

        private void TryGetService()
        {
            if (this.service == null)
            {
                this.service = this.serviceProvider.GetService<T>();
                // If the provider still returns null and throwException is false, the field stays
                // null and the next read of Service tries again.
                if (this.service != null)
                {
                    if (this.callback != null)
                    {
                        this.callback(this.service);
                    }
                }
                else if (this.throwException)
                {
                    // With throwException set, this can throw from the constructor, from Service,
                    // or from inside the container's ServiceAdded event.
                    throw new GeneralSyritiaException(string.Format(CultureInfo.InvariantCulture, "The required service of type {0} is not available.", typeof(T)));
                }
            }
        }
    }
}
