namespace Syritia.Core
{
    /// <summary>
    /// The view factories by name, for views that are made where no component name is known.
    /// </summary>
    public interface IViewRegistry
    {
        /// <summary>Registers a view factory under a name.</summary>
        void RegisterViewFactory(string name, IViewFactory viewFactory);
    }
}
