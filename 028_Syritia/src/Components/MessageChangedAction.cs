namespace Syritia.Components
{
    /// <summary>
    /// How the messages of a <see cref="MessagesChangedEventArgs"/> changed.
    /// </summary>
    public enum MessageChangedAction
    {
        /// <summary>The messages were added.</summary>
        Add,

        /// <summary>The messages were removed.</summary>
        Remove,

        /// <summary>All messages were removed.</summary>
        Reset,
    }
}
