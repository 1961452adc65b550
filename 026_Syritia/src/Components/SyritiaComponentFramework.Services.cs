namespace Syritia.Components
{
  /// <summary>
  /// The typed service lookups of <see cref="IComponentFramework"/>, the name under which the later
  /// UI framework (the WPF one) reaches this framework.
  /// </summary>
  public sealed partial class SyritiaComponentFramework : IComponentFramework
  {
    /// <summary>Gets a service, or null when none is there.</summary>
    public T GetService<T>() where T : class
    {
      return GetService<T>(false);
    }

    /// <summary>Gets a service; when none is there, null or a <see cref="ServiceNotFoundException"/>.</summary>
    public T GetService<T>(bool throwException) where T : class
    {
      T service = GetService(typeof(T)) as T;
      if (service == null && throwException)
        throw new ServiceNotFoundException(typeof(T).FullName, GetType().FullName);
      return service;
    }
  }
}
