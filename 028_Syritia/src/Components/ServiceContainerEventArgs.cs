namespace Syritia.Components
{
    using System;
    using System.ComponentModel;

    /// <summary>
    /// Contains event data for the events raised when a service is added to or removed from a service container.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class ServiceContainerEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the `ServiceContainerEventArgs` class.
        /// </summary>
        /// <param name="serviceType">The service type of the service that was added or removed from the service container.</param>
        public ServiceContainerEventArgs(Type serviceType)
        {
            // No null check is made. SyritiaLazy compares this value with typeof(T), so a null
            // type never matches there.
            this.ServiceType = serviceType;
        }

        /// <summary>
        /// Gets the service type of the service that was added or
        /// removed from the service container.
        /// </summary>
        public Type ServiceType { get; private set; }
    }
}
