namespace Syritia.Components
{
    /// <summary>
    /// The component framework with typed service lookups, as the later UI framework (the WPF one) names it.
    /// </summary>
    public interface IComponentFramework : ISyritiaComponentFramework, ISyritiaServiceProvider
    {
    }
}
