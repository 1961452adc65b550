namespace Syritia.Core
{
    /// <summary>
    /// The interactions by name.
    /// </summary>
    public interface IInteractionRegistry
    {
        /// <summary>Registers an interaction under a name.</summary>
        void RegisterInteraction(string name, IInteraction interaction);
    }
}
