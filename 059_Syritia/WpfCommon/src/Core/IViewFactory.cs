namespace Syritia.Core
{
    /// <summary>
    /// A component that makes views by key for a model.
    /// </summary>
    public interface IViewFactory
    {
        /// <summary>Creates the view of the key for the model.</summary>
        object CreateView(string key, object model);

        /// <summary>Releases a view that the factory created.</summary>
        void DestroyView(object view);
    }
}
