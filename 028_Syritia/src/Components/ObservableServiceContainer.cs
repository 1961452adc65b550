namespace Syritia.Components
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.ComponentModel.Design;

	/// <summary>
	/// This service container extends <see cref="ServiceContainer"/>
	/// to allow listening for added and removed services, which
	/// equals the implementation of <see cref="IObservableServiceContainer"/>.
	/// It also adds itself and its base to the available services, since
	/// this level is available in Syritia Components.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class ObservableServiceContainer : ServiceContainer, IObservableServiceContainer
	{
		/// <summary>
		/// Defines a parent service container, if available.
		/// </summary>
		private readonly IObservableServiceContainer parentContainer;

		/// <summary>
		/// Records only the types added through this instance, not services inherited from the
		/// parent or the built-in default services.
		/// </summary>
		private readonly HashSet<Type> containedServiceTypes = new HashSet<Type>();

		/// <summary>
		/// Defines a set of default services.
		/// </summary>
		private Type[] defaultServices;

		/// <summary>
		/// Raised when a new service is added to the container.
		/// </summary>
		public event EventHandler<ServiceContainerEventArgs> ServiceAdded;

		/// <summary>
		/// Raised when a service is removed from the container.
		/// </summary>
		public event EventHandler<ServiceContainerEventArgs> ServiceRemoved;

		/// <summary>
		/// Initializes an instance of type <see cref="ObservableServiceContainer"/>.
		/// </summary>
		public ObservableServiceContainer()
		{
		}

		/// <summary>
		/// Initializes an instance of type <see cref="ObservableServiceContainer"/>.
		/// </summary>
		/// <param name="parentProvider">The service provider to use for getting services if not found locally.</param>
		public ObservableServiceContainer(ISyritiaServiceProvider parentProvider)
			: base(parentProvider)
		{
			// A null parent is allowed; the container then works alone and relays no parent
			// events.
			if (parentProvider != null)
			{
				// Relaying only happens when the parent itself offers IObservableServiceContainer;
				// any other provider is used only for service lookup.
				this.parentContainer = parentProvider.GetService<IObservableServiceContainer>();
			}

			if (this.parentContainer != null)
			{
				// These subscriptions keep this container reachable from the parent until Dispose
				// removes them.
				this.parentContainer.ServiceAdded += this.ParentServiceAdded;
				this.parentContainer.ServiceRemoved += this.ParentServiceRemoved;
			}
		}

		/// <summary>
		/// Disposes the service container.
		/// </summary>
		/// <param name="disposing">Logical flag to advice that the instance is actually disposing itself.</param>
		protected override void Dispose(bool disposing)
		{
			// The handlers are detached only on explicit disposal, because a finalizer must not
			// touch other managed objects.
			if (disposing && this.parentContainer != null)
			{
				this.parentContainer.ServiceAdded -= this.ParentServiceAdded;
				this.parentContainer.ServiceRemoved -= this.ParentServiceRemoved;
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Adds a service to the container.
		/// </summary>
		/// <param name="serviceType">The type of the service being added.  This type may be the same type as service or it may be some ancestor.</param>
		/// <param name="serviceInstance">The instance of the service being added.</param>
		/// <param name="promote">Logical flag to determine whether the call must be propagated to our parent container.</param>
		/// <exception cref="InvalidOperationException">The service type being added already exists in the service container.</exception>
		/// <exception cref="ArgumentNullException">Either <paramref name="serviceType"/> or <paramref name="serviceInstance"/> are <see langword="null"/>.</exception>
		public override void AddService(Type serviceType, object serviceInstance, bool promote)
		{
			// With promote set, the base class may pass the service to the parent. The parent's
			// event is then relayed here through ParentServiceAdded, so this flag stops the same
			// addition from being raised twice.
			bool eventAlreadyRaised = false;
			EventHandler<ServiceContainerEventArgs> h = (s, e) => { eventAlreadyRaised = true; };

			try
			{
				if (this.parentContainer != null)
				{
					// The temporary handler is attached only for the duration of the base call and
					// removed in finally, even if the base call throws.
					this.parentContainer.ServiceAdded += h;
				}

				base.AddService(serviceType, serviceInstance, promote);
				// The type is recorded only after the base call succeeds, so a duplicate or null
				// argument that throws leaves the set unchanged.
				this.containedServiceTypes.Add(serviceType);
			}
			finally
			{
				if (this.parentContainer != null)
				{
					this.parentContainer.ServiceAdded -= h;
				}
			}

			if (!eventAlreadyRaised)
			{
				// Raised locally only when the parent has not already reported the addition.
				this.OnServiceAdded(serviceType);
			}
		}

		/// <summary>
		/// Adds a service to the container.
		/// </summary>
		/// <param name="serviceType">The type of the service being added.  This type may be the same type as service or it may be some ancestor.</param>
		/// <param name="callback">The callback used to construct the service.</param>
		/// <param name="promote">Logical flag to determine whether the call must be propagated to our parent container.</param>
		/// <exception cref="InvalidOperationException">The service type being added already exists in the service container.</exception>
		/// <exception cref="ArgumentNullException">Either <paramref name="serviceType"/> or <paramref name="callback"/> are <see langword="null"/>.</exception>
		public override void AddService(Type serviceType, ServiceCreatorCallback callback, bool promote)
		{
			// This uses the same double-event guard as the instance overload of AddService.
			bool eventAlreadyRaised = false;
			EventHandler<ServiceContainerEventArgs> h = (s, e) => { eventAlreadyRaised = true; };

			try
			{
				if (this.parentContainer != null)
				{
					this.parentContainer.ServiceAdded += h;
				}

				base.AddService(serviceType, callback, promote);
				// The type counts as contained even though the callback has not yet created the
				// service.
				this.containedServiceTypes.Add(serviceType);
			}
			finally
			{
				if (this.parentContainer != null)
				{
					this.parentContainer.ServiceAdded -= h;
				}
			}

			if (!eventAlreadyRaised)
			{
				this.OnServiceAdded(serviceType);
			}
		}

		/// <summary>
		/// Removes a service from the container.
		/// </summary>
		/// <param name="serviceType">The type of service to remove from the container.</param>
		/// <param name="promote">Logical flag to determine whether the call must be propagated to our parent container.</param>
		/// <exception cref="ArgumentNullException"><paramref name="serviceType"/> is <see langword="null"/>.</exception>
		public override void RemoveService(Type serviceType, bool promote)
		{
			// This uses the same guard as AddService, for a removal promoted to the parent.
			bool eventAlreadyRaised = false;
			EventHandler<ServiceContainerEventArgs> h = (s, e) => { eventAlreadyRaised = true; };

			try
			{
				if (this.parentContainer != null)
				{
					this.parentContainer.ServiceRemoved += h;
				}

				base.RemoveService(serviceType, promote);
				// HashSet.Remove does nothing for a type that was never added, but ServiceRemoved
				// is still raised below.
				this.containedServiceTypes.Remove(serviceType);
			}
			finally
			{
				if (this.parentContainer != null)
				{
					this.parentContainer.ServiceRemoved -= h;
				}
			}

			if (!eventAlreadyRaised)
			{
				// Raised only when the parent has not already reported the removal.
				this.OnServiceRemoved(serviceType);
			}
		}

		/// <summary>
		/// Called to raise the <see cref="ServiceAdded"/>-event.
		/// </summary>
		/// <param name="serviceType">The service type that has been added.</param>
		protected virtual void OnServiceAdded(Type serviceType)
		{
			// The handler is copied to a local before the null test, so it cannot be detached
			// between the test and the call.
			EventHandler<ServiceContainerEventArgs> h = this.ServiceAdded;
			if (h != null) h(this, new ServiceContainerEventArgs(serviceType));
		}

		/// <summary>
		/// Called to raise the <see cref="ServiceRemoved"/>-event.
		/// </summary>
		/// <param name="serviceType">The service type that is going to be removed.</param>
		protected virtual void OnServiceRemoved(Type serviceType)
		{
			EventHandler<ServiceContainerEventArgs> h = this.ServiceRemoved;
			if (h != null) h(this, new ServiceContainerEventArgs(serviceType));
		}

		/// <summary>
		/// Gets the list of default services provided by the container.
		/// </summary>
		protected override Type[] DefaultServices
		{
			get
			{
				// The array is built once and cached. Example: three base defaults give five
				// entries, with the two extra types at indexes 3 and 4.
				if (this.defaultServices == null)
				{
					var baseServices = base.DefaultServices;
					this.defaultServices = new Type[baseServices.Length + 2];
					Array.Copy(baseServices, this.defaultServices, baseServices.Length);
					this.defaultServices[this.defaultServices.Length - 2] = typeof(IObservableServiceContainer);
					this.defaultServices[this.defaultServices.Length - 1] = typeof(ObservableServiceContainer);
				}

				return this.defaultServices;
			}
		}

		/// <summary>
		/// Relays the add service request.  Covers the case where a parent container
		/// is still around, yet it does not provide this particular service.
		/// </summary>
		/// <param name="sender">The sender of the request.</param>
		/// <param name="args">Details about the request.</param>
		private void ParentServiceAdded(object sender, ServiceContainerEventArgs args)
		{
			// Every parent addition is reported as this container's own event, even when this
			// container also holds that type.
			this.OnServiceAdded(args.ServiceType);
		}

		/// <summary>
		/// Relays the remove service request.  Covers the case where a parent container
		/// is still around, yet it does not provide this particular service.
		/// </summary>
		/// <param name="sender">The sender of the request.</param>
		/// <param name="args">Details about the request.</param>
		private void ParentServiceRemoved(object sender, ServiceContainerEventArgs args)
		{
			this.OnServiceRemoved(args.ServiceType);
		}

		/// <summary>
		/// True only for types added through this instance; parent services and default services
		/// return false.
		/// </summary>
		public bool HasService(Type serviceType)
		{
			return this.containedServiceTypes.Contains(serviceType);
		}

		/// <summary>
		/// Returns the service if available; does not throw
		/// any exceptions if the service is not available.
		/// </summary>
		/// <typeparam name="T">The requested service type.</typeparam>
		/// <returns>
		/// The service if it is available; <see langword="null"/> if the service is
		/// not available.
		/// </returns>
		public T GetService<T>() where T : class
		{
			return this.GetService<T>(false);
		}

		/// <summary>
		/// Returns the service if available.
		/// </summary>
		/// <param name="throwException">
		/// A logical flag to define whether a <see cref="ServiceNotFoundException"/>
		/// will be thrown in case the service is not available.
		/// </param>
		/// <typeparam name="T">The requested service type.</typeparam>
		/// <returns>
		/// The service if it is available; <see langword="null"/> if the service is
		/// not available and <paramref name="throwException"/> is set to <see langword="false"/>.
		/// </returns>
		/// <exception cref="ServiceNotFoundException">The service requested is not available and <paramref name="throwException"/> is <see langword="true"/>.</exception>
		public T GetService<T>(bool throwException) where T : class
		{
			// The cast uses "as", so a registered object of a different type is treated the same
			// as a missing service.
			var service = this.GetService(typeof(T)) as T;
			if (service == null)
			{
				if (throwException)
				{
					// The message names both the requested type and the concrete container type.
					throw new ServiceNotFoundException(typeof(T).FullName, this.GetType().FullName);
				}
			}

			return service;
		}
	}
}
