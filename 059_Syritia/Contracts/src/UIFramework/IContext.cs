namespace Syritia.UIFramework
{
    /// <summary>
    /// A named value of the UI, such as the current editor, that tells when it changes.
    /// </summary>
    public interface IContext
    {
        /// <summary>Gets the name.</summary>
        string Name { get; }

        /// <summary>Gets or sets the value.</summary>
        object Value { get; set; }

        /// <summary>Raised when the value changed.</summary>
        event ContextValueChangedEventHandler ValueChanged;
    }
}
