namespace Syritia.Components
{
    using System;

    /// <summary>
    /// Passes events by name between components that do not know each other.
    /// </summary>
    public interface IGlobalEventService
    {
        /// <summary>Adds a listener that is called with the sender and a parameter whenever the named event is raised.</summary>
        void AddListener(string eventName, Action<object, object> listener);
    }
}
