using System;
using Syritia.Components;
using Syritia.Internal.UIFramework;

namespace Syritia.UIFramework
{
	/// <summary>
	/// The services of the framework and the members that the later <see cref="SyritiaComponent"/> gives its
	/// components: the component framework as <see cref="IComponentFramework"/>, the configuration and
	/// resource services, and the service lookups.
	/// </summary>
	public partial class WpfUIFramework
	{
		protected new IComponentFramework ComponentFramework
		{
			get { return (IComponentFramework)base.ComponentFramework; }
		}

		public new ISyritiaConfigurationService ConfigurationService
		{
			get { return base.ConfigurationService; }
		}

		public new ICommonResourceService2 CommonResourceService
		{
			get { return base.CommonResourceService; }
		}

		/// <summary>
		/// Gets a service: the framework itself for the contracts it implements, its command manager,
		/// context menu manager, engineering step management, progress and marquee sinks and the common
		/// resources, else a service of the component framework.
		/// </summary>
		public new object GetService(Type serviceType)
		{
			if (serviceType == null)
			{
				throw new ArgumentNullException("serviceType");
			}
			if (serviceType.IsInstanceOfType(this))
			{
				return this;
			}
			if (serviceType == typeof(ICommandManager))
			{
				return commandManager ?? (commandManager = new Syritia.Internal.UIFramework.CommandManager(base.ComponentFramework));
			}
			if (serviceType == typeof(IContextMenuManager))
			{
				return contextMenuManager ?? (contextMenuManager = new ContextMenuManager(this));
			}
			if (serviceType == typeof(IEngineeringStepManagement))
			{
				if (engineeringStepManager == null)
				{
					engineeringStepManager = new EngineeringStepManager();
					engineeringStepManager.Initialize(ComponentFramework);
				}
				return engineeringStepManager;
			}
			if (serviceType == typeof(IProgress))
			{
				return progressSink;
			}
			if (serviceType == typeof(IMarquee))
			{
				return marqueeSink;
			}
			if (serviceType == typeof(ICommonResourceService))
			{
				return CommonResourceService;
			}
			return base.GetService(serviceType);
		}

		public T GetService<T>() where T : class
		{
			return GetService<T>(false);
		}

		public T GetService<T>(bool throwException) where T : class
		{
			T service = GetService(typeof(T)) as T;
			if (service == null && throwException)
			{
				throw new ServiceNotFoundException(typeof(T).FullName, GetType().FullName);
			}
			return service;
		}
	}
}
