namespace Syritia.Components
{
    using System;
    using System.ComponentModel.Design;

    /// <summary>
    /// A service provider with typed lookups.
    /// </summary>
    public interface ISyritiaServiceProvider : IServiceProvider
    {
        /// <summary>Gets a service, or null when none is there.</summary>
        T GetService<T>() where T : class;

        /// <summary>Gets a service; when none is there, null or a <see cref="ServiceNotFoundException"/>.</summary>
        T GetService<T>(bool throwException) where T : class;
    }

    /// <summary>
    /// A service container that tells when services are added and removed, also in its parents.
    /// </summary>
    public interface IObservableServiceContainer : IServiceContainer, ISyritiaServiceProvider
    {
        /// <summary>Raised when a service was added.</summary>
        event EventHandler<ServiceContainerEventArgs> ServiceAdded;

        /// <summary>Raised when a service was removed.</summary>
        event EventHandler<ServiceContainerEventArgs> ServiceRemoved;

        /// <summary>Tells whether this container itself holds a service of the type.</summary>
        bool HasService(Type serviceType);
    }
}
