namespace Syritia.Core
{
    /// <summary>
    /// A component that makes the models of views by key.
    /// </summary>
    public interface IModelFactory
    {
        /// <summary>Creates the model of the key, or null when the factory does not know it.</summary>
        object CreateModel(string key);

        /// <summary>Releases a model that the factory created.</summary>
        void DestroyModel(object model);
    }
}
