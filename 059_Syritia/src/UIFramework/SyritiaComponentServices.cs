using System;
using Syritia.Components;

namespace Syritia.UIFramework
{
	/// <summary>
	/// The typed service lookups that the later <see cref="SyritiaComponent"/> gives its components, for the
	/// components of this framework that call them.
	/// </summary>
	public partial class WorkspaceManager
	{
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

	public partial class FrameworkElementExtensionManager
	{
		private T GetService<T>() where T : class
		{
			return GetService(typeof(T)) as T;
		}
	}

	public partial class ZoomSliderComponent
	{
		protected new IComponentFramework ComponentFramework
		{
			get { return (IComponentFramework)base.ComponentFramework; }
		}
	}
}
